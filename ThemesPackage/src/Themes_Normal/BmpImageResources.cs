/*
 * Exposes the theme's packaged image files as read-only BitmapImage properties on one class. Every
 * getter takes the same three steps: it builds a component URI naming the ThemesPackage assembly
 * and a path under Themes_Normal/Images, fetches that resource with Application.GetResourceStream,
 * and passes its Stream to SetSource on a newly created BitmapImage. The class holds no fields, so
 * no state links one property to another, and the properties can be read in any order. Nothing is
 * cached, so each read repeats the lookup and the decode and returns a separate bitmap object.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Resources;

namespace ThemesPackage.Themes_Normal
{
    /// <summary>
    /// The class has only instance getters, so a caller needs an object of it even though no member
    /// uses instance data. Every path begins with /ThemesPackage;component/Themes_Normal/Images/,
    /// and the subfolders GuidFirst, GuidFlip, ImgSend and ImgReceive group some of the files. To
    /// point a property at another image, change the path string in its getter; the property name
    /// plays no part in finding the file.
    /// </summary>
    public class BmpImageResources
    {
        /// <summary>
        /// Reads ImgIconNofify.png from the Images folder root; renaming that file means editing
        /// this string to match.
        /// </summary>
        public BitmapImage ImgIconNofify
        {
            get
            {
                // The text before ";component" names the assembly whose resources are searched,
                // and the rest is the path inside it, so this call looks for
                // Themes_Normal/Images/ImgIconNofify.png in ThemesPackage. The string has no
                // scheme, which UriKind.RelativeOrAbsolute accepts. If the lookup yields null, the
                // next use of Info.Stream throws a NullReferenceException.
                StreamResourceInfo Info = Application.GetResourceStream(new Uri("/ThemesPackage;component/Themes_Normal/Images/ImgIconNofify.png", UriKind.RelativeOrAbsolute));
                // A new BitmapImage is created on every read, so reading ImgIconNofify twice gives
                // two objects for which ReferenceEquals is false, and each can be handed to a
                // different control.
                BitmapImage bmp = new BitmapImage();
                // SetSource takes the image data from the resource stream, so it must run after
                // the lookup, because the stream exists only once GetResourceStream has returned
                // its info.
                bmp.SetSource(Info.Stream);
                // The bitmap goes to the caller without being stored in this class, so the caller
                // decides how long it lives.
                return bmp;
            }
        }

        /// <summary>
        /// Reads ImgNoShare.png from the Images root, with the same lookup-then-decode sequence as
        /// the getter above.
        /// </summary>
        public BitmapImage ImgNoShare
        {
            get
            {
                StreamResourceInfo Info = Application.GetResourceStream(new Uri("/ThemesPackage;component/Themes_Normal/Images/ImgNoShare.png", UriKind.RelativeOrAbsolute));
                BitmapImage bmp = new BitmapImage();
                bmp.SetSource(Info.Stream);
                return bmp;
            }
        }

        /// <summary>
        /// Reads ImgNoRecoder.png from the Images root; the next property loads a second file whose
        /// name adds a Tip suffix.
        /// </summary>
        public BitmapImage ImgNoRecoder
        {
            get
            {
                StreamResourceInfo Info = Application.GetResourceStream(new Uri("/ThemesPackage;component/Themes_Normal/Images/ImgNoRecoder.png", UriKind.RelativeOrAbsolute));
                BitmapImage bmp = new BitmapImage();
                bmp.SetSource(Info.Stream);
                return bmp;
            }
        }
        /// <summary>
        /// Reads ImgNoRecoderTip.png, a separate file with its own lookup, so reading one of these
        /// two properties never loads the other's file.
        /// </summary>
        public BitmapImage ImgNoRecoderTip
        {
            get
            {
                StreamResourceInfo Info = Application.GetResourceStream(new Uri("/ThemesPackage;component/Themes_Normal/Images/ImgNoRecoderTip.png", UriKind.RelativeOrAbsolute));
                BitmapImage bmp = new BitmapImage();
                bmp.SetSource(Info.Stream);
                return bmp;
            }
        }
        /// <summary>
        /// First of three getters that read JPEG files from the GuidFirst subfolder. The property
        /// names spell the word Guild while the folder is GuidFirst, so the folder name in the
        /// string, not the property name, decides which file is found.
        /// </summary>
        public BitmapImage ImgGuildFirst1
        {
            get
            {
                StreamResourceInfo Info = Application.GetResourceStream(new Uri("/ThemesPackage;component/Themes_Normal/Images/GuidFirst/ImgGuildFirst1.jpg", UriKind.RelativeOrAbsolute));
                BitmapImage bmp = new BitmapImage();
                bmp.SetSource(Info.Stream);
                return bmp;
            }
        }
        /// <summary>
        /// Reads ImgGuildFirst2.jpg from GuidFirst; in all three of these getters the digit in the
        /// property name matches the digit in the file name.
        /// </summary>
        public BitmapImage ImgGuildFirst2
        {
            get
            {
                StreamResourceInfo Info = Application.GetResourceStream(new Uri("/ThemesPackage;component/Themes_Normal/Images/GuidFirst/ImgGuildFirst2.jpg", UriKind.RelativeOrAbsolute));
                BitmapImage bmp = new BitmapImage();
                bmp.SetSource(Info.Stream);
                return bmp;
            }
        }
        /// <summary>
        /// Reads ImgGuildFirst3.jpg, the last file of the GuidFirst group. A fourth image would
        /// need another property, since no getter takes an index.
        /// </summary>
        public BitmapImage ImgGuildFirst3
        {
            get
            {
                StreamResourceInfo Info = Application.GetResourceStream(new Uri("/ThemesPackage;component/Themes_Normal/Images/GuidFirst/ImgGuildFirst3.jpg", UriKind.RelativeOrAbsolute));
                BitmapImage bmp = new BitmapImage();
                bmp.SetSource(Info.Stream);
                return bmp;
            }
        }
        /// <summary>
        /// Start of eight getters for the GuidFlip subfolder, declared from 0007 down to 0000. Each
        /// loads the PNG whose four-digit name equals its property suffix; for example,
        /// ImgGuidFlip0007 reads GuidFlip/0007.png. The order of declaration has no effect on which
        /// file any property returns.
        /// </summary>
        public BitmapImage ImgGuidFlip0007
        {
            get
            {
                StreamResourceInfo Info = Application.GetResourceStream(new Uri("/ThemesPackage;component/Themes_Normal/Images/GuidFlip/0007.png", UriKind.RelativeOrAbsolute));
                BitmapImage bmp = new BitmapImage();
                bmp.SetSource(Info.Stream);
                return bmp;
            }
        }
        /// <summary>
        /// Reads GuidFlip/0006.png. A caller that wants all eight images must read eight
        /// properties, which means eight lookups and eight decodes.
        /// </summary>
        public BitmapImage ImgGuidFlip0006
        {
            get
            {
                StreamResourceInfo Info = Application.GetResourceStream(new Uri("/ThemesPackage;component/Themes_Normal/Images/GuidFlip/0006.png", UriKind.RelativeOrAbsolute));
                BitmapImage bmp = new BitmapImage();
                bmp.SetSource(Info.Stream);
                return bmp;
            }
        }
        /// <summary>
        /// Reads GuidFlip/0005.png; the number is fixed text in the URI, and nothing builds the
        /// path from a number at run time.
        /// </summary>
        public BitmapImage ImgGuidFlip0005
        {
            get
            {
                StreamResourceInfo Info = Application.GetResourceStream(new Uri("/ThemesPackage;component/Themes_Normal/Images/GuidFlip/0005.png", UriKind.RelativeOrAbsolute));
                BitmapImage bmp = new BitmapImage();
                bmp.SetSource(Info.Stream);
                return bmp;
            }
        }

        /// <summary>
        /// Reads GuidFlip/0004.png, with the same failure point at Info.Stream if the file is
        /// absent from the assembly.
        /// </summary>
        public BitmapImage ImgGuidFlip0004
        {
            get
            {
                StreamResourceInfo Info = Application.GetResourceStream(new Uri("/ThemesPackage;component/Themes_Normal/Images/GuidFlip/0004.png", UriKind.RelativeOrAbsolute));
                BitmapImage bmp = new BitmapImage();
                bmp.SetSource(Info.Stream);
                return bmp;
            }
        }
        /// <summary>
        /// Reads GuidFlip/0003.png; each read returns a fresh bitmap rather than the one returned
        /// before.
        /// </summary>
        public BitmapImage ImgGuidFlip0003
        {
            get
            {
                StreamResourceInfo Info = Application.GetResourceStream(new Uri("/ThemesPackage;component/Themes_Normal/Images/GuidFlip/0003.png", UriKind.RelativeOrAbsolute));
                BitmapImage bmp = new BitmapImage();
                bmp.SetSource(Info.Stream);
                return bmp;
            }
        }
        /// <summary>
        /// Reads GuidFlip/0002.png from the same subfolder.
        /// </summary>
        public BitmapImage ImgGuidFlip0002
        {
            get
            {
                StreamResourceInfo Info = Application.GetResourceStream(new Uri("/ThemesPackage;component/Themes_Normal/Images/GuidFlip/0002.png", UriKind.RelativeOrAbsolute));
                BitmapImage bmp = new BitmapImage();
                bmp.SetSource(Info.Stream);
                return bmp;
            }
        }
        /// <summary>
        /// Reads GuidFlip/0001.png; only the four-digit file name differs from the getters around
        /// it.
        /// </summary>
        public BitmapImage ImgGuidFlip0001
        {
            get
            {
                StreamResourceInfo Info = Application.GetResourceStream(new Uri("/ThemesPackage;component/Themes_Normal/Images/GuidFlip/0001.png", UriKind.RelativeOrAbsolute));
                BitmapImage bmp = new BitmapImage();
                bmp.SetSource(Info.Stream);
                return bmp;
            }
        }
        /// <summary>
        /// Reads GuidFlip/0000.png, the lowest number and the last of the eight GuidFlip getters.
        /// </summary>
        public BitmapImage ImgGuidFlip0000
        {
            get
            {
                StreamResourceInfo Info = Application.GetResourceStream(new Uri("/ThemesPackage;component/Themes_Normal/Images/GuidFlip/0000.png", UriKind.RelativeOrAbsolute));
                BitmapImage bmp = new BitmapImage();
                bmp.SetSource(Info.Stream);
                return bmp;
            }
        }
        /// <summary>
        /// First of six getters that read PNG files from the ImgSend subfolder; this one reads the
        /// file named exactly like the property.
        /// </summary>
        public BitmapImage ImgWeiboShare
        {
            get
            {
                StreamResourceInfo Info = Application.GetResourceStream(new Uri("/ThemesPackage;component/Themes_Normal/Images/ImgSend/ImgWeiboShare.png", UriKind.RelativeOrAbsolute));
                BitmapImage bmp = new BitmapImage();
                bmp.SetSource(Info.Stream);
                return bmp;
            }
        }
        /// <summary>
        /// Reads the Pressed variant of the file loaded above. Because it is a separate file,
        /// showing one state and then the other costs two reads and two decodes.
        /// </summary>
        public BitmapImage ImgWeiboSharePressed
        {
            get
            {
                StreamResourceInfo Info = Application.GetResourceStream(new Uri("/ThemesPackage;component/Themes_Normal/Images/ImgSend/ImgWeiboSharePressed.png", UriKind.RelativeOrAbsolute));
                BitmapImage bmp = new BitmapImage();
                bmp.SetSource(Info.Stream);
                return bmp;
            }
        }
        /// <summary>
        /// Reads ImgSendGoBackPressed.png from ImgSend; it is declared before its unpressed
        /// partner, which has no effect on either lookup.
        /// </summary>
        public BitmapImage ImgSendGoBackPressed
        {
            get
            {
                StreamResourceInfo Info = Application.GetResourceStream(new Uri("/ThemesPackage;component/Themes_Normal/Images/ImgSend/ImgSendGoBackPressed.png", UriKind.RelativeOrAbsolute));
                BitmapImage bmp = new BitmapImage();
                bmp.SetSource(Info.Stream);
                return bmp;
            }
        }
        /// <summary>
        /// Reads ImgSendGoBack.png, the unpressed counterpart of the property above.
        /// </summary>
        public BitmapImage ImgSendGoBack
        {
            get
            {
                StreamResourceInfo Info = Application.GetResourceStream(new Uri("/ThemesPackage;component/Themes_Normal/Images/ImgSend/ImgSendGoBack.png", UriKind.RelativeOrAbsolute));
                BitmapImage bmp = new BitmapImage();
                bmp.SetSource(Info.Stream);
                return bmp;
            }
        }
        /// <summary>
        /// Reads ImgAddReceiver.png from ImgSend.
        /// </summary>
        public BitmapImage ImgAddReceiver
        {
            get
            {
                StreamResourceInfo Info = Application.GetResourceStream(new Uri("/ThemesPackage;component/Themes_Normal/Images/ImgSend/ImgAddReceiver.png", UriKind.RelativeOrAbsolute));
                BitmapImage bmp = new BitmapImage();
                bmp.SetSource(Info.Stream);
                return bmp;
            }
        }
        /// <summary>
        /// Reads ImgTitleBackground.png, the last of the ImgSend getters. It is loaded exactly like
        /// the icons, and no sizing or stretching is applied here.
        /// </summary>
        public BitmapImage ImgTitleBackground
        {
            get
            {
                StreamResourceInfo Info = Application.GetResourceStream(new Uri("/ThemesPackage;component/Themes_Normal/Images/ImgSend/ImgTitleBackground.png", UriKind.RelativeOrAbsolute));
                BitmapImage bmp = new BitmapImage();
                bmp.SetSource(Info.Stream);
                return bmp;
            }
        }
        /// <summary>
        /// First of the getters that read PNG files from the ImgReceive subfolder; this block runs
        /// down to ImgMessageBackgound. Each property name matches its file name except where noted
        /// below.
        /// </summary>
        public BitmapImage ImgClubResend
        {
            get
            {
                StreamResourceInfo Info = Application.GetResourceStream(new Uri("/ThemesPackage;component/Themes_Normal/Images/ImgReceive/ImgClubResend.png", UriKind.RelativeOrAbsolute));
                BitmapImage bmp = new BitmapImage();
                bmp.SetSource(Info.Stream);
                return bmp;
            }
        }
        /// <summary>
        /// Reads ImgReceiveInfoCamram.png from ImgReceive, using the file name's spelling
        /// unchanged.
        /// </summary>
        public BitmapImage ImgReceiveInfoCamram
        {
            get
            {
                StreamResourceInfo Info = Application.GetResourceStream(new Uri("/ThemesPackage;component/Themes_Normal/Images/ImgReceive/ImgReceiveInfoCamram.png", UriKind.RelativeOrAbsolute));
                BitmapImage bmp = new BitmapImage();
                bmp.SetSource(Info.Stream);
                return bmp;
            }
        }
        /// <summary>
        /// Reads ImgReceiveInfoPhotos.png from ImgReceive.
        /// </summary>
        public BitmapImage ImgReceiveInfoPhotos
        {
            get
            {
                StreamResourceInfo Info = Application.GetResourceStream(new Uri("/ThemesPackage;component/Themes_Normal/Images/ImgReceive/ImgReceiveInfoPhotos.png", UriKind.RelativeOrAbsolute));
                BitmapImage bmp = new BitmapImage();
                bmp.SetSource(Info.Stream);
                return bmp;
            }
        }
        /// <summary>
        /// Reads ImgReceiveInfoShows.png from ImgReceive.
        /// </summary>
        public BitmapImage ImgReceiveInfoShows
        {
            get
            {
                StreamResourceInfo Info = Application.GetResourceStream(new Uri("/ThemesPackage;component/Themes_Normal/Images/ImgReceive/ImgReceiveInfoShows.png", UriKind.RelativeOrAbsolute));
                BitmapImage bmp = new BitmapImage();
                bmp.SetSource(Info.Stream);
                return bmp;
            }
        }
        /// <summary>
        /// Reads ImgReceiveInfoNewMessage.png from ImgReceive; the ImgNewMessage property further
        /// down reads a different file from the Images root.
        /// </summary>
        public BitmapImage ImgReceiveInfoNewMessage
        {
            get
            {
                StreamResourceInfo Info = Application.GetResourceStream(new Uri("/ThemesPackage;component/Themes_Normal/Images/ImgReceive/ImgReceiveInfoNewMessage.png", UriKind.RelativeOrAbsolute));
                BitmapImage bmp = new BitmapImage();
                bmp.SetSource(Info.Stream);
                return bmp;
            }
        }
        /// <summary>
        /// Reads the file with the _Pressed suffix; the next getter reads the plain
        /// ImgReceiveInfoDel.png, and reading one never loads the other.
        /// </summary>
        public BitmapImage ImgReceiveInfoDel_Pressed
        {
            get
            {
                StreamResourceInfo Info = Application.GetResourceStream(new Uri("/ThemesPackage;component/Themes_Normal/Images/ImgReceive/ImgReceiveInfoDel_Pressed.png", UriKind.RelativeOrAbsolute));
                BitmapImage bmp = new BitmapImage();
                bmp.SetSource(Info.Stream);
                return bmp;
            }
        }
        /// <summary>
        /// Reads ImgReceiveInfoDel.png, the unsuffixed partner of the property above.
        /// </summary>
        public BitmapImage ImgReceiveInfoDel
        {
            get
            {
                StreamResourceInfo Info = Application.GetResourceStream(new Uri("/ThemesPackage;component/Themes_Normal/Images/ImgReceive/ImgReceiveInfoDel.png", UriKind.RelativeOrAbsolute));
                BitmapImage bmp = new BitmapImage();
                bmp.SetSource(Info.Stream);
                return bmp;
            }
        }

        /// <summary>
        /// Reads ImgReceiveInfoReMessage_Pressed.png; as with the Del pair, the pressed file comes
        /// first in the class.
        /// </summary>
        public BitmapImage ImgReceiveInfoReMessage_Pressed
        {
            get
            {
                StreamResourceInfo Info = Application.GetResourceStream(new Uri("/ThemesPackage;component/Themes_Normal/Images/ImgReceive/ImgReceiveInfoReMessage_Pressed.png", UriKind.RelativeOrAbsolute));
                BitmapImage bmp = new BitmapImage();
                bmp.SetSource(Info.Stream);
                return bmp;
            }
        }
        /// <summary>
        /// Reads ImgReceiveInfoReMessage.png from ImgReceive.
        /// </summary>
        public BitmapImage ImgReceiveInfoReMessage
        {
            get
            {
                StreamResourceInfo Info = Application.GetResourceStream(new Uri("/ThemesPackage;component/Themes_Normal/Images/ImgReceive/ImgReceiveInfoReMessage.png", UriKind.RelativeOrAbsolute));
                BitmapImage bmp = new BitmapImage();
                bmp.SetSource(Info.Stream);
                return bmp;
            }
        }
        /// <summary>
        /// Reads ImgClubView.png from ImgReceive.
        /// </summary>
        public BitmapImage ImgClubView
        {
            get
            {
                StreamResourceInfo Info = Application.GetResourceStream(new Uri("/ThemesPackage;component/Themes_Normal/Images/ImgReceive/ImgClubView.png", UriKind.RelativeOrAbsolute));
                BitmapImage bmp = new BitmapImage();
                bmp.SetSource(Info.Stream);
                return bmp;
            }
        }
        /// <summary>
        /// Reads ImgReceiveInfoEnjoy.png; the getter after it reads this file's _Pressed variant.
        /// </summary>
        public BitmapImage ImgReceiveInfoEnjoy
        {
            get
            {
                StreamResourceInfo Info = Application.GetResourceStream(new Uri("/ThemesPackage;component/Themes_Normal/Images/ImgReceive/ImgReceiveInfoEnjoy.png", UriKind.RelativeOrAbsolute));
                BitmapImage bmp = new BitmapImage();
                bmp.SetSource(Info.Stream);
                return bmp;
            }
        }


        /// <summary>
        /// The property name does not appear in the path: this getter reads
        /// ImgReceiveInfoEnjoy_Pressed.png, so searching the Images folder for a file named after
        /// the property finds nothing.
        /// </summary>
        public BitmapImage ImgReceiveInfoHadEnjoy
        {
            get
            {
                StreamResourceInfo Info = Application.GetResourceStream(new Uri("/ThemesPackage;component/Themes_Normal/Images/ImgReceive/ImgReceiveInfoEnjoy_Pressed.png", UriKind.RelativeOrAbsolute));
                BitmapImage bmp = new BitmapImage();
                bmp.SetSource(Info.Stream);
                return bmp;
            }
        }

        /// <summary>
        /// Reads ImgReMessageBackground.png from ImgReceive.
        /// </summary>
        public BitmapImage ImgReMessageBackground
        {
            get
            {
                StreamResourceInfo Info = Application.GetResourceStream(new Uri("/ThemesPackage;component/Themes_Normal/Images/ImgReceive/ImgReMessageBackground.png", UriKind.RelativeOrAbsolute));
                BitmapImage bmp = new BitmapImage();
                bmp.SetSource(Info.Stream);
                return bmp;
            }
        }

        /// <summary>
        /// Reads ImgReceiveInfoShare.png from ImgReceive; the similarly named ImgIconShare further
        /// down reads a different file from the Images root.
        /// </summary>
        public BitmapImage ImgReceiveInfoShare
        {
            get
            {
                StreamResourceInfo Info = Application.GetResourceStream(new Uri("/ThemesPackage;component/Themes_Normal/Images/ImgReceive/ImgReceiveInfoShare.png", UriKind.RelativeOrAbsolute));
                BitmapImage bmp = new BitmapImage();
                bmp.SetSource(Info.Stream);
                return bmp;
            }
        }
        /// <summary>
        /// Reads ImgReceiveInfoSave.png from ImgReceive.
        /// </summary>
        public BitmapImage ImgReceiveInfoSave
        {
            get
            {
                StreamResourceInfo Info = Application.GetResourceStream(new Uri("/ThemesPackage;component/Themes_Normal/Images/ImgReceive/ImgReceiveInfoSave.png", UriKind.RelativeOrAbsolute));
                BitmapImage bmp = new BitmapImage();
                bmp.SetSource(Info.Stream);
                return bmp;
            }
        }
        /// <summary>
        /// Reads ImgReceiveInfoReSend.png; ImgClubResend above reads a different file in the same
        /// folder.
        /// </summary>
        public BitmapImage ImgReceiveInfoReSend
        {
            get
            {
                StreamResourceInfo Info = Application.GetResourceStream(new Uri("/ThemesPackage;component/Themes_Normal/Images/ImgReceive/ImgReceiveInfoReSend.png", UriKind.RelativeOrAbsolute));
                BitmapImage bmp = new BitmapImage();
                bmp.SetSource(Info.Stream);
                return bmp;
            }
        }


        /// <summary>
        /// Another name that differs from its file: this getter reads ImgMessageBack.png from
        /// ImgReceive, and it is the last property that uses that subfolder.
        /// </summary>
        public BitmapImage ImgMessageBackgound
        {
            get
            {
                StreamResourceInfo Info = Application.GetResourceStream(new Uri("/ThemesPackage;component/Themes_Normal/Images/ImgReceive/ImgMessageBack.png", UriKind.RelativeOrAbsolute));
                BitmapImage bmp = new BitmapImage();
                bmp.SetSource(Info.Stream);
                return bmp;
            }
        }

        /// <summary>
        /// From here on the getters read from the Images root again; this one reads the file named
        /// exactly like the property.
        /// </summary>
        public BitmapImage ImgIconWeiboRenRen
        {
            get
            {
                StreamResourceInfo Info = Application.GetResourceStream(new Uri("/ThemesPackage;component/Themes_Normal/Images/ImgIconWeiboRenRen.png", UriKind.RelativeOrAbsolute));
                BitmapImage bmp = new BitmapImage();
                bmp.SetSource(Info.Stream);
                return bmp;
            }
        }
        /// <summary>
        /// Reads ImgIconSearch.png from the Images root.
        /// </summary>
        public BitmapImage ImgIconSearch
        {
            get
            {
                StreamResourceInfo Info = Application.GetResourceStream(new Uri("/ThemesPackage;component/Themes_Normal/Images/ImgIconSearch.png", UriKind.RelativeOrAbsolute));
                BitmapImage bmp = new BitmapImage();
                bmp.SetSource(Info.Stream);
                return bmp;
            }
        }
        /// <summary>
        /// Reads the PNG named like this property from the Images root.
        /// </summary>
        public BitmapImage ImgIconWeiboSina
        {
            get
            {
                StreamResourceInfo Info = Application.GetResourceStream(new Uri("/ThemesPackage;component/Themes_Normal/Images/ImgIconWeiboSina.png", UriKind.RelativeOrAbsolute));
                BitmapImage bmp = new BitmapImage();
                bmp.SetSource(Info.Stream);
                return bmp;
            }
        }
        /// <summary>
        /// Reads the PNG named like this property from the Images root, keeping the spelling of
        /// both unchanged.
        /// </summary>
        public BitmapImage ImgIconWeiboTentent
        {
            get
            {
                StreamResourceInfo Info = Application.GetResourceStream(new Uri("/ThemesPackage;component/Themes_Normal/Images/ImgIconWeiboTentent.png", UriKind.RelativeOrAbsolute));
                BitmapImage bmp = new BitmapImage();
                bmp.SetSource(Info.Stream);
                return bmp;
            }
        }
        /// <summary>
        /// Reads the PNG named like this property from the Images root.
        /// </summary>
        public BitmapImage ImgIconWeiboFacebook
        {
            get
            {
                StreamResourceInfo Info = Application.GetResourceStream(new Uri("/ThemesPackage;component/Themes_Normal/Images/ImgIconWeiboFacebook.png", UriKind.RelativeOrAbsolute));
                BitmapImage bmp = new BitmapImage();
                bmp.SetSource(Info.Stream);
                return bmp;
            }
        }
        /// <summary>
        /// Reads ImgIconPrivacy.png from the Images root.
        /// </summary>
        public BitmapImage ImgIconPrivacy
        {
            get
            {
                StreamResourceInfo Info = Application.GetResourceStream(new Uri("/ThemesPackage;component/Themes_Normal/Images/ImgIconPrivacy.png", UriKind.RelativeOrAbsolute));
                BitmapImage bmp = new BitmapImage();
                bmp.SetSource(Info.Stream);
                return bmp;
            }
        }
        /// <summary>
        /// Reads ImgIconLogout.png from the Images root.
        /// </summary>
        public BitmapImage ImgIconLogout
        {
            get
            {
                StreamResourceInfo Info = Application.GetResourceStream(new Uri("/ThemesPackage;component/Themes_Normal/Images/ImgIconLogout.png", UriKind.RelativeOrAbsolute));
                BitmapImage bmp = new BitmapImage();
                bmp.SetSource(Info.Stream);
                return bmp;
            }
        }

        /// <summary>
        /// Reads ImgIconFeedback.png from the Images root.
        /// </summary>
        public BitmapImage ImgIconFeedback
        {
            get
            {
                StreamResourceInfo Info = Application.GetResourceStream(new Uri("/ThemesPackage;component/Themes_Normal/Images/ImgIconFeedback.png", UriKind.RelativeOrAbsolute));
                BitmapImage bmp = new BitmapImage();
                bmp.SetSource(Info.Stream);
                return bmp;
            }
        }

        /// <summary>
        /// Reads ImgIconAbout.png from the Images root.
        /// </summary>
        public BitmapImage ImgIconAbout
        {
            get
            {
                StreamResourceInfo Info = Application.GetResourceStream(new Uri("/ThemesPackage;component/Themes_Normal/Images/ImgIconAbout.png", UriKind.RelativeOrAbsolute));
                BitmapImage bmp = new BitmapImage();
                bmp.SetSource(Info.Stream);
                return bmp;
            }
        }
        /// <summary>
        /// Reads the PNG named like this property from the Images root, a different file from the
        /// icons above that share its prefix.
        /// </summary>
        public BitmapImage ImgIconWeibo
        {
            get
            {
                StreamResourceInfo Info = Application.GetResourceStream(new Uri("/ThemesPackage;component/Themes_Normal/Images/ImgIconWeibo.png", UriKind.RelativeOrAbsolute));
                BitmapImage bmp = new BitmapImage();
                bmp.SetSource(Info.Stream);
                return bmp;
            }
        }
        /// <summary>
        /// Reads a JPEG, ImgHeadIcon.jpg, from the Images root. The extension is part of the
        /// resource path, so a PNG with the same base name would not be found by this string.
        /// </summary>
        public BitmapImage ImgHeadIcon
        {
            get
            {
                StreamResourceInfo Info = Application.GetResourceStream(new Uri("/ThemesPackage;component/Themes_Normal/Images/ImgHeadIcon.jpg", UriKind.RelativeOrAbsolute));
                BitmapImage bmp = new BitmapImage();
                bmp.SetSource(Info.Stream);
                return bmp;
            }
        }

        /// <summary>
        /// Reads ImgIconCamaram.png from the Images root.
        /// </summary>
        public BitmapImage ImgIconCamaram
        {
            get
            {
                StreamResourceInfo Info = Application.GetResourceStream(new Uri("/ThemesPackage;component/Themes_Normal/Images/ImgIconCamaram.png", UriKind.RelativeOrAbsolute));
                BitmapImage bmp = new BitmapImage();
                bmp.SetSource(Info.Stream);
                return bmp;
            }
        }

        /// <summary>
        /// Reads ImgIconPhoto.png from the Images root.
        /// </summary>
        public BitmapImage ImgIconPhoto
        {
            get
            {
                StreamResourceInfo Info = Application.GetResourceStream(new Uri("/ThemesPackage;component/Themes_Normal/Images/ImgIconPhoto.png", UriKind.RelativeOrAbsolute));
                BitmapImage bmp = new BitmapImage();
                bmp.SetSource(Info.Stream);
                return bmp;
            }
        }

        /// <summary>
        /// Reads ImgIconRecoder.png from the Images root, a different file from ImgNoRecoder.png at
        /// the top of the class.
        /// </summary>
        public BitmapImage ImgIconRecoder
        {
            get
            {
                StreamResourceInfo Info = Application.GetResourceStream(new Uri("/ThemesPackage;component/Themes_Normal/Images/ImgIconRecoder.png", UriKind.RelativeOrAbsolute));
                BitmapImage bmp = new BitmapImage();
                bmp.SetSource(Info.Stream);
                return bmp;
            }
        }
        /// <summary>
        /// Reads ImgIconShare.png from the Images root.
        /// </summary>
        public BitmapImage ImgIconShare
        {
            get
            {
                StreamResourceInfo Info = Application.GetResourceStream(new Uri("/ThemesPackage;component/Themes_Normal/Images/ImgIconShare.png", UriKind.RelativeOrAbsolute));
                BitmapImage bmp = new BitmapImage();
                bmp.SetSource(Info.Stream);
                return bmp;
            }
        }
        /// <summary>
        /// Reads ImgNoImage.png from the Images root. It returns an ordinary bitmap, and nothing
        /// here puts it in place of another image that fails to load.
        /// </summary>
        public BitmapImage ImgNoImage
        {
            get
            {
                StreamResourceInfo Info = Application.GetResourceStream(new Uri("/ThemesPackage;component/Themes_Normal/Images/ImgNoImage.png", UriKind.RelativeOrAbsolute));
                BitmapImage bmp = new BitmapImage();
                bmp.SetSource(Info.Stream);
                return bmp;
            }
        }
        /// <summary>
        /// Reads ImgNewMessage.png from the Images root; its pressed variant is the next property.
        /// </summary>
        public BitmapImage ImgNewMessage
        {
            get
            {
                StreamResourceInfo Info = Application.GetResourceStream(new Uri("/ThemesPackage;component/Themes_Normal/Images/ImgNewMessage.png", UriKind.RelativeOrAbsolute));
                BitmapImage bmp = new BitmapImage();
                bmp.SetSource(Info.Stream);
                return bmp;
            }
        }
        /// <summary>
        /// Reads ImgNewMessagePressed.png. Unlike the _Pressed files in ImgReceive, this name has
        /// no underscore, so the string must be kept exactly as it is.
        /// </summary>
        public BitmapImage ImgNewMessagePressed
        {
            get
            {
                StreamResourceInfo Info = Application.GetResourceStream(new Uri("/ThemesPackage;component/Themes_Normal/Images/ImgNewMessagePressed.png", UriKind.RelativeOrAbsolute));
                BitmapImage bmp = new BitmapImage();
                bmp.SetSource(Info.Stream);
                return bmp;
            }
        }

        /// <summary>
        /// First of four getters that read ImgMsgStatus files from the Images root. A caller picks
        /// a status image by choosing a property, since none of them takes a status value.
        /// </summary>
        public BitmapImage ImgMsgStatusDownload
        {
            get
            {
                StreamResourceInfo Info = Application.GetResourceStream(new Uri("/ThemesPackage;component/Themes_Normal/Images/ImgMsgStatusDownload.png", UriKind.RelativeOrAbsolute));
                BitmapImage bmp = new BitmapImage();
                bmp.SetSource(Info.Stream);
                return bmp;
            }
        }
        /// <summary>
        /// Reads ImgMsgStatusPause.png from the Images root.
        /// </summary>
        public BitmapImage ImgMsgStatusPause
        {
            get
            {
                StreamResourceInfo Info = Application.GetResourceStream(new Uri("/ThemesPackage;component/Themes_Normal/Images/ImgMsgStatusPause.png", UriKind.RelativeOrAbsolute));
                BitmapImage bmp = new BitmapImage();
                bmp.SetSource(Info.Stream);
                return bmp;
            }
        }
        /// <summary>
        /// Reads ImgMsgStatusSend.png from the Images root.
        /// </summary>
        public BitmapImage ImgMsgStatusSend
        {
            get
            {
                StreamResourceInfo Info = Application.GetResourceStream(new Uri("/ThemesPackage;component/Themes_Normal/Images/ImgMsgStatusSend.png", UriKind.RelativeOrAbsolute));
                BitmapImage bmp = new BitmapImage();
                bmp.SetSource(Info.Stream);
                return bmp;
            }
        }
        /// <summary>
        /// Reads ImgMsgStatusReaded.png, the last of the four status getters.
        /// </summary>
        public BitmapImage ImgMsgStatusReaded
        {
            get
            {
                StreamResourceInfo Info = Application.GetResourceStream(new Uri("/ThemesPackage;component/Themes_Normal/Images/ImgMsgStatusReaded.png", UriKind.RelativeOrAbsolute));
                BitmapImage bmp = new BitmapImage();
                bmp.SetSource(Info.Stream);
                return bmp;
            }
        }
        /// <summary>
        /// Reads ImgReceiveIcon.jpg, the second JPEG in the Images root besides ImgHeadIcon.jpg.
        /// </summary>
        public BitmapImage ImgReceiveIcon
        {
            get
            {
                StreamResourceInfo Info = Application.GetResourceStream(new Uri("/ThemesPackage;component/Themes_Normal/Images/ImgReceiveIcon.jpg", UriKind.RelativeOrAbsolute));
                BitmapImage bmp = new BitmapImage();
                bmp.SetSource(Info.Stream);
                return bmp;
            }
        }

        /// <summary>
        /// Reads ImgUnChecked.png. It pairs with ImgChecked below, so switching a display between
        /// them by re-reading the properties decodes a new bitmap each time.
        /// </summary>
        public BitmapImage ImgUnChecked
        {
            get
            {
                StreamResourceInfo Info = Application.GetResourceStream(new Uri("/ThemesPackage;component/Themes_Normal/Images/ImgUnChecked.png", UriKind.RelativeOrAbsolute));
                BitmapImage bmp = new BitmapImage();
                bmp.SetSource(Info.Stream);
                return bmp;
            }
        }
        /// <summary>
        /// Reads ImgChecked.png, the last getter in the class and the checked partner of
        /// ImgUnChecked.
        /// </summary>
        public BitmapImage ImgChecked
        {
            get
            {
                StreamResourceInfo Info = Application.GetResourceStream(new Uri("/ThemesPackage;component/Themes_Normal/Images/ImgChecked.png", UriKind.RelativeOrAbsolute));
                BitmapImage bmp = new BitmapImage();
                bmp.SetSource(Info.Stream);
                return bmp;
            }
        }
    }
}
