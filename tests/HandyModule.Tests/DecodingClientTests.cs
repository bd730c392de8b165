/*
 * Drives DecodingClient end to end on a page with a QR code on the left half and a Code 128 code
 * on the right. It decodes from a file, which also shows the image in a PictureBox, from a stream
 * and from a bitmap, whole or cut to a rectangle, and a blank page gives null. Two tests change
 * the options through the real settings dialog: a timer fires while the dialog is modal, sets the
 * grid's DecodingOptions and clicks OK, and the client then decodes with those options.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using HandyModule;
using Xunit;

namespace HandyModule.Tests
{
    public class DecodingClientTests
    {
        /// <summary>
        /// A page with a QR code on the left half and a Code 128 code on the right half.
        /// </summary>
        private static Bitmap TwoCodes()
        {
            var page = new Bitmap(640, 200);
            using (Graphics g = Graphics.FromImage(page))
            {
                g.Clear(Color.White);
                // The QR code starts at x 60 and the Code 128 code at x 320, so a cut at x 320
                // separates them.
                g.DrawImage(BarcodeHelper.Found_QR_CODE("QR-42", 150, 4), 60, 25);
                g.DrawImage(BarcodeHelper.Found_CODE_128("C128-42"), 320, 70);
            }
            return page;
        }

        [Fact]
        public void DecodesFileStreamAndBitmapWholeOrARegion()
        {
            var client = new DecodingClient(Path.GetTempPath(), "test");
            Bitmap page = TwoCodes();
            // GetTempFileName creates an empty file, and the ".png" path beside it is a new file
            // that page.Save writes.
            string file = Path.GetTempFileName() + ".png";
            page.Save(file, ImageFormat.Png);
            var stream = new MemoryStream();
            page.Save(stream, ImageFormat.Png);

            // Without options, the defaults read one code (Code 128 or QR) from the whole image.
            using (var picture = new PictureBox())
            {
                Assert.Single(client.DecodingData(file, picture));
                // The picture box gets an image of the full page size, not a cut copy.
                Assert.Equal(page.Size, picture.Image.Size);
            }
            Assert.Single(client.DecodingData(stream));
            // Each rectangle is one half of the 640 x 200 page, so each contains exactly one code.
            Assert.Equal(new[] { "C128-42" }, client.DecodingData(page, rectangle: new Rectangle(320, 0, 320, 200)));
            Assert.Equal(new[] { "QR-42" }, client.DecodingData(page, rectangle: new Rectangle(0, 0, 320, 200)));

            var blank = new Bitmap(100, 100);
            using (Graphics g = Graphics.FromImage(blank)) g.Clear(Color.White);
            Assert.Null(client.DecodingData(blank));
        }

        /// <summary>
        /// Opens the settings dialog, sets the options its grid shows, as the grid's editors do,
        /// and clicks OK.
        /// </summary>
        private static void SetInDialog(DecodingClient client, System.Action<DecodingOptions> set)
        {
            bool shown = false;
            // This is a Windows Forms Timer, which ticks through the message loop that the modal
            // dialog runs, so the tick reaches the dialog while Settings() is still blocked.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                var dialog = Application.OpenForms.OfType<DecodingSettings>().FirstOrDefault();
                // Ticks that come before the dialog is open and visible return and wait another
                // 100 ms.
                if (dialog == null || !dialog.Visible) return;
                // Stopping the timer before acting keeps a later tick from setting the options or
                // clicking OK a second time.
                timer.Stop();
                set((DecodingOptions)TestHelpers.Field<PropertyGrid>(dialog, "optionsGrid").SelectedObject);
                shown = true;
                // Clicking OK ends the modal loop, so Settings() returns and the assertion below
                // can run.
                TestHelpers.Field<Button>(dialog, "OKButton").PerformClick();
            };
            timer.Start();
            client.Settings();
            // If the dialog never appeared, shown stays false and the test fails instead of
            // passing silently.
            Assert.True(shown);
        }

        [Fact]
        public void SettingsDialogOkAppliesTheGridsOptions()
        {
            var client = new DecodingClient(Path.GetTempPath(), "test");
            SetInDialog(client, shown =>
            {
                shown.DecodingType = DecodingType.QRCode;
                shown.DecodingNumber = 2;
            });

            // With QRCode as the only type, the Code 128 code on the same page is ignored,
            // although DecodingNumber allows two texts.
            string[] texts = client.DecodingData(TwoCodes());
            Assert.Equal(new[] { "QR-42" }, texts);
        }

        [Fact]
        public void GivesAtMostDecodingNumberCodes()
        {
            var client = new DecodingClient(Path.GetTempPath(), "test");
            SetInDialog(client, shown =>
            {
                shown.DecodingType = DecodingType.QRCode | DecodingType.Code128 | DecodingType.EAN13;
                shown.DecodingNumber = 2;
            });
            // Three codes on the page.
            var page = new Bitmap(640, 400);
            using (Graphics g = Graphics.FromImage(page))
            {
                g.Clear(Color.White);
                g.DrawImage(TwoCodes(), 0, 0);
                g.DrawImage(BarcodeHelper.Found_EAN_13("590123412345"), 360, 270);
            }

            // Three types match the three codes on the page, but DecodingNumber 2 caps the result
            // at two texts.
            Assert.Equal(2, client.DecodingData(page).Length);
        }
    }
}
