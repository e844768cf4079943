/*
 * Holds a contact's phone number and name, with the number always passed through
 * HelperPhoneNumber.FormatPhoneNumber.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using QuickTransferLibV2.Configs;
using QuickTransferLibV2.Misc;

namespace QuickTransferV2
{
    public class ReceiverContact
    {
        public string PhoneNumber { get; set; }
        public string Name { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="phoneNumber"></param>
        /// <param name="name"></param>
        public ReceiverContact(string phoneNumber, string name)
        {
            PhoneNumber = HelperPhoneNumber.FormatPhoneNumber(phoneNumber);
            Name = name;
        }

        /// <summary>
        /// With only a number given, the formatted number becomes both Name and PhoneNumber, so the
        /// contact displays as its number.
        /// </summary>
        public ReceiverContact(string phoneNumber)
        {
            Name = HelperPhoneNumber.FormatPhoneNumber(phoneNumber);
            PhoneNumber = Name;
        }


    }
}
