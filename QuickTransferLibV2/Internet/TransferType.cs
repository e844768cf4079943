namespace QuickTransferLibV2.Internet
{
    public enum TransferType
    {
        /// <summary>Upload the local file to the server URL (POST).</summary>
        TRANSFER_TYPE_UPDATE,
        /// <summary>Download the server URL into the local file.</summary>
        TRANSFER_TYPE_DOWN
    }
}
