using System;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Threading;
using System.Windows.Media.Imaging;
using System.Windows;
using System.Windows.Threading;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Tasks;
using Microsoft.Phone.UserData;
using Microsoft.Xna.Framework.Media;
using StbImageWriteSharp;

namespace Tests
{
    public class PhoneServicesTests
    {
        // A w×h RGBA picture: left half red, right half blue.
        private static byte[] TwoColours(int w, int h)
        {
            byte[] rgba = new byte[w * h * 4];
            for (int i = 0; i < w * h; i++)
            {
                bool left = i % w < w / 2;
                rgba[i * 4] = (byte)(left ? 255 : 0);
                rgba[i * 4 + 2] = (byte)(left ? 0 : 255);
                rgba[i * 4 + 3] = 255;
            }
            return rgba;
        }

        private static byte[] Png(int w, int h)
        {
            MemoryStream stream = new MemoryStream();
            new ImageWriter().WritePng(TwoColours(w, h), w, h, ColorComponents.RedGreenBlueAlpha, stream);
            return stream.ToArray();
        }

        private static byte[] Jpeg(int w, int h)
        {
            MemoryStream stream = new MemoryStream();
            new ImageWriter().WriteJpg(TwoColours(w, h), w, h, ColorComponents.RedGreenBlueAlpha, stream, 95);
            return stream.ToArray();
        }

        private static void Near(int expected, int actual) => Assert.InRange(actual, expected - 24, expected + 24);

        [Fact]
        public void PngDecodesToArgbPixels()
        {
            WriteableBitmap bitmap = new WriteableBitmap(1, 1);
            bitmap.SetSource(new MemoryStream(Png(4, 2)));
            Assert.Equal(4, bitmap.PixelWidth);
            Assert.Equal(2, bitmap.PixelHeight);
            Assert.Equal(unchecked((int)0xFFFF0000), bitmap.Pixels[0]);
            Assert.Equal(unchecked((int)0xFF0000FF), bitmap.Pixels[7]);
        }

        [Fact]
        public void JpegDecodesFromStartOfStream()
        {
            MemoryStream stream = new MemoryStream(Jpeg(16, 8));
            stream.Seek(0, SeekOrigin.End);
            WriteableBitmap bitmap = new WriteableBitmap(1, 1);
            bitmap.SetSource(stream);
            Assert.Equal(16, bitmap.PixelWidth);
            Assert.Equal(8, bitmap.PixelHeight);
            int p = bitmap.Pixels[8 * 16 - 1];
            Near(0, (p >> 16) & 0xFF);
            Near(255, p & 0xFF);
        }

        [Fact]
        public void BadDataThrows()
        {
            Assert.ThrowsAny<Exception>(() => new WriteableBitmap(1, 1).SetSource(new MemoryStream(new byte[] { 1, 2, 3, 4 })));
        }

        [Fact]
        public void WriteableBitmapCopiesPixelsAndSavesScaledJpeg()
        {
            WriteableBitmap source = new WriteableBitmap(1, 1);
            source.SetSource(new MemoryStream(Png(32, 16)));
            WriteableBitmap copy = new WriteableBitmap(source);
            copy.Pixels[0] = unchecked((int)0xFF00FF00);
            Assert.Equal(unchecked((int)0xFFFF0000), source.Pixels[0]);

            WriteableBitmap blank = new WriteableBitmap(3, 5);
            Assert.Equal(15, blank.Pixels.Length);

            MemoryStream jpeg = new MemoryStream();
            source.SaveJpeg(jpeg, 16, 8, 0, 85);
            Assert.Equal(0xFF, jpeg.ToArray()[0]);
            jpeg.Position = 0;
            WriteableBitmap back = new WriteableBitmap(1, 1);
            back.SetSource(jpeg);
            Assert.Equal(16, back.PixelWidth);
            Assert.Equal(8, back.PixelHeight);
            int left = back.Pixels[4 * 16 + 2], right = back.Pixels[4 * 16 + 13];
            Near(255, (left >> 16) & 0xFF);
            Near(0, left & 0xFF);
            Near(0, (right >> 16) & 0xFF);
            Near(255, right & 0xFF);

            MemoryStream bigger = new MemoryStream();
            Extensions.SaveJpeg(source, bigger, 64, 20, 0, 80);
            bigger.Position = 0;
            back.SetSource(bigger);
            Assert.Equal(64, back.PixelWidth);
            Assert.Equal(20, back.PixelHeight);
        }

        [Fact]
        public void MediaLibraryReadsAndSavesPictureFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "qt_pictures_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string old = Environment.GetEnvironmentVariable("QT_PICTURES");
            Environment.SetEnvironmentVariable("QT_PICTURES", folder);
            try
            {
                File.WriteAllBytes(Path.Combine(folder, "b.png"), Png(4, 4));
                File.WriteAllBytes(Path.Combine(folder, "a.jpg"), Jpeg(400, 300));
                File.WriteAllText(Path.Combine(folder, "notes.txt"), "x");
                using (MediaLibrary library = new MediaLibrary())
                {
                    PictureCollection pictures = library.Pictures;
                    Assert.Equal(2, pictures.Count);
                    Assert.Equal(new[] { "a.jpg", "b.png" }, pictures.Select(p => p.Name).ToArray());
                    WriteableBitmap image = new WriteableBitmap(1, 1);
                    image.SetSource(pictures[0].GetImage());
                    Assert.Equal(400, image.PixelWidth);
                    image.SetSource(pictures[0].GetThumbnail());
                    Assert.Equal(200, image.PixelWidth);
                    Assert.Equal(150, image.PixelHeight);

                    Picture saved = library.SavePicture("/SendImage/ABC.jpg", new MemoryStream(Jpeg(8, 8)));
                    Assert.Equal("ABC.jpg", saved.Name);
                    Assert.Equal("ABC (1).jpg", library.SavePicture("ABC.jpg", Jpeg(8, 8)).Name);
                    Assert.Equal(4, library.Pictures.Count);
                    Assert.Equal(Jpeg(8, 8), File.ReadAllBytes(Path.Combine(folder, "ABC.jpg")));
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("QT_PICTURES", old);
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void SettingsPersistAcrossInstances()
        {
            IsolatedStorageSettings settings = IsolatedStorageSettings.ApplicationSettings;
            string key = "test_" + Guid.NewGuid().ToString("N");
            settings[key + "s"] = "13800000000";
            settings.Add(key + "i", 42);
            settings[key + "l"] = new List<string> { "a", "b" };
            settings[key + "n"] = null;
            settings.Save();
            try
            {
                IsolatedStorageSettings again = (IsolatedStorageSettings)Activator.CreateInstance(typeof(IsolatedStorageSettings), true);
                string s;
                int i;
                List<string> l;
                Assert.True(again.TryGetValue(key + "s", out s));
                Assert.Equal("13800000000", s);
                Assert.True(again.TryGetValue(key + "i", out i));
                Assert.Equal(42, i);
                Assert.True(again.TryGetValue(key + "l", out l));
                Assert.Equal(new[] { "a", "b" }, l);
                Assert.True(again.Contains(key + "n"));
                Assert.Null(again[key + "n"]);
                Assert.False(again.TryGetValue(key + "i", out s));
            }
            finally
            {
                foreach (string suffix in new[] { "s", "i", "l", "n" })
                {
                    settings.Remove(key + suffix);
                }
                settings.Save();
            }
        }

        [Fact]
        public void ContactsComeFromFile()
        {
            string file = Path.GetTempFileName();
            File.WriteAllLines(file, new[] { "Zhang San;13800000001", "Li Si;+86 139 0000 0002", "Zhang San;010-12345678", "bad line" });
            string old = Environment.GetEnvironmentVariable("QT_CONTACTS");
            Environment.SetEnvironmentVariable("QT_CONTACTS", file);
            try
            {
                Contact[] found = null;
                ManualResetEventSlim done = new ManualResetEventSlim();
                Contacts contacts = new Contacts();
                contacts.SearchCompleted += (sender, e) => { found = e.Results.ToArray(); done.Set(); };
                contacts.SearchAsync(string.Empty, FilterKind.None, null);
                Assert.True(done.Wait(5000));
                Assert.Equal(2, found.Length);
                Assert.Equal("Zhang San", found[0].DisplayName);
                Assert.Equal(new[] { "13800000001", "010-12345678" }, found[0].PhoneNumbers.Select(n => n.PhoneNumber).ToArray());
                Assert.Null(found[0].GetPicture());
                done.Reset();
                contacts.SearchAsync("13900000002", FilterKind.PhoneNumber, null);
                Assert.True(done.Wait(5000));
                Assert.Equal("Li Si", found.Single().DisplayName);
            }
            finally
            {
                Environment.SetEnvironmentVariable("QT_CONTACTS", old);
                File.Delete(file);
            }
        }

        [Fact]
        public void BitmapImageOpensAndChooserCompletesOnUiQueue()
        {
            BitmapImage image = new BitmapImage();
            int opened = 0;
            image.ImageOpened += (s, e) => opened++;
            image.SetSource(new MemoryStream(Png(6, 3)));
            Assert.Equal(6, image.PixelWidth);
            Assert.Equal(3, image.PixelHeight);
            string file = Path.Combine(Path.GetTempPath(), "qt_photo_" + Guid.NewGuid().ToString("N") + ".jpg");
            File.WriteAllBytes(file, Jpeg(8, 8));
            try
            {
                Assert.Equal(8, new BitmapImage(new Uri(file)).PixelWidth);
                List<PhotoResult> results = new List<PhotoResult>();
                PhotoChooserTask chooser = new PhotoChooserTask();
                chooser.Completed += (s, e) => results.Add(e);
                chooser.Show();
                PhoneHost.PendingPhoto(file);
                CameraCaptureTask camera = new CameraCaptureTask();
                camera.Completed += (s, e) => results.Add(e);
                camera.Show();
                PhoneHost.PendingPhoto(null);
                Assert.Empty(results);
                Dispatcher.Current.RunPending();
                Assert.Equal(1, opened);
                Assert.Equal(2, results.Count);
                Assert.Equal(TaskResult.OK, results[0].TaskResult);
                Assert.Equal(Path.GetFullPath(file), results[0].OriginalFileName);
                Assert.Equal(Jpeg(8, 8).Length, results[0].ChosenPhoto.Length);
                Assert.Equal(TaskResult.Cancel, results[1].TaskResult);
                Assert.Null(results[1].ChosenPhoto);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void GestureListenerRaisesOnAttachedElement()
        {
            System.Windows.Controls.Border border = new System.Windows.Controls.Border();
            Assert.Null(GestureService.GetGestureListener(border));
            GestureListener listener = new GestureListener();
            GestureService.SetGestureListener(border, listener);
            Assert.Same(listener, GestureService.GetGestureListener(border));
            List<string> seen = new List<string>();
            listener.Tap += (s, e) => seen.Add("tap " + (s == border));
            listener.Flick += (s, e) => seen.Add("flick " + e.VerticalVelocity);
            listener.DragCompleted += (s, e) => seen.Add("drag " + (e.Direction == System.Windows.Controls.Orientation.Horizontal) + " " + e.HorizontalChange);
            listener.RaiseTap(border);
            listener.RaiseFlick(border, 0, -1500);
            listener.RaiseDragCompleted(border, -200, 10, -900, 0);
            Assert.Equal(new[] { "tap True", "flick -1500", "drag True -200" }, seen);
        }
    }
}
