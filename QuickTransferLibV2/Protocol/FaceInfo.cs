/*
 * One entry of FaceList_Response's _faceList, read from JSON keys of the same names.
 */
namespace QuickTransferLibV2.Protocol
{
    public class FaceInfo
    {
        #region Fields
        public int _faceId;
        public string _faceName;
        public string _thumbURL;
        public string _imageURL;
        #endregion
    }
}
