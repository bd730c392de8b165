/*
 * Builds and reads barcode images with ZXing and System.Drawing. Decoding turns a bitmap into the
 * texts of the symbols it finds, searching only the formats picked by a DecodingType flag set.
 * Each Found_ method encodes one string as one symbol. QR and the linear formats go through a
 * BarcodeWriter that renders the bitmap directly. Data Matrix, PDF417 and Aztec take a raw
 * BitMatrix from that format's writer, which the code crops to its dark content and paints pixel
 * by pixel into a bitmap with a margin. Every public method catches all exceptions and returns
 * null, so callers test for null rather than catch.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;

using System.Drawing;
using System.Drawing.Imaging;
using ZXing;
using ZXing.Common;
using ZXing.QrCode;

namespace HandyModule
{
    /// <summary>
    /// Holds no state: each call builds its own reader or writer, so calls do not depend on one
    /// another or on their order.
    /// </summary>
    public class BarcodeHelper
    {
        /// <summary>
        /// Đọc Barcode
        /// </summary>
        /// <param name="bmp">Bitmap</param>
        /// <param name="decodingType">Dạng mã barcode</param>
        /// <param name="multiple">Quét nhiều khung</param>
        public static List<string> Decoding(Bitmap bmp, DecodingType decodingType = DecodingType.Code128 | DecodingType.QRCode, bool multiple = false)
        {
            // The result is either null or a list with at least one text. No matching format, no
            // symbol found and any exception all give null, never an empty list.
            try
            {
                BarcodeReader barcodeReader = new BarcodeReader();
                // AutoRotate lets the reader also try the image turned, so symbols that are not
                // upright can still be read.
                barcodeReader.AutoRotate = true;
                // TryHarder trades speed for accuracy, and TryInverted also tries light-on-dark
                // symbols. The format list set here is replaced just below.
                barcodeReader.Options = new ZXing.Common.DecodingOptions
                {
                    CharacterSet = "UTF-8",
                    PossibleFormats = new List<BarcodeFormat>
                             { BarcodeFormat.All_1D, BarcodeFormat.AZTEC, BarcodeFormat.CODABAR,
                               BarcodeFormat.CODE_128, BarcodeFormat.CODE_39, BarcodeFormat.CODE_93,
                               BarcodeFormat.DATA_MATRIX, BarcodeFormat.EAN_13, BarcodeFormat.EAN_8,
                               BarcodeFormat.ITF, BarcodeFormat.MAXICODE, BarcodeFormat.PDF_417,
                               BarcodeFormat.QR_CODE, BarcodeFormat.RSS_14, BarcodeFormat.RSS_EXPANDED,
                               BarcodeFormat.UPC_A, BarcodeFormat.UPC_E, BarcodeFormat.UPC_EAN_EXTENSION },
                    UseCode39ExtendedMode = true,
                    TryInverted = true,
                    TryHarder = true,
                    ReturnCodabarStartEnd = false
                };

                // The list is emptied so that only the flags in decodingType decide which formats
                // are searched. With the default Code128 | QRCode, the reader looks for CODE_128
                // and QR_CODE only.
                barcodeReader.Options.PossibleFormats.Clear();
                // Each test passes only when every bit of that flag is set in decodingType.
                if ((decodingType & DecodingType.AZTEC) == DecodingType.AZTEC) barcodeReader.Options.PossibleFormats.Add(BarcodeFormat.AZTEC);
                if ((decodingType & DecodingType.CODABAR) == DecodingType.CODABAR) barcodeReader.Options.PossibleFormats.Add(BarcodeFormat.CODABAR);
                if ((decodingType & DecodingType.Code128) == DecodingType.Code128) barcodeReader.Options.PossibleFormats.Add(BarcodeFormat.CODE_128);
                if ((decodingType & DecodingType.Code39) == DecodingType.Code39) barcodeReader.Options.PossibleFormats.Add(BarcodeFormat.CODE_39);
                if ((decodingType & DecodingType.Code93) == DecodingType.Code93) barcodeReader.Options.PossibleFormats.Add(BarcodeFormat.CODE_93);
                if ((decodingType & DecodingType.DataMatrix) == DecodingType.DataMatrix) barcodeReader.Options.PossibleFormats.Add(BarcodeFormat.DATA_MATRIX);
                if ((decodingType & DecodingType.EAN13) == DecodingType.EAN13) barcodeReader.Options.PossibleFormats.Add(BarcodeFormat.EAN_13);
                if ((decodingType & DecodingType.EAN8) == DecodingType.EAN8) barcodeReader.Options.PossibleFormats.Add(BarcodeFormat.EAN_8);
                if ((decodingType & DecodingType.ITF) == DecodingType.ITF) barcodeReader.Options.PossibleFormats.Add(BarcodeFormat.ITF);
                if ((decodingType & DecodingType.MaxiCode) == DecodingType.MaxiCode) barcodeReader.Options.PossibleFormats.Add(BarcodeFormat.MAXICODE);
                if ((decodingType & DecodingType.PDF417) == DecodingType.PDF417) barcodeReader.Options.PossibleFormats.Add(BarcodeFormat.PDF_417);
                if ((decodingType & DecodingType.QRCode) == DecodingType.QRCode) barcodeReader.Options.PossibleFormats.Add(BarcodeFormat.QR_CODE);
                if ((decodingType & DecodingType.RSS14) == DecodingType.RSS14) barcodeReader.Options.PossibleFormats.Add(BarcodeFormat.RSS_14);
                if ((decodingType & DecodingType.RSSExpanded) == DecodingType.RSSExpanded) barcodeReader.Options.PossibleFormats.Add(BarcodeFormat.RSS_EXPANDED);
                if ((decodingType & DecodingType.UPCA) == DecodingType.UPCA) barcodeReader.Options.PossibleFormats.Add(BarcodeFormat.UPC_A);
                if ((decodingType & DecodingType.UPCE) == DecodingType.UPCE) barcodeReader.Options.PossibleFormats.Add(BarcodeFormat.UPC_E);
                if ((decodingType & DecodingType.UPCEANExtension) == DecodingType.UPCEANExtension) barcodeReader.Options.PossibleFormats.Add(BarcodeFormat.UPC_EAN_EXTENSION);
                // A flag set that matches none of the tests, such as zero, leaves no format and
                // returns null without scanning.
                if (barcodeReader.Options.PossibleFormats.Count == 0) return null;

                List<string> result = new List<string>();
                // DecodeMultiple can report several symbols in one image; their texts are kept in
                // the order the reader returns them.
                if (multiple)
                {
                    Result[] results = barcodeReader.DecodeMultiple(bmp);
                    if (results != null)
                    {
                        for (int k = 0; k < results.Length; k++)
                            result.Add(results[k].Text);
                        // An empty array becomes null, so callers see the same value as when
                        // nothing was found.
                        return result.Count == 0 ? null : result;
                    }

                    return null;
                }

                // A single Decode returns at most one symbol, or null when none is found.
                Result _result = barcodeReader.Decode(bmp);
                if (_result != null) return new List<string> { _result.Text };

                return null;
            }
            catch { return null; }
        }

        /// <summary>
        /// Tạo QRCODE WIDTH WIDTH
        /// </summary>
        /// <param name="content">Nội dung</param>
        public static Bitmap Found_QR_CODE(string content, int width = 100, int margin = 1)
        {
            // Returns a square bitmap of width by width with a quiet zone of margin modules.
            // Content or options the writer rejects throw and end as null.
            try
            {
                // DisableECI leaves the ECI marker out of the symbol while the text is still
                // encoded as UTF-8.
                var encodeOptions = new QrCodeEncodingOptions
                {
                    DisableECI = true,
                    CharacterSet = "UTF-8",
                    Width = width,
                    Height = width,
                    Margin = margin,
                    // The highest error correction lets the code still read with a logo over its
                    // middle.
                    ErrorCorrection = ZXing.QrCode.Internal.ErrorCorrectionLevel.H
                };

                var barcodeWriter = new BarcodeWriter { Format = BarcodeFormat.QR_CODE, Options = encodeOptions };
                return barcodeWriter.Write(content);
            }
            catch { return null; }
        }

        /// <summary>
        /// Tạo QRCODE WIDTH WIDTH và LOGO bên trong
        /// </summary>
        /// <param name="content">Nội dung</param>
        /// <param name="logo">Ảnh logo</param>
        public static Bitmap Found_QR_CODE(string content, Bitmap logo, int width = 100)
        {
            try
            {
                // Uses the default margin of 1. A null here means the QR step failed, so no logo
                // is drawn.
                var bitmap = Found_QR_CODE(content, width);
                if (bitmap == null) return null;

                // The logo is scaled to a square a quarter of width, such as 25 by 25 for width
                // 100, whatever its own aspect ratio. A null logo throws here and ends as null.
                int size = width / 4;
                var newBmp = new Bitmap(logo, new Size(size, size));
                // This is the top-left corner that centers the logo. For a 100 by 100 code and a
                // 25 by 25 logo it is 50 - 12 = 38 on both axes.
                var p = new Point(bitmap.Width / 2 - (newBmp.Width / 2), bitmap.Height / 2 - (newBmp.Height / 2));
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    Brush backgroundBrush = Brushes.White;
                    // White is painted under the logo first, so transparent logo pixels show white
                    // rather than the modules beneath them.
                    g.FillRectangle(backgroundBrush, p.X, p.Y, newBmp.Width, newBmp.Height);
                    g.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceOver;
                    g.DrawImage(newBmp, p);
                }
                // Only the scaled copy is disposed. The caller keeps ownership of logo and
                // receives the returned bitmap.
                newBmp.Dispose();

                return bitmap;
            }
            catch { return null; }
        }

        /// <summary>
        /// Returns a new matrix of the same size with the set bits moved so their bounding box sits
        /// in the middle, or null when no bit is set. For a 100-wide matrix whose content starts at
        /// column 3 and is 90 wide, the offset is (100 - 90) / 2 = 5, so columns 3 to 92 are copied
        /// to 5 to 94.
        /// </summary>
        private static BitMatrix CenterBitMatrix(BitMatrix matrix)
        {
            int width = matrix.Width;
            int height = matrix.Height;

            // The enclosing rectangle holds left, top, width and height of the set bits, in that
            // order.
            int[] borders = matrix.getEnclosingRectangle();
            if (borders == null) return null;

            int left = borders[0];
            int top = borders[1];
            int contentWidth = borders[2];
            int contentHeight = borders[3];

            int offsetX = (width - contentWidth) / 2;
            int offsetY = (height - contentHeight) / 2;
            int[] source = { left, top, contentWidth, contentHeight };

            // Only the first two entries, the target offsets, are read below.
            int[] target = { offsetX, offsetY, 0, 0 };

            // The new matrix starts with every bit unset, so only the set bits need copying.
            BitMatrix bitMatrix = new BitMatrix(width, height);
            for (int y = 0; y < contentHeight; y++)
            {
                int sourceY = source[1] + y;
                int targetY = target[1] + y;

                for (int x = 0; x < contentWidth; x++)
                {
                    int sourceX = source[0] + x;
                    int targetX = target[0] + x;

                    if (matrix[sourceX, sourceY]) { bitMatrix[targetX, targetY] = true; }
                }
            }
            return bitMatrix;
        }

        /// <summary>
        /// Tạo DATA MATRIX WIDTH WIDTH
        /// </summary>
        /// <param name="content">Nội dung</param>
        /// <param name="margin">Viền</param>
        public static Bitmap Found_DATA_MATRIX(string content, int width = 100, int margin = 1)
        {
            try
            {
                // The writer gets a width by width target. The matrix is then centered and cropped
                // to its content.
                var bitMatrix = new ZXing.Datamatrix.DataMatrixWriter()
                       .encode(content, ZXing.BarcodeFormat.DATA_MATRIX, width, width);
                // When the matrix has no set bit, this gives null, the next call throws, and the
                // method returns null through the catch.
                bitMatrix = CenterBitMatrix(bitMatrix);

                int[] rectangle = bitMatrix.getEnclosingRectangle();
                if (rectangle == null) { return null; }
                // The image is the cropped content plus margin on every side. For example, 20 by
                // 20 content with margin 1 gives 22 by 22.
                int sX = rectangle[2] + margin * 2;
                int sY = rectangle[3] + margin * 2;

                int[] offset = { margin, margin, 0, 0 };
                // A new 32bpp ARGB bitmap starts fully transparent. The loop never touches the
                // margin pixels, so they stay transparent, and only the content area is painted
                // black or white.
                var barcodeImage = new Bitmap(sX, sY, PixelFormat.Format32bppArgb);
                for (int y = 0; y < rectangle[3]; y++)
                {
                    int targetY = offset[1] + y;

                    for (int x = 0; x < rectangle[2]; x++)
                    {
                        int targetX = offset[0] + x;

                        // Reads the source at the rectangle's origin plus the loop offsets, so
                        // only the cropped area is copied.
                        if (bitMatrix[rectangle[0] + x, rectangle[1] + y])
                            barcodeImage.SetPixel(targetX, targetY, Color.Black);
                        else
                            barcodeImage.SetPixel(targetX, targetY, Color.White);
                    }
                }

                return barcodeImage;
            }
            catch { return null; }
        }

        /// <summary>
        /// Tạo DATA MATRIX WIDTH WIDTH
        /// </summary>
        /// <param name="content">Nội dung</param>
        /// <param name="margin">Viền</param>
        public static Bitmap Found_Barcode_DM(string content, int moduleSize = 5, int margin = 1)
        {
            try
            {
                // With no size asked for, the writer gives the symbol's module matrix, one bit per
                // module. Content it cannot encode throws, and the method returns null.
                var modules = new ZXing.Datamatrix.DataMatrixWriter().encode(content, ZXing.BarcodeFormat.DATA_MATRIX, 0, 0);

                // Each module becomes a moduleSize square. A 10 by 10 symbol with moduleSize 5 and
                // margin 1 gives 10 * 5 + 2 = 52 pixels on each side.
                int width = modules.Width;
                int height = modules.Height;
                var barcodeImage = new Bitmap((width * moduleSize) + (margin * 2), (height * moduleSize) + (margin * 2), PixelFormat.Format32bppArgb);
                for (int y = 0; y < height; y++)
                {
                    // This is the top pixel row of the current module row, shifted down by the
                    // margin.
                    int targetY = margin + (y * moduleSize);

                    for (int x = 0; x < width; x++)
                    {
                        bool isBlack = modules[x, y];
                        int moduleX = margin + (x * moduleSize);

                        // Fills the whole module square column by column with one color. The
                        // margin is never painted, so it stays transparent.
                        for (int x2 = 0; x2 < moduleSize; x2++)
                        {
                            int targetX = moduleX + x2;

                            for (int y2 = 0; y2 < moduleSize; y2++)
                            {
                                if (isBlack)
                                    barcodeImage.SetPixel(targetX, targetY + y2, Color.Black);
                                else
                                    barcodeImage.SetPixel(targetX, targetY + y2, Color.White);
                            }
                        }
                    }
                }

                return barcodeImage;
            }
            catch { return null; }
        }

        /// <summary>
        /// Tạo PDF 417 WIDTH WIDTH
        /// </summary>
        /// <param name="content">Nội dung</param>
        /// <param name="width">Rộng</param>
        /// <param name="margin">Viền</param>
        public static Bitmap Found_PDF_417(string content, int width = 100, int margin = 5)
        {
            try
            {
                // The encoder's target is width wide and a third of it high, the shape of the
                // symbol (a square target of 100 fits no short text). The output is then cropped
                // to the symbol, so its size follows the content.
                var bitMatrix = new ZXing.PDF417.PDF417Writer().encode(content, ZXing.BarcodeFormat.PDF_417, width, width / 3, null);
                // Crops away the empty space the encoder leaves around the symbol. A matrix with
                // no set bit returns null.
                var rectangle = bitMatrix.getEnclosingRectangle();
                if (rectangle == null) { return null; }
                // A margin of 5 adds 10 pixels to each dimension. As with Data Matrix, that border
                // is left transparent.
                int sX = rectangle[2] + margin * 2;
                int sY = rectangle[3] + margin * 2;

                int[] offset = { margin, margin, 0, 0 };
                var barcodeImage = new Bitmap(sX, sY, PixelFormat.Format32bppArgb);
                for (int y = 0; y < rectangle[3]; ++y)
                {
                    int targetY = offset[1] + y;

                    for (int x = 0; x < rectangle[2]; ++x)
                    {
                        int targetX = offset[0] + x;
                        if (bitMatrix[rectangle[0] + x, rectangle[1] + y])
                            barcodeImage.SetPixel(targetX, targetY, Color.Black);
                        else
                            barcodeImage.SetPixel(targetX, targetY, Color.White);
                    }
                }

                return barcodeImage;
            }
            catch { return null; }
        }

        /// <summary>
        /// Tạo AZTEC WIDTH WIDTH
        /// </summary>
        /// <param name="content">Nội dung</param>
        /// <param name="width">Rộng</param>
        /// <param name="margin">Viền</param>
        public static Bitmap Found_AZTEC(string content, int width = 100, int margin = 5)
        {
            try
            {
                // Aztec symbols are square, so the target is width by width. The same crop and
                // paint as for PDF417 follows.
                var aztec = new ZXing.Aztec.AztecWriter().encode(content, ZXing.BarcodeFormat.AZTEC, width, width, null);
                int[] rectangle = aztec.getEnclosingRectangle();
                // A matrix with no set bit gives no rectangle, and the method returns null.
                if (rectangle == null) { return null; }
                int sX = rectangle[2] + margin * 2;
                int sY = rectangle[3] + margin * 2;

                int[] offset = { margin, margin, 0, 0 };
                var barcodeImage = new Bitmap(sX, sY, PixelFormat.Format32bppArgb);
                for (int y = 0; y < rectangle[3]; ++y)
                {
                    int targetY = offset[1] + y;

                    for (int x = 0; x < rectangle[2]; ++x)
                    {
                        int targetX = offset[0] + x;
                        if (aztec[rectangle[0] + x, rectangle[1] + y])
                            barcodeImage.SetPixel(targetX, targetY, Color.Black);
                        else
                            barcodeImage.SetPixel(targetX, targetY, Color.White);
                    }
                }

                return barcodeImage;
            }
            catch { return null; }
        }

        /// <summary>
        /// Tạo CODE_128 WIDTH WIDTH
        /// </summary>
        /// <param name="content">Nội dung</param>
        /// <param name="heigt">Chiều cao</param>
        /// <param name="margin">Viền</param>
        public static Bitmap Found_CODE_128(string content, int heigt = 60, int margin = 5, bool pureBarcode = true)
        {
            try
            {
                // The width is fixed at 300 pixels whatever the content; only the height and the
                // margin come from the caller. With pureBarcode true, the human-readable text
                // under the bars is left out.
                var encodeOptions = new EncodingOptions
                {
                    Width = 300,
                    Height = heigt,
                    PureBarcode = pureBarcode,
                    Margin = margin,
                };

                var barcodeWriter = new BarcodeWriter { Format = BarcodeFormat.CODE_128, Options = encodeOptions };
                // Content that Code 128 cannot encode throws, which ends as null.
                return barcodeWriter.Write(content);
            }
            catch { return null; }
        }

        /// <summary>
        /// Tạo CODE_39 WIDTH WIDTH
        /// </summary>
        /// <param name="content">Nội dung</param>
        /// <param name="height">Chiều cao</param>
        /// <param name="margin">Viền</param>
        public static Bitmap Found_CODE_39(string content, int height = 60, int margin = 5)
        {
            try
            {
                // PureBarcode false draws the encoded text under the bars. The fixed 300-pixel
                // width matches the other linear codes.
                var encodeOptions = new EncodingOptions
                {
                    Width = 300,
                    Height = height,
                    PureBarcode = false,
                    Margin = margin,
                };

                // Characters outside the Code 39 set make the writer throw, which ends as null.
                var barcodeWriter = new BarcodeWriter { Format = BarcodeFormat.CODE_39, Options = encodeOptions };
                return barcodeWriter.Write(content);
            }
            catch { return null; }
        }

        public static Bitmap Found_CODE_93(string content, int height = 60, int margin = 5)
        {
            try
            {
                // Same settings as Code 39, passed to the Code 93 writer.
                var encodeOptions = new EncodingOptions
                {
                    Width = 300,
                    Height = height,
                    PureBarcode = false,
                    Margin = margin,
                };

                var barcodeWriter = new BarcodeWriter { Format = BarcodeFormat.CODE_93, Options = encodeOptions };
                return barcodeWriter.Write(content);
            }
            catch { return null; }
        }

        /// <summary>
        /// Tạo EAN_8 WIDTH WIDTH
        /// </summary>
        /// <param name="content">Nội dung</param>
        /// <param name="height">Chiều cao</param>
        /// <param name="margin">Viền</param>
        public static Bitmap Found_EAN_8(string content, int height = 60, int margin = 5)
        {
            try
            {
                // Content the EAN-8 writer rejects, such as letters or a wrong number of digits,
                // throws and ends as null.
                var encodeOptions = new EncodingOptions
                {
                    Width = 300,
                    Height = height,
                    PureBarcode = false,
                    Margin = margin,
                };

                var barcodeWriter = new BarcodeWriter { Format = BarcodeFormat.EAN_8, Options = encodeOptions };
                return barcodeWriter.Write(content);
            }
            catch { return null; }
        }

        /// <summary>
        /// Tạo EAN_13 WIDTH WIDTH
        /// </summary>
        /// <param name="content">Nội dung</param>
        /// <param name="height">Chiều cao</param>
        /// <param name="margin">Viền</param>
        public static Bitmap Found_EAN_13(string content, int height = 60, int margin = 5)
        {
            try
            {
                // Content the EAN-13 writer rejects, such as letters or a wrong number of digits,
                // throws and ends as null.
                var encodeOptions = new EncodingOptions
                {
                    Width = 300,
                    Height = height,
                    PureBarcode = false,
                    Margin = margin,
                };

                var barcodeWriter = new BarcodeWriter { Format = BarcodeFormat.EAN_13, Options = encodeOptions };
                return barcodeWriter.Write(content);
            }
            catch { return null; }
        }
    }
}
