/*
 * UpdataFaces merges the server list into FaceItems by id, works out each face's cache paths and
 * starts its thumbnail download. DownloadFaceImage does the same for one full picture on request.
 * Download reports at once when the file is cached. Otherwise it fetches the file in Task.Run,
 * writes it, and then reports through the UI dispatcher. A generation number is captured when each
 * download starts, so CancelDownload can silence downloads that are still running without stopping
 * them.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows;
using QuickTransferLibV2.Configs;
using QuickTransferLibV2.Misc;
using QuickTransferLibV2.Protocol;

namespace QuickTransferLibV2.Database
{
    /// <summary>
    /// The sticker catalogue. Thumbnails and pictures are downloaded into "/Faces/" and reused;
    /// the events are raised on the UI thread.
    /// </summary>
    public class FaceContentViewModel
    {
        public delegate void FaceThumbDownloadCompleted(FaceContent faceContent);
        public delegate void FaceImageDownloadCompleted(FaceContent faceContent);

        public event FaceThumbDownloadCompleted OnFaceThumbDownloadCompleted;
        public event FaceImageDownloadCompleted OnFaceImageDownloadCompleted;

        private const string FACE_FOLDER = "Faces";
        /// <summary>
        /// One client shared by every instance and every download.
        /// </summary>
        private static readonly HttpClient m_HttpClient = new HttpClient();
        private int m_DownloadGeneration;

        public ObservableCollection<FaceContent> FaceItems { get; private set; }

        public FaceContentViewModel()
        {
            FaceItems = new ObservableCollection<FaceContent>();
        }

        /// <summary>
        /// Takes the server's list; each face whose thumbnail is at hand (cached or just downloaded) is reported.
        /// </summary>
        public void UpdataFaces(FaceList_Response respContent)
        {
            // A null response or list is ignored and the existing items are kept.
            if (respContent == null || respContent._faceList == null)
            {
                return;
            }
            foreach (var item in respContent._faceList)
            {
                // An entry with the same id is reused, so repeated updates never add duplicates.
                // Faces missing from the new list stay in FaceItems.
                FaceContent face = FaceItems.FirstOrDefault(v => v.AutoId == item._faceId);
                if (face == null)
                {
                    face = new FaceContent { AutoId = item._faceId };
                    FaceItems.Add(face);
                }
                face.ThumbURL = item._thumbURL;
                face.ImageURL = item._imageURL;
                // Paths are built from the id. For face 7, if GetFileExtension returns ".png", the
                // thumbnail path is "/Faces/thumb_7.png" and the picture path is "/Faces/7.png".
                face.ThumbPath = "/" + FACE_FOLDER + "/thumb_" + item._faceId + HelperFile.GetFileExtension(item._thumbURL);
                face.ImagePath = "/" + FACE_FOLDER + "/" + item._faceId + HelperFile.GetFileExtension(item._imageURL);
                // The handler is read when reporting, so a null event reports nothing. Thumbnails
                // are reported only if their file exists.
                Download(face, face.ThumbURL, face.ThumbPath, false, v => { var h = OnFaceThumbDownloadCompleted; if (h != null) h(v); });
            }
        }

        /// <summary>
        /// Downloads the face's picture; the event is raised also when that fails, so the page can fall back to the thumbnail.
        /// </summary>
        public void DownloadFaceImage(int autoId)
        {
            FaceContent face = FaceItems.FirstOrDefault(v => v.AutoId == autoId);
            if (face != null)
            {
                Download(face, face.ImageURL, face.ImagePath, true, v => { var h = OnFaceImageDownloadCompleted; if (h != null) h(v); });
            }
        }

        /// <summary>
        /// Downloads still running report nothing when they end.
        /// </summary>
        public void CancelDownload(bool bCancel)
        {
            if (bCancel)
            {
                // Only the counter moves: transfers go on and still write their files, but their
                // reports no longer match. False does nothing.
                m_DownloadGeneration++;
            }
        }

        private void Download(FaceContent face, string url, string path, bool bAlwaysReport, Action<FaceContent> raise)
        {
            // Captured before any work; the report compares it with the value current at report
            // time.
            int generation = m_DownloadGeneration;
            Action report = () => Deployment.Current.Dispatcher.BeginInvoke(() =>
            {
                // Runs on the UI thread. The file is checked again here, so a failed thumbnail
                // download is reported only when a file is present.
                if (generation == m_DownloadGeneration && (bAlwaysReport || GlobalConfigInstance.m_IsolatedStorage.FileExists(path)))
                {
                    raise(face);
                }
            });
            // A file that already exists counts as cached: no network is used and the report
            // follows straight away.
            if (GlobalConfigInstance.m_IsolatedStorage.FileExists(path))
            {
                report();
                return;
            }
            Task.Run(async () =>
            {
                try
                {
                    byte[] data = await m_HttpClient.GetByteArrayAsync(HelperFile.GetServerUri(url));
                    // The folder must exist before OpenFile can create the file in it.
                    HelperFile.CreateFolder(FACE_FOLDER);
                    using (Stream stream = GlobalConfigInstance.m_IsolatedStorage.OpenFile(path, FileMode.Create, FileAccess.Write))
                    {
                        stream.Write(data, 0, data.Length);
                    }
                }
                catch (Exception ex)
                {
                    // Failures are logged and never thrown, and the report still follows.
                    Logs.Logger.LoggerToFile(Logs.LOGGER_LEVEL.eLOGGER_LEVEL_ERROR, "face {0}: {1}", url, ex.Message);
                }
                report();
            });
        }
    }
}
