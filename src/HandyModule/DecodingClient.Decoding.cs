using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace HandyModule
{
    public partial class DecodingClient
    {
        #region Decoding
        string[] ObtainDecodingResult(string filePath, PictureBox imagePicture, Rectangle rectangle)
        {
            return ObtainDecodingResult(new Bitmap(filePath), imagePicture, rectangle);
        }
        string[] ObtainDecodingResult(MemoryStream sm, PictureBox imagePicture, Rectangle rectangle)
        {
            return ObtainDecodingResult(new Bitmap(sm), imagePicture, rectangle);
        }
        /// <summary>
        /// Shows the whole image in the PictureBox when one is given, and decodes it, or only the
        /// rectangle when that isn't empty.
        /// </summary>
        string[] ObtainDecodingResult(Bitmap bmp, PictureBox imagePicture, Rectangle rectangle)
        {
            if (imagePicture != null)
            {
                imagePicture.Image = bmp;
            }
            return DecodeImage(bmp, rectangle);
        }
        string[] ObtainDecodingResult(string filePath, out ImageSource handle, Rectangle rectangle)
        {
            return ObtainDecodingResult(new Bitmap(filePath), out handle, rectangle);
        }
        string[] ObtainDecodingResult(MemoryStream sm, out ImageSource handle, Rectangle rectangle)
        {
            return ObtainDecodingResult(new Bitmap(sm), out handle, rectangle);
        }
        /// <summary>
        /// Hands the whole image out as a frozen WPF image, and decodes it like the PictureBox form.
        /// </summary>
        string[] ObtainDecodingResult(Bitmap bmp, out ImageSource handle, Rectangle rectangle)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                bmp.Save(stream, ImageFormat.Png);
                stream.Position = 0;
                BitmapImage image = new BitmapImage();
                image.BeginInit();
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.StreamSource = stream;
                image.EndInit();
                image.Freeze();
                handle = image;
            }
            return DecodeImage(bmp, rectangle);
        }
        /// <summary>
        /// Decodes with the client's options (a new DecodingOptions while none are set): a
        /// DecodingType with no flag leaves BarcodeHelper its default formats, and a DecodingNumber
        /// above 1 asks for several codes, giving at most that many. Null when nothing is found.
        /// </summary>
        string[] DecodeImage(Bitmap bmp, Rectangle rectangle)
        {
            DecodingOptions current = options ?? new DecodingOptions();
            Bitmap target = rectangle.IsEmpty ? bmp : bmp.Clone(rectangle, bmp.PixelFormat);
            bool multiple = current.DecodingNumber > 1;
            List<string> texts = current.DecodingType == 0
                ? BarcodeHelper.Decoding(target, multiple: multiple)
                : BarcodeHelper.Decoding(target, current.DecodingType, multiple);
            return texts?.Take(current.DecodingNumber).ToArray();
        }
        #endregion
    }
}
