/*
 * Checks BarcodeHelper's drawers by decoding what they draw. Each symbol is placed on a white
 * page, because the 2D drawers leave the margin transparent, then Decoding runs with a single
 * DecodingType and the texts are compared. The tests also pin down that EAN check digits are
 * added, that a Data Matrix module comes out at the requested pixel size, and that multiple mode
 * finds every code while the default stops at one. The last test lists the inputs that give null.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using HandyModule;
using Xunit;

namespace HandyModule.Tests
{
    public class BarcodeHelperTests
    {
        /// <summary>
        /// Puts a drawn code on a white page with a quiet zone, as a caller shows or prints it
        /// (the 2D drawers leave their margin transparent).
        /// </summary>
        internal static Bitmap OnWhite(Bitmap code, int border = 20)
        {
            // The page is 2 * border wider and taller than the code. With the default 20, a
            // 200-pixel code gives a 240-pixel page.
            var page = new Bitmap(code.Width + 2 * border, code.Height + 2 * border);
            using (Graphics g = Graphics.FromImage(page))
            {
                // A new Bitmap is transparent, so clearing it to white first is what gives the
                // code a light quiet zone.
                g.Clear(Color.White);
                g.DrawImage(code, border, border, code.Width, code.Height);
            }
            return page;
        }

        [Fact]
        public void EachKindReadsBackItsText()
        {
            // Each tuple holds the drawn image, the type to decode it as, and the text expected
            // back. EAN-8 gets 7 digits and reads back 8 with check digit 0 added. EAN-13 gets 12
            // digits and reads back 13 with check digit 7.
            var kinds = new List<Tuple<Bitmap, DecodingType, string>>
            {
                Tuple.Create(BarcodeHelper.Found_QR_CODE("二维码 QR"), DecodingType.QRCode, "二维码 QR"),
                Tuple.Create(BarcodeHelper.Found_QR_CODE("QR logo", new Bitmap(10, 10)), DecodingType.QRCode, "QR logo"),
                Tuple.Create(BarcodeHelper.Found_DATA_MATRIX("DM-1"), DecodingType.DataMatrix, "DM-1"),
                Tuple.Create(BarcodeHelper.Found_Barcode_DM("DM-2"), DecodingType.DataMatrix, "DM-2"),
                Tuple.Create(BarcodeHelper.Found_PDF_417("Lot 77 / Kho B"), DecodingType.PDF417, "Lot 77 / Kho B"),
                Tuple.Create(BarcodeHelper.Found_AZTEC("Aztec"), DecodingType.AZTEC, "Aztec"),
                Tuple.Create(BarcodeHelper.Found_CODE_128("C128-x"), DecodingType.Code128, "C128-x"),
                Tuple.Create(BarcodeHelper.Found_CODE_39("C39"), DecodingType.Code39, "C39"),
                Tuple.Create(BarcodeHelper.Found_CODE_93("C93"), DecodingType.Code93, "C93"),
                Tuple.Create(BarcodeHelper.Found_EAN_8("1234567"), DecodingType.EAN8, "12345670"),
                Tuple.Create(BarcodeHelper.Found_EAN_13("590123412345"), DecodingType.EAN13, "5901234123457"),
            };
            foreach (var kind in kinds)
            {
                Assert.NotNull(kind.Item1);
                List<string> texts = BarcodeHelper.Decoding(OnWhite(kind.Item1), kind.Item2);
                // Comparing against a one-element array also fails if the same code is read twice.
                Assert.Equal(new[] { kind.Item3 }, texts);
            }
        }

        [Fact]
        public void DataMatrixModulesAreDrawnAtModuleSize()
        {
            // "ABC" is a 10 x 10 symbol: 10 modules of 5 pixels and a 1-pixel margin each side.
            Bitmap image = BarcodeHelper.Found_Barcode_DM("ABC", moduleSize: 5, margin: 1);
            // The checked pixel (3, 48) lies in module column 0, which spans pixels 1-5, and in
            // module row 9, which spans pixels 46-50.
            Assert.Equal(new Size(52, 52), image.Size);
            // The bottom-left module of the finder pattern is black.
            Assert.Equal(Color.Black.ToArgb(), image.GetPixel(3, 48).ToArgb());
        }

        [Fact]
        public void MultipleReadsEveryCodeOfTheImage()
        {
            Bitmap first = BarcodeHelper.Found_QR_CODE("first", 150, 4);
            Bitmap second = BarcodeHelper.Found_QR_CODE("second", 150, 4);
            var page = new Bitmap(400, 200);
            using (Graphics g = Graphics.FromImage(page))
            {
                // The page is cleared before either code is drawn, so the codes' transparent
                // margins land on white.
                g.Clear(Color.White);
                g.DrawImage(first, 20, 25);
                g.DrawImage(second, 230, 25);
            }

            List<string> texts = BarcodeHelper.Decoding(page, DecodingType.QRCode, multiple: true);
            // Sorting makes the check independent of the order in which the codes are found.
            texts.Sort();
            Assert.Equal(new[] { "first", "second" }, texts);
            // Without multiple, Decoding returns a single text even though two codes are on the
            // page.
            Assert.Single(BarcodeHelper.Decoding(page, DecodingType.QRCode));
        }

        [Fact]
        public void PathsThatGiveNull()
        {
            // Letters can't be encoded as EAN-13, so the drawer returns null instead of throwing.
            Assert.Null(BarcodeHelper.Found_EAN_13("ABCDEFGHIJKL"));
            Bitmap qr = OnWhite(BarcodeHelper.Found_QR_CODE("text"));
            // Type 0 selects no symbology, which gives null, not an empty list.
            Assert.Null(BarcodeHelper.Decoding(qr, 0));
            var blank = new Bitmap(100, 100);
            using (Graphics g = Graphics.FromImage(blank)) g.Clear(Color.White);
            // A blank page gives null in multiple mode as well, so callers must check for null
            // before counting texts.
            Assert.Null(BarcodeHelper.Decoding(blank, DecodingType.QRCode, multiple: true));
        }
    }
}
