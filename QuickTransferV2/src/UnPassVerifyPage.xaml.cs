/*
 * Shows an image and a caption whose relative path and text come from the navigation query string,
 * and lets the user pan it, pinch to scale and rotate it, or hold to reset it. The gesture
 * handlers share one transform and the size read from the bitmap. They do nothing while the
 * message scroller is being manipulated, and a finished pinch clamps the scale and recentres the
 * image.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using System.Windows.Resources;

using System.Windows.Media.Imaging;

namespace QuickTransferV2
{
    public partial class UnPassVerifyPage : PhoneApplicationPage
    {
        #region 变量
        /// <summary>
        /// Set while the message scroller is being manipulated so touches there don't also move the
        /// image; each gesture handler returns early while it is true.
        /// </summary>
        private bool m_bNeedSkipGesture = false;
        #endregion
        public UnPassVerifyPage()
        {
            InitializeComponent();

        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);

            GC.Collect();
            if (NavigationContext.QueryString.ContainsKey("Url"))
            {
                string strBitmapFilePath = NavigationContext.QueryString["Url"];
                if (!string.IsNullOrEmpty(strBitmapFilePath))
                {
                    BitmapImage bitmap = new BitmapImage(new Uri(strBitmapFilePath, UriKind.Relative));
					if(bitmap!=null)
					{
						// The size is read now and again in ImageOpened, since the pixel
						// dimensions are filled in once the image has loaded; OnPinchCompleted
						// uses this width for its upper scale limit.
						m_ImageSrcSize.Width=bitmap.PixelWidth;
						m_ImageSrcSize.Height=bitmap.PixelHeight;
						bitmap.ImageOpened += (sender, args) =>
						{
							m_ImageSrcSize.Width = bitmap.PixelWidth;
							m_ImageSrcSize.Height = bitmap.PixelHeight;
						};
						imgImage.Source = bitmap;
					}
					
                }
            }

            if(NavigationContext.QueryString.ContainsKey("Description"))
            {
                //装载描述
                labMessage.Text = NavigationContext.QueryString["Description"];
            }
        }

        #region Gesture
        /// <summary>
        /// These hold the rotation and scale saved at pinch start; the pinch deltas are totals
        /// since that start, so they are applied to these values instead of being accumulated.
        /// </summary>
        double initialAngle, initialScale;
        private void OnHold(object sender, Microsoft.Phone.Controls.GestureEventArgs e)
        {
            if (m_bNeedSkipGesture)
            {
                return;
            }
            // Restores the identity transform: no offset, scale 1, no rotation.
            transform.TranslateX = transform.TranslateY = 0;
            transform.ScaleX = transform.ScaleY = 1;
            transform.Rotation = 0;
        }

        private void OnDragDelta(object sender, DragDeltaGestureEventArgs e)
        {
            if (m_bNeedSkipGesture)
            {
                return;
            }
            // Pivots later scaling and rotation on the image's middle.
            transform.CenterX = imgImage.ActualWidth / 2;
            transform.CenterY = imgImage.ActualHeight / 2;

            transform.TranslateX += e.HorizontalChange;
            transform.TranslateY += e.VerticalChange;
        }

        private void OnPinchStarted(object sender, PinchStartedGestureEventArgs e)
        {
            if (m_bNeedSkipGesture)
            {
                return;
            }
            //保存当前值
            initialAngle = transform.Rotation;
            initialScale = transform.ScaleX;
        }

        private void OnPinchDelta(object sender, PinchGestureEventArgs e)
        {
            if (m_bNeedSkipGesture)
            {
                return;
            }
            transform.Rotation = initialAngle + e.TotalAngleDelta;
            transform.ScaleX = transform.ScaleY = initialScale * e.DistanceRatio;

            transform.CenterX = imgImage.ActualWidth / 2;
            transform.CenterY = imgImage.ActualHeight / 2;
        }

        private Size m_ImageSrcSize = new Size();
        private void OnPinchCompleted(object sender, PinchGestureEventArgs e)
        {
            if (m_bNeedSkipGesture)
            {
                return;
            }
            // The final scale is kept between 1 and the source width divided by 480. For a
            // 960-pixel-wide image with initialScale 1, a DistanceRatio of 2.5 is clamped to 2 and
            // a ratio of 0.7 is raised to 1. The offset is then cleared.
            double s = initialScale * e.DistanceRatio;
            if (s < 1)
            {
                s = 1;
            }
            if(s> m_ImageSrcSize.Width/480.0)
            {
                s =m_ImageSrcSize.Width / 480.0;
            }
            transform.ScaleX = transform.ScaleY = s;
            transform.TranslateX = transform.TranslateY = 0;

            transform.CenterX = imgImage.ActualWidth / 2;
            transform.CenterY = imgImage.ActualHeight / 2;
        }

        #endregion
 

        private void scrollTxtMessage_ManipulationStarted(object sender, System.Windows.Input.ManipulationStartedEventArgs e)
        {
            // Cleared again in ManipulationCompleted, which re-enables image gestures.
            m_bNeedSkipGesture = true;
        }

        private void scrollTxtMessage_ManipulationCompleted(object sender, System.Windows.Input.ManipulationCompletedEventArgs e)
        {
            m_bNeedSkipGesture = false;
        }
    }
}
