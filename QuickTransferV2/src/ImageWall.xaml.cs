using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using QuickTransferLibV2.Configs;
using QuickTransferLibV2.Database;
using QuickTransferLibV2.Misc;

namespace QuickTransferV2
{
    /// <summary>
    /// The message history as a wall of tiles, one ImageWallItem per phone number, newest
    /// conversation first: the newest picture, the contact's name and the unread count.
    /// </summary>
    public partial class ImageWall : UserControl
    {
        #region Fields
        public delegate void ImageWallItemTap(object sender, System.Windows.Input.GestureEventArgs e);
        /// <summary>
        /// Raised with the tapped ImageWallItem as sender; its Tag is the phone number.
        /// </summary>
        public event ImageWallItemTap OnImageWallItemTap;

        private PathToBitmapImageConverter m_PathConverter = new PathToBitmapImageConverter();
        #endregion

        public ImageWall()
        {
            InitializeComponent();
        }

        #region Methods
        /// <summary>
        /// Rebuilds the tiles from the message store; a group send shows in the tile of each receiver.
        /// </summary>
        public void LoadMessageRecoderInfo()
        {
            panelImageWall.Children.Clear();
            if (GlobalConfigInstance.SendMsgViewModel == null)
            {
                return;
            }

            var conversations = from msg in GlobalConfigInstance.SendMsgViewModel.GetAllMessageContent()
                                from number in (msg.PhoneNumber ?? string.Empty).Split(',')
                                where number.Length > 0
                                group msg by HelperPhoneNumber.FormatPhoneNumber(number) into g
                                orderby g.Max(v => v.AutoId) descending
                                select g;

            foreach (var conversation in conversations)
            {
                MessageContent newest = conversation.OrderByDescending(v => v.AutoId).First();
                int iNewCount = conversation.Count(v => !v.SendOrReceive && v.CurrentStatus != MessageStatus.eMessageStatusReaded);

                ImageWallItem item = new ImageWallItem();
                item.Name = "ImageWallItem";
                item.Tag = conversation.Key;
                item.Width = item.Height = 146;
                item.Margin = new Thickness(4);
                item.imageThurm.Source = (ImageSource)m_PathConverter.Convert(RegexFormat.IsVaildImagePath(newest.ThumbPath) ? newest.ThumbPath : (newest.ImagePath ?? string.Empty), typeof(ImageSource), null, null);
                item.labTxtMessage.Text = HelperContacts.GetUserNameByPhone(conversation.Key, false);
                item.txtNewCount.Text = iNewCount.ToString();
                item.gridNotify.Visibility = iNewCount > 0 ? Visibility.Visible : Visibility.Collapsed;
                item.Tap += (sender, e) =>
                {
                    if (OnImageWallItemTap != null)
                    {
                        OnImageWallItemTap(sender, e);
                    }
                };
                panelImageWall.Children.Add(item);
            }
        }

        public bool HasItems()
        {
            return panelImageWall.Children.Count > 0;
        }
        #endregion
    }
}
