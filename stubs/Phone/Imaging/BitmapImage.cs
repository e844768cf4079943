// Stand-in for System.Windows.Media.Imaging.BitmapImage: decodes a stream, an app resource, a file or an http URI into pixels.
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Resources;

namespace System.Windows.Media.Imaging
{
    public sealed class BitmapImage : BitmapSource
    {
        #region Fields

        private Uri m_UriSource;

        #endregion

        #region Constructor

        public BitmapImage()
        {
        }

        public BitmapImage(Uri uriSource)
        {
            UriSource = uriSource;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Stored but never read in this stub, so it changes nothing about loading, unlike the
        /// platform class, where options such as DelayCreation control when the image is created.
        /// </summary>
        public BitmapCreateOptions CreateOptions { get; set; }

        public Uri UriSource
        {
            get { return m_UriSource; }
            set
            {
                m_UriSource = value;
                if (value != null)
                {
                    Load(value);
                }
            }
        }

        #endregion

        #region Events

        public event EventHandler<RoutedEventArgs> ImageOpened;

        #endregion

        #region Methods

        public override void SetSource(Stream streamSource)
        {
            base.SetSource(streamSource);
            RaiseImageOpened();
        }

        private void Load(Uri uri)
        {
            if (uri.IsAbsoluteUri && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
            {
                Task.Run(async () =>
                {
                    using (HttpClient client = new HttpClient())
                    {
                        byte[] data = await client.GetByteArrayAsync(uri);
                        Deployment.Current.Dispatcher.BeginInvoke(() =>
                        {
                            try
                            {
                                Decode(data);
                            }
                            catch (Exception)
                            {
                                // Download and decode failures are dropped silently in this stub;
                                // the platform class reports them through its ImageFailed event,
                                // which this stub lacks.
                                return;
                            }
                            ImageOpened?.Invoke(this, new RoutedEventArgs { OriginalSource = this });
                        });
                    }
                });
                return;
            }
            try
            {
                if (uri.IsAbsoluteUri && uri.IsFile && File.Exists(uri.LocalPath))
                {
                    Decode(File.ReadAllBytes(uri.LocalPath));
                }
                else
                {
                    StreamResourceInfo resource = Application.GetResourceStream(uri);
                    if (resource == null)
                    {
                        return;
                    }
                    Decode(PixelCodec.ReadAll(resource.Stream));
                }
                RaiseImageOpened();
            }
            catch (Exception)
            {
            }
        }

        private void RaiseImageOpened()
        {
            Deployment.Current.Dispatcher.BeginInvoke(() => ImageOpened?.Invoke(this, new RoutedEventArgs { OriginalSource = this }));
        }

        #endregion
    }
}
