/*
 * Binding converter that turns a stored image path into a BitmapImage read from isolated storage.
 * It falls back to the theme's receive icon for a path RegexFormat.IsVaildImagePath rejects, and
 * for any target type other than ImageSource.
 */
using System;
using System.Windows.Data;
using System.IO;
using System.Windows.Media.Imaging;
using QuickTransferLibV2.Configs;
using ThemesPackage;
using QuickTransferLibV2.Misc;

namespace QuickTransferV2
{
    //根据图片路径转换成图片对象,如果文件存在，读取该文件，并返回图片对象，文件不存在，返回默认对象
    public class PathToBitmapImageConverter : IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only an ImageSource target gets a loaded image; every other target type gets the
            // default icon returned at the end.
            if (targetType == typeof(System.Windows.Media.ImageSource))
            {
                string strFilePath = value.ToString();
                if (RegexFormat.IsVaildImagePath(strFilePath))
                {
                    // Opens the file read-only with shared read access and loads it into the
                    // bitmap before the using block disposes the stream.
                    using (Stream stream = GlobalConfigInstance.m_IsolatedStorage.OpenFile(strFilePath, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        
                        BitmapImage bitmapImageFromIsolatedStorage = new BitmapImage();
                        bitmapImageFromIsolatedStorage.SetSource(stream);
                        return bitmapImageFromIsolatedStorage;
                    }
                }
                else
                {
                    //添加默认图片！
                    return ThemeResources._bmpImageResources.ImgReceiveIcon;
                }
            }
            return ThemeResources._bmpImageResources.ImgReceiveIcon;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Binding is one-way: converting an image back to a path always throws.
            throw new NotSupportedException("LeftInputCharsConverter:ConvertBack");
        }
    }
}
