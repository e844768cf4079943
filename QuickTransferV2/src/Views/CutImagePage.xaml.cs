/*
 * Loads an image from isolated storage into a view the user can pan, zoom and rotate, then
 * captures a fixed 310x310 screen region as the current user's head icon. Every gesture handler
 * edits the same composite transform named transform. Pinch start records the angle and scale that
 * the later pinch events build on. Confirming writes one JPEG per user name and navigates to the
 * settings page with that file's path.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using System.Windows.Media.Imaging;
using QuickTransferLibV2;
using System.IO.IsolatedStorage;
using System.IO;
using System.Windows.Media;

using System.Windows.Interop;
using System.Windows.Input;
using QuickTransferLibV2.Misc;
using QuickTransferLibV2.Configs;

namespace QuickTransferV2
{
    public partial class CutImagePage : PhoneApplicationPage
    {
        Size m_ImageSrcSize = new Size();
        /// <summary>
        /// Rotation and scale at pinch start; pinch deltas are totals since the gesture began, so
        /// they are applied to these values rather than to the current transform.
        /// </summary>
        private double initialAngle;
        private double initialScale;

        // 构造函数
        public CutImagePage()
        {
            InitializeComponent();
        }

        
        
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            GC.Collect();
            // 传递参数路径
            if (this.NavigationContext.QueryString.ContainsKey("ImagePath"))
            {
                string path = this.NavigationContext.QueryString["ImagePath"];
                // Only a path that passes this check is opened; any other value leaves the image
                // empty.
                if (RegexFormat.IsVaildImagePath(path))
                {
                    using (IsolatedStorageFileStream fileStream = GlobalConfigInstance.m_IsolatedStorage.OpenFile(path, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        BitmapImage sourceBitmap = new BitmapImage();
                        sourceBitmap.SetSource(fileStream);
                        m_ImageSrcSize.Width = sourceBitmap.PixelWidth;
                        m_ImageSrcSize.Height = sourceBitmap.PixelHeight;
                        // Initial zoom uses integer division of the larger side by 800 (height) or
                        // 480 (width), so a 1600-pixel-tall image gets scale 2 and a 1000x600
                        // image gets 2.
                        if (sourceBitmap.PixelHeight > sourceBitmap.PixelWidth)
                        {
                            transform.ScaleX = transform.ScaleY = sourceBitmap.PixelHeight / 800;
                        }
                        else
                        {
                            transform.ScaleX = transform.ScaleY = sourceBitmap.PixelWidth / 480;
                        }
                        // Any side below its divisor gives 0 (for example 700/800), which would
                        // hide the image, so it falls back to scale 1.
                        if (transform.ScaleX == 0.0)
                        {
                            transform.ScaleX = transform.ScaleY = 1.0;
                        }
                        this.imgSource.Source = sourceBitmap;
                        
                    }

                }
            }
            
        }

        private void butOK_Click(object sender, RoutedEventArgs e)
        {
            // 获取坐标位置
            TranslateTransform trans = new TranslateTransform();
            // Moving the root visual by (-85, -245) puts the screen point (85, 245) at the bitmap
            // origin, so the 310x310 bitmap keeps only that square of the screen, whatever the
            // image transform shows there.
            trans.X -= 85;
            trans.Y -= (10 + 173 + 62);

            WriteableBitmap bitmap = new WriteableBitmap(310, 310);
            bitmap.Render(Application.Current.RootVisual, trans);

            bitmap.Invalidate();
            // One icon file per user name; saving again for the same user replaces that file.
            string path = "/HeadIcon/" + GlobalConfigInstance.LogonUserInfo.CurrentUserInfo.UserName + ".jpg";
            using (Stream iconStream = GlobalConfigInstance.m_IsolatedStorage.OpenFile(path, System.IO.FileMode.Create))
            {
                // Saved at 310x310 with orientation 0 and JPEG quality 80.
                bitmap.SaveJpeg(iconStream, 310, 310, 0, 80);
            }
            base.NavigationService.Navigate(new Uri("/Views/SettingPage.xaml?SetHeadIcon=" + path, UriKind.Relative));
        }

        

        private void OnHold(object sender, Microsoft.Phone.Controls.GestureEventArgs e)
        {
            // A hold gesture undoes all panning, zooming and rotation.
            transform.TranslateX = transform.TranslateY = 0.0;
            transform.ScaleX = transform.ScaleY = 1.0;
            transform.Rotation = 0.0;
        }

        private void OnDragDelta(object sender, DragDeltaGestureEventArgs e)
        {
            // The center is set to the middle of the image so that the rotation and scale around
            // it stay consistent while dragging.
            transform.CenterX = imgSource.ActualWidth / 2.0;
            transform.CenterY = imgSource.ActualHeight / 2.0;
            transform.TranslateX += e.HorizontalChange;
            transform.TranslateY += e.VerticalChange;
        }

        private void OnPinchStarted(object sender, PinchStartedGestureEventArgs e)
        {
            initialAngle = transform.Rotation;
            initialScale = transform.ScaleX;
        }

        private void OnPinchDelta(object sender, PinchGestureEventArgs e)
        {
            // TotalAngleDelta and DistanceRatio are measured from pinch start, so the result stays
            // relative to the values saved in OnPinchStarted.
            transform.Rotation = initialAngle + e.TotalAngleDelta;
            transform.ScaleX = transform.ScaleY = initialScale * e.DistanceRatio;
            transform.CenterX = imgSource.ActualWidth / 2.0;
            transform.CenterY = imgSource.ActualHeight / 2.0;
        }

        private void OnPinchCompleted(object sender, PinchGestureEventArgs e)
        {
            double scale = initialScale * e.DistanceRatio;
            // Zoom is clamped to at least 2/3 when the pinch ends; for example a start scale of 1
            // with ratio 0.5 gives 0.5, which becomes 0.667. The pan offset is also cleared, so
            // the image recenters.
            if (scale < 2 / 3.0)
            {
                scale = 2 / 3.0;
            }
            transform.ScaleX = transform.ScaleY = scale;
            transform.TranslateX = transform.TranslateY = 0.0;
            transform.CenterX = imgSource.ActualWidth / 2.0;
            transform.CenterY = imgSource.ActualHeight / 2.0;
            
        }
    }
    
}
