namespace QuickTransferLibV2.Database
{
    /// <summary>
    /// A sticker: its server URLs and where its thumbnail and picture are (or will be) in the isolated store.
    /// </summary>
    public class FaceContent
    {
        public int AutoId { get; set; }
        public string ThumbURL { get; set; }
        public string ImageURL { get; set; }
        public string ThumbPath { get; set; }
        public string ImagePath { get; set; }
    }
}
