/*
 * Checks library helpers on their own, without the server or the phone screen: phone-number
 * formatting and validation, the receiver list's cap and duplicate check, a user record read back
 * through new view-model instances, and bitmap rotation and scaling checked pixel by pixel.
 */
using System;
using System.IO;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using QuickTransferLibV2.Configs;
using QuickTransferLibV2.Cryptology;
using QuickTransferLibV2.Misc;
using QuickTransferV2;

namespace Tests
{
    public class LibLocalTests
    {
        [Fact]
        public void PhoneNumbersAreFormattedToOneForm()
        {
            // A "+86" or "0086" prefix is dropped along with spaces and hyphens, while another
            // country code keeps a "00" form, as the "+44" case shows.
            Assert.Equal("13800138000", HelperPhoneNumber.FormatPhoneNumber("+86 138-0013-8000"));
            Assert.Equal("13800138000", HelperPhoneNumber.FormatPhoneNumber("0086 13800138000"));
            Assert.Equal("00447700900123", HelperPhoneNumber.FormatPhoneNumber("+44 (7700) 900123"));
            // RemoveLocationNumber strips a leading country code whether or not it starts with
            // "00".
            Assert.Equal("91234567", HelperPhoneNumber.RemoveLocationNumber("0085291234567"));
            Assert.Equal("13800138000", HelperPhoneNumber.RemoveLocationNumber("8613800138000"));
        }

        [Fact]
        public void PhoneNumbersAreValidated()
        {
            Assert.True(RegexFormat.IsPhoneNumber("138 0013 8000"));
            Assert.True(RegexFormat.IsPhoneNumber("+447700900123", false));
            // Ten digits are too few for a mobile number, and an international number that is too
            // short also fails.
            Assert.False(RegexFormat.IsPhoneNumber("1380013800"));
            Assert.False(RegexFormat.IsPhoneNumber("+44770090"));
            Assert.True(RegexFormat.IsPhoneNumber("+852" + "91234567", true));
            Assert.True(RegexFormat.IsChineseTelephone("010-12345678"));
            Assert.False(RegexFormat.IsChineseTelephone("12345"));
            Assert.True(RegexFormat.IsVauledPassword("abc123"));
            // A space makes a password invalid, and a verify code must be all digits.
            Assert.False(RegexFormat.IsVauledPassword("abc 123"));
            Assert.True(RegexFormat.IsVerifyCode("123456"));
            Assert.False(RegexFormat.IsVerifyCode("12345a"));
            // Only digits are kept; "+", spaces and hyphens are dropped.
            Assert.Equal("8613800", RegexFormat.RemoveUnNumberChars("+86 138-00"));
        }

        [Fact]
        public void ReceiversAreAddedUpToTwentyWithoutDuplicates()
        {
            ReceiverContactCollection receivers = new ReceiverContactCollection();
            ListBox list = new ListBox();
            Assert.Equal(AddReceiverResult.RESULT_OK, receivers.AddReceiver(list, "+86 138-0013-8000", "Ann"));
            // The first number is stored in its formatted form, so the bare form of the same
            // number is reported as already present.
            Assert.Equal(AddReceiverResult.RESULT_Exists, receivers.AddReceiver(list, "13800138000"));
            for (int i = 1; i < 20; i++)
            {
                // For example i = 1 adds 13800138001; these 19 fill the list to 20, so the next
                // add is refused as full.
                Assert.Equal(AddReceiverResult.RESULT_OK, receivers.AddReceiver(list, "1380013" + (8000 + i)));
            }
            Assert.Equal(AddReceiverResult.RESULT_Full, receivers.AddReceiver(list, "13900000000"));
            // Receivers come back comma-joined in the order they were added, in formatted form.
            Assert.StartsWith("13800138000,13800138001,", receivers.GetAllReceivers());
        }

        [Fact]
        public void UserIsReadBackAfterRestart()
        {
            // Eight characters of the current tick count give a new user name on each run, so
            // earlier stored records do not collide with this one.
            string userName = "139" + DateTime.Now.Ticks.ToString().Substring(10, 8);
            string password = AESCryptology.Encrypt("secret1", HelperDevice.GetDeviceGUID());
            new LogonUserInfoViewModel().AddNewUserInfo(new UserInfo { UserName = userName, Password = password, AutoLogon = true });
            // Each step uses a new LogonUserInfoViewModel, and the read-back goes through yet
            // another, so the checks go through new instances rather than one object's fields.
            LogonUserInfoViewModel before = new LogonUserInfoViewModel();
            before.SetUserWeiboBinding(userName, WeiBoBindStatus.Sina, true, "access,refresh");
            before.SetUserAddInfo(HelperPhoneNumber.FormatPhoneNumber(userName), "Nick", null);

            // The lookup uses the "+86 " form, so it must match the record stored under the bare
            // number.
            UserInfo after = new LogonUserInfoViewModel().GetUserInfo("+86 " + userName);
            Assert.Equal(userName, after.UserName);
            Assert.Equal("access", after.SinaKey.Split(',')[0]);
            Assert.True((after.UserWeiboBindStatus & WeiBoBindStatus.Sina) > 0);
            Assert.Equal("Nick", after.NikeName);
            // Encrypting again with the same device key gives the same text, and decrypting the
            // stored password with it returns the plain one.
            Assert.Equal(password, AESCryptology.Encrypt("secret1", HelperDevice.GetDeviceGUID()));
            Assert.Equal("secret1", AESCryptology.Decrypt(after.Password, HelperDevice.GetDeviceGUID()));
        }

        [Fact]
        public void RotationMovesPixelsClockwise()
        {
            WriteableBitmap src = new WriteableBitmap(3, 2);
            for (int i = 0; i < 6; i++)
            {
                // Pixels are stored row by row: the first row holds 1 2 3 and the second 4 5 6.
                src.Pixels[i] = i + 1;
            }
            // Rows "1 2 3" and "4 5 6" turned clockwise give rows "4 1", "5 2" and "6 3".
            WriteableBitmap r90 = src.GetRotatedWriteableBitmap(HelperImage.ROTATE_ANGLE.ROTATE_90_DEGREE);
            Assert.Equal(2, r90.PixelWidth);
            Assert.Equal(3, r90.PixelHeight);
            Assert.Equal(new[] { 4, 1, 5, 2, 6, 3 }, r90.Pixels);
            // A half turn reverses the pixel order, and turning the 90-degree result by 270
            // degrees restores the source.
            Assert.Equal(new[] { 6, 5, 4, 3, 2, 1 }, HelperImage.GetRotatedWriteableBitmap(src, HelperImage.ROTATE_ANGLE.ROTATE_180_DEGREE).Pixels);
            Assert.Equal(src.Pixels, r90.GetRotatedWriteableBitmap(HelperImage.ROTATE_ANGLE.ROTATE_270_DEGREE).Pixels);
        }

        [Fact]
        public void ZoomShrinksRealPixels()
        {
            WriteableBitmap src = new WriteableBitmap(2048, 1536);
            for (int i = 0; i < src.Pixels.Length; i++)
            {
                // In ARGB the left half is solid red and the right half solid blue.
                src.Pixels[i] = (i % 2048) < 1024 ? unchecked((int)0xFFFF0000) : unchecked((int)0xFF0000FF);
            }
            BitmapImage image = new BitmapImage();
            using (MemoryStream stream = new MemoryStream())
            {
                // Encoding to JPEG and loading the stream gives a BitmapImage with real decoded
                // pixels for the zoom helpers.
                src.SaveJpeg(stream, 2048, 1536, 0, 95);
                stream.Seek(0, SeekOrigin.Begin);
                image.SetSource(stream);
            }

            // The 4:3 source at 768 high gives 1024 × 768, half of 2048 × 1536 on each side.
            WriteableBitmap zoomed = image.GetZoomWritableImage(768, false);
            Assert.Equal(1024, zoomed.PixelWidth);
            Assert.Equal(768, zoomed.PixelHeight);
            // Samples row 400 at x = 100 and x = 900, far from the colour edge at x = 512 where
            // JPEG blurs; bits 16 to 23 hold red and bits 0 to 7 blue.
            int left = zoomed.Pixels[400 * 1024 + 100], right = zoomed.Pixels[400 * 1024 + 900];
            Assert.True(((left >> 16) & 0xFF) > 200 && (left & 0xFF) < 60);
            Assert.True((right & 0xFF) > 200 && ((right >> 16) & 0xFF) < 60);

            // Scaling 2048 × 1536 to width 480 gives height 1536 × 480 / 2048 = 360.
            BitmapImage fixWidth = HelperImage.GetFixWidthZoomImage(image, 480, false);
            Assert.Equal(480, fixWidth.PixelWidth);
            Assert.Equal(360, fixWidth.PixelHeight);
        }
    }
}
