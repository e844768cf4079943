/*
 * Shows the message history as an image wall and lets the user pick or take a photo to send.
 * Tapping a wall item flashes a blue border and opens MessagePage for the number held in the
 * item's Tag. Picked and captured photos get their SHA-1 hash as a file name under /SendImage in
 * isolated storage. If that file does not exist yet, the photo is decoded, scaled down when larger
 * than 786432 pixels, turned to match its EXIF orientation for camera shots, and saved as JPEG at
 * quality 85; SendImagePage then opens with the path. The back key always returns to MainPage with
 * Abort=true.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using Microsoft.Phone.Controls;
using System.Windows.Navigation;
using QuickTransferLibV2.Configs;
using LanguagePackage;
using Microsoft.Phone.Tasks;
using System.Security.Cryptography;
using System.Windows.Media.Imaging;
using System.IO;
using QuickTransferLibV2.Misc;
using System.IO.IsolatedStorage;
using System.Threading;
using ExifLib;

namespace QuickTransferV2
{
    public partial class MessageHistoryPage : PhoneApplicationPage
    {
        public MessageHistoryPage()
        {
            InitializeComponent();

            // The wall raises this event with the tapped ImageWallItem as sender.
            lstImageWall.OnImageWallItemTap += new ImageWall.ImageWallItemTap(lstImageWall_OnImageWallItemTap);
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            GC.Collect();

            // Records are reloaded on every arrival, so returning from a conversation shows
            // current history. The tips grid shows only when the wall is empty.
            lstImageWall.LoadMessageRecoderInfo();
            if (lstImageWall.HasItems())
            {
                gridTips.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                gridTips.Visibility = System.Windows.Visibility.Visible;
            }
        }

        private void lstImageWall_OnImageWallItemTap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            ImageWallItem itemView = sender as ImageWallItem;

            //item显示定义边框
            itemView.ImageWallPanel.BorderBrush = new SolidColorBrush(Colors.Blue);
            // The queued reset sleeps 100 ms on the dispatcher before clearing the border, while
            // the navigation below is requested straight away.
            Dispatcher.BeginInvoke(() =>
            {
                Thread.Sleep(100);
                itemView.ImageWallPanel.BorderBrush = null;
            });

            //跳转对象
            NavigationService.Navigate(new Uri("/Views/MessagePage.xaml?PhoneNumber=" + itemView.Tag.ToString(), UriKind.Relative));
        }

        private void butPhotos_Click(object sender, RoutedEventArgs e)
        {
            // Stays disabled until photoChooserTask_Completed finishes, on success, cancel or
            // decode failure.
            butPhotos.IsEnabled = false;
            PhotoChooserTask photoChooserTask = new PhotoChooserTask();
            photoChooserTask.Completed += new EventHandler<PhotoResult>(photoChooserTask_Completed);
            photoChooserTask.Show();
        }

        void photoChooserTask_Completed(object sender, PhotoResult e)
        {
            //如果激活了新消息编辑框，则取消
            chkNewMessage.IsChecked = false;

            if (e.TaskResult == TaskResult.OK)
            {
                // The whole stream is read to hash its bytes, then rewound so the decoder starts
                // from the first byte.
                byte[] buff = new byte[e.ChosenPhoto.Length];
                e.ChosenPhoto.Read(buff, 0, Convert.ToInt32(e.ChosenPhoto.Length));
                e.ChosenPhoto.Seek(0, SeekOrigin.Begin);

                SHA1 sha1 = new SHA1Managed();
                byte[] buffHash = sha1.ComputeHash(buff);

                // A 20-byte SHA-1 becomes 40 hex characters once the dashes are removed, plus the
                // original extension, for example "/SendImage/0A1B….jpg". Picking the same photo
                // twice gives the same path.
                string filePath = "/SendImage/" + BitConverter.ToString(buffHash).Replace("-", "") + System.IO.Path.GetExtension(e.OriginalFileName);
                // A cached file skips decoding and saving and goes straight to navigation.
                if (!GlobalConfigInstance.m_IsolatedStorage.FileExists(filePath))
                {
                    using (System.IO.IsolatedStorage.IsolatedStorageFileStream isoFileStream = GlobalConfigInstance.m_IsolatedStorage.CreateFile(filePath))
                    {
                        BitmapImage sourceImage = new BitmapImage();
                        //返回没有经过缩放去锯齿处理前的图像
                        sourceImage.CreateOptions = BitmapCreateOptions.None;
                        // On decode failure the stream is closed before the half-created file is
                        // deleted, and returning skips navigation.
                        try
                        {
                            sourceImage.SetSource(e.ChosenPhoto);
                        }
                        catch
                        {
                            MessageBox.Show(LanguagePackage.Language.CLUB_MSG_LOAD_IMAGE_FAILED);
                            isoFileStream.Close();
                            GlobalConfigInstance.m_IsolatedStorage.DeleteFile(filePath);
                            butPhotos.IsEnabled = true;
                            return;
                        }

                        //分辨率调整到786432
                        WriteableBitmap outImage = null;
                        // The limit is 1024×768. A 2592×1944 photo (5038848 pixels) is scaled,
                        // while an image of exactly 1024×768 is copied unchanged.
                        if (sourceImage.PixelWidth * sourceImage.PixelHeight > 786432)
                        {
                            outImage = HelperImage.GetZoomWritableImage(sourceImage, 768, false);
                        }
                        else
                        {
                            outImage = new WriteableBitmap(sourceImage);
                        }

                        // Saved at the output bitmap's own size with quality 85.
                        outImage.SaveJpeg(isoFileStream, outImage.PixelWidth, outImage.PixelHeight, 0, 85);
                    }
                }

                // Navigation is queued, so the button below is re-enabled before the page changes.
                Dispatcher.BeginInvoke(() =>
                {
                    NavigationService.Navigate(new Uri("/Views/SendImagePage.xaml?ImagePath=" + filePath, UriKind.Relative));
                });
            }

            butPhotos.IsEnabled = true;
        }

        private void butCamara_Click(object sender, RoutedEventArgs e)
        {
            // Disabled until camera_Completed finishes, on every path.
            butCamara.IsEnabled = false;

            CameraCaptureTask chooser = new CameraCaptureTask();
            chooser.Completed += new EventHandler<PhotoResult>(camera_Completed);          
            chooser.Show();           
        }

        // 拍照完毕处理  
        void camera_Completed(object sender, PhotoResult e)
        {
            //如果激活了新消息编辑框，则取消
            chkNewMessage.IsChecked = false;

            // Same caching and scaling as the photo picker, but the EXIF orientation is applied
            // after scaling. A decode failure deletes the half-created file, as in the picker.
            if (e.TaskResult == TaskResult.OK)
            {
                //读取图片数据计算hash值用于文件名
                byte[] buff = new byte[e.ChosenPhoto.Length];
                // As with the picker, the buffer is hashed for the file name and the stream is
                // rewound for the EXIF reader.
                e.ChosenPhoto.Read(buff, 0, Convert.ToInt32(e.ChosenPhoto.Length));
                e.ChosenPhoto.Seek(0, SeekOrigin.Begin);

                SHA1 sha1 = new SHA1Managed();
                byte[] buffHash = sha1.ComputeHash(buff);

                string filePath = "/SendImage/" + BitConverter.ToString(buffHash).Replace("-", "") + System.IO.Path.GetExtension(e.OriginalFileName);
                if (!GlobalConfigInstance.m_IsolatedStorage.FileExists(filePath))
                {
                    using (System.IO.IsolatedStorage.IsolatedStorageFileStream isoFileStream = GlobalConfigInstance.m_IsolatedStorage.CreateFile(filePath))
                    {
                        // EXIF is read before SetSource while the stream is still at position 0
                        // after the rewind, and the stream is rewound again for the decoder.
                        ExifLib.JpegInfo info = ExifLib.ExifReader.ReadJpeg(e.ChosenPhoto, e.OriginalFileName);
                        e.ChosenPhoto.Seek(0, SeekOrigin.Begin);

                        BitmapImage sourceImage = new BitmapImage();
                        //返回没有经过缩放去锯齿处理前的图像
                        sourceImage.CreateOptions = BitmapCreateOptions.None;
                        try
                        {
                            sourceImage.SetSource(e.ChosenPhoto);
                        }
                        catch
                        {
                            MessageBox.Show(LanguagePackage.Language.CLUB_MSG_LOAD_IMAGE_FAILED);
                            isoFileStream.Close();
                            GlobalConfigInstance.m_IsolatedStorage.DeleteFile(filePath);
                            butCamara.IsEnabled = true;
                            return;
                        }

                        //分辨率调整到786432
                        WriteableBitmap outImage = null;
                        // The size test uses the unrotated dimensions because rotation happens
                        // after scaling.
                        if (sourceImage.PixelWidth * sourceImage.PixelHeight > 786432)
                        {
                            outImage = HelperImage.GetZoomWritableImage(sourceImage, 768, false);
                        }
                        else
                        {
                            outImage = new WriteableBitmap(sourceImage);
                        }

                        //旋转图像
                        switch (info.Orientation)
                        {
                            case ExifLib.ExifOrientation.BottomRight:    //指照片开始的位置是右下角，那么需要把照片顺时针旋转180
                                outImage = HelperImage.GetRotatedWriteableBitmap(outImage, HelperImage.ROTATE_ANGLE.ROTATE_180_DEGREE);
                                break;
                            case ExifLib.ExifOrientation.TopLeft:    //指照片开始的位置是左上角，那么就不需要做任何变化
                                break;
                            case ExifLib.ExifOrientation.RightTop:    //指照片开始的位置是右上角，那么就需要往下旋转90
                                // A 90 or 270 degree turn swaps width and height; the save below
                                // reads them from the rotated bitmap.
                                outImage = HelperImage.GetRotatedWriteableBitmap(outImage, HelperImage.ROTATE_ANGLE.ROTATE_90_DEGREE);
                                break;
                            case ExifLib.ExifOrientation.LeftBottom:    //指照片开始的位置是左下角，那么需要把该照片顺时针旋转270
                                outImage = HelperImage.GetRotatedWriteableBitmap(outImage, HelperImage.ROTATE_ANGLE.ROTATE_270_DEGREE);
                                break;
                            // TopRight, Undefined and any other value keep the scaled bitmap as it
                            // is.
                            case ExifLib.ExifOrientation.TopRight:    //不做旋转处理
                                break;
                            case ExifLib.ExifOrientation.Undefined:     //无数据
                                break;
                            default:
                                break;
                        }
                        outImage.SaveJpeg(isoFileStream, outImage.PixelWidth, outImage.PixelHeight, 0, 85);
                    }
                }

                Dispatcher.BeginInvoke(() =>
                {
                    NavigationService.Navigate(new Uri("/Views/SendImagePage.xaml?ImagePath=" + filePath, UriKind.Relative));
                });
            }

            butCamara.IsEnabled = true;
        }

        /// <summary>
        /// For now only unchecks chkNewMessage.
        /// </summary>
        private void butFaces_Click(object sender, RoutedEventArgs e)
        {
            //如果激活了新消息编辑框，则取消
            chkNewMessage.IsChecked = false;


        }

        protected override void OnBackKeyPress(System.ComponentModel.CancelEventArgs e)
        {
            // Back is always cancelled and replaced by navigation to MainPage with Abort=true.
            e.Cancel = true;

            Uri uri = new Uri("/MainPage.xaml?Abort=true", UriKind.Relative);
            this.NavigationService.Navigate(uri);
        }

    }
}
