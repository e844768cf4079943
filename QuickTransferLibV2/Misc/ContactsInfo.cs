namespace QuickTransferLibV2.Misc
{
    /// <summary>
    /// A contact's number as a receiver suggestion; it reads as the bare number.
    /// </summary>
    public class ContactsInfo
    {
        public string DisplayName { get; set; }
        public string PhoneNumber { get; set; }

        public override string ToString()
        {
            return PhoneNumber;
        }
    }
}
