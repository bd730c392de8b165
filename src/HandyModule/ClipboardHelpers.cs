/*
 * Wraps the Windows Forms Clipboard for putting and getting text, images and file drop lists.
 * Setters build a DataObject or call Clipboard.SetImage and report success as a bool, turning
 * exceptions into false. Getters return null when the clipboard lacks the data or a call throws.
 * Image reads go through GetBitmapFromClipboard, which tries several formats in turn and loads
 * stream-based ones with LoadImageFromStream. Clear and the Contains methods let exceptions
 * through, such as the ThreadStateException the Clipboard raises when called off an STA thread.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Media;
using System.Windows.Forms;

namespace HandyModule
{
    public static class ClipboardHelpers
    {
        /// <summary>
        /// The clipboard format name read as a stream when no Bitmap, image or DIB data is present.
        /// </summary>
        public const string FORMAT_PNG = "PNG";
        public const string FORMAT_17 = "Format17";

        private static readonly object ClipboardLock = new object();

        /// <summary>
        /// With copy true, the data stays on the clipboard after the process exits. Any failure,
        /// such as the clipboard being held by another process, returns false.
        /// </summary>
        private static bool SetDataObject(IDataObject data, bool copy = true)
        {
            try
            {
                Clipboard.SetDataObject(data, copy);
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Unlike the setters, a failure here throws to the caller.
        /// </summary>
        public static bool Clear() { Clipboard.Clear(); return true; }

        /// <summary>
        /// Saves the given text in the clipboard.
        /// </summary>
        /// <param name="text">Data to save in the clipboard.</param>
        public static bool CopyText(string text) { return SetDataObject(new DataObject(DataFormats.Text, text)); }

        /// <summary>
        /// Saves the given image in the clipboard.
        /// </summary>
        /// <param name="img">Image to copy to the clipboard.</param>
        /// <param name="fileName">Name of the file if needed.</param>
        public static bool CopyImage(Image img, string fileName = null) { return SetDataObject(new DataObject(DataFormats.Bitmap, img) { }); }

        /// <summary>
        /// Clipboard.SetImage places the image in bitmap form. Exceptions give false.
        /// </summary>
        private static bool SetImage(Image image)
        {
            try
            {
                Clipboard.SetImage(image);
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        private static bool SetImage(Image image, Color backgroundColor)
        {
            try
            {
                Clipboard.SetImage(image);
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Behaves the same as the private SetImage overloads, but is visible to the rest of the
        /// assembly.
        /// </summary>
        internal static bool CopyImageData(Image image)
        {
            try
            {
                Clipboard.SetImage(image);
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        private static bool SetImage(Image image, string fileName = null)
        {
            try
            {
                Clipboard.SetImage(image);
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        #region Files

        /// <summary>
        /// Copy a file in "path".
        /// </summary>
        public static bool CopyFile(string path)
        {
            try
            {
                // A missing file gives false without touching the clipboard.
                if (!File.Exists(path)) { return false; }

                // The path goes on the clipboard as a one-entry file drop list.
                var fileDropList = new StringCollection();
                fileDropList.Add(path);

                var dataObject = new DataObject();
                dataObject.SetFileDropList(fileDropList);
                return SetDataObject(dataObject);
            }
            catch { return false; }
        }

        public static bool CopyFile(string[] paths)
        {
            try
            {
                var fileDropList = new StringCollection();
                // Paths that don't exist are skipped. One existing and one missing path yield a
                // one-entry list, and a null array throws and ends as false.
                foreach (string path in paths)
                {
                    if (!File.Exists(path)) { continue; }
                    fileDropList.Add(path);
                }
                // When none of the paths exist, the clipboard is left unchanged and the result is
                // false.
                if (fileDropList.Count > 0)
                {
                    var dataObject = new DataObject();
                    dataObject.SetFileDropList(fileDropList);
                    return SetDataObject(dataObject);
                }
                else { return false; }
            }
            catch { return false; }
        }

        public static bool CopyImageFromFile(string path)
        {
            try
            {
                if (!File.Exists(path)) { return false; }
                // The file is released once loaded; the clipboard keeps a copy of the image.
                using (var img = Image.FromFile(path))
                {
                    // new Bitmap(img) copies the pixels, which is what lets the using block
                    // dispose the file-backed image.
                    return CopyImage(new Bitmap(img), Path.GetFileName(path));
                }
            }
            catch { return false; }
        }

        public static bool CopyTextFromFile(string path)
        {
            try
            {
                if (!File.Exists(path)) { return false; }
                // ReadAllText detects the encoding from a byte order mark and otherwise reads
                // UTF-8.
                var text = File.ReadAllText(path);
                return CopyText(text);
            }
            catch { return false; }
        }

        #endregion

        public static Bitmap GetImage(bool checkContainsImage = false)
        {
            try
            {
                bool containsImage = Clipboard.ContainsImage();

                // With the flag set, only image data counts, and the file drop fallback below is
                // skipped.
                if (checkContainsImage) { return containsImage ? GetBitmapFromClipboard() : null; }
                // Debug.WriteLine is compiled only into debug builds.
                Debug.WriteLine("Contains image: " + containsImage);

                if (containsImage) { return GetBitmapFromClipboard(); }
                else
                {

                    // Falls back to the first dropped file, loaded as an image when it exists.
                    // Image.FromFile keeps that file locked while the image lives. "as Bitmap"
                    // gives null for images that are not bitmaps, such as metafiles, and a file
                    // that is not an image throws and ends as null.
                    if (ContainsFileDropList())
                    {
                        string[] filedroplist = GetFileDropList();
                        if (System.IO.File.Exists(filedroplist[0]))
                        { 
                            return Image.FromFile(filedroplist[0]) as Bitmap; }
                    }
                    return null;
                }
            }
            catch { return null; }
        }

        /// <summary>
        /// Tries Bitmap data, then a DIB stream. When neither is present, GetData gives null, the
        /// load throws, and the result is null.
        /// </summary>
        internal static Image GetClipboardImage()
        {
            try
            {
                IDataObject data = Clipboard.GetDataObject();
                if (data.GetDataPresent(DataFormats.Bitmap))
                {
                    return (Image)data.GetData(DataFormats.Bitmap, true);
                }
                else if (data.GetDataPresent(DataFormats.Dib))
                {
                    var dibStream = (Stream)data.GetData(DataFormats.Dib, true);
                    return LoadImageFromStream((MemoryStream)dibStream);
                }
                else
                {
                    var dibStream = (Stream)data.GetData(DataFormats.Dib, true);
                    return LoadImageFromStream((MemoryStream)dibStream);
                }
            }
            catch (Exception a)
            {
                return null;
            }
        }

        /// <summary>
        /// Tries the formats in order: Bitmap, any image, DIB, then "PNG", whose data is a stream.
        /// A cast that fails throws and ends as null.
        /// </summary>
        private static Bitmap GetBitmapFromClipboard()
        {
            try
            {
                var dataObject = Clipboard.GetDataObject();
                if (dataObject.GetDataPresent(DataFormats.Bitmap))
                {
                    return dataObject.GetData(DataFormats.Bitmap, true) as Bitmap;
                }
                else if (Clipboard.ContainsImage())
                {
                    // The fetched image is copied and then disposed, so the caller owns only the
                    // copy.
                    using (System.Drawing.Image img = Clipboard.GetImage())
                    {
                        var bitmap = new Bitmap(img);
                        return bitmap;
                    }
                }
                else if (dataObject.GetDataPresent(DataFormats.Dib))
                {
                    var dibStream = (Stream)dataObject.GetData(DataFormats.Dib, true);
                    return (Bitmap)LoadImageFromStream((MemoryStream)dibStream);
                }
                else
                {
                    // PNG data is expected as a MemoryStream. Any other object, or none at all,
                    // fails the cast or the load and ends as null.
                    var pngData = dataObject.GetData(FORMAT_PNG);
                    return (Bitmap)LoadImageFromStream((MemoryStream)pngData);
                }
            }
            catch { return null; }
        }

        /// <summary>
        /// GDI+ needs a Bitmap's source stream open for the bitmap's whole life, so the
        /// stream-backed bitmap is copied into one that stands alone and then disposed. A null
        /// stream throws.
        /// </summary>
        private static Image LoadImageFromStream(MemoryStream stream)
        {
            using (var source = new Bitmap(stream))
            {
                return new Bitmap(source);
            }
        }

        /// <summary>
        /// Both flag values give the same result: the clipboard text, or null when there is none or
        /// a call throws.
        /// </summary>
        public static string GetText(bool checkContainsText = false)
        {
            try
            {
                if (checkContainsText) { return Clipboard.ContainsText() ? Clipboard.GetText() : null; }
                return Clipboard.ContainsText() ? Clipboard.GetText() : null;
            }
            catch { return null; }
        }

        public static string[] GetFileDropList(bool checkContainsFileDropList = false)
        {
            try
            {
                // The StringCollection is copied into a plain array. The result is null when the
                // clipboard holds no file drop list, whatever the flag.
                var fileDropList = Clipboard.GetFileDropList();
                var listPaths = new string[fileDropList.Count];
                fileDropList.CopyTo(listPaths, 0);
                if (checkContainsFileDropList) { return Clipboard.ContainsFileDropList() ? listPaths : null; }
                return Clipboard.ContainsFileDropList() ? listPaths : null;
            }
            catch { return null; }
        }

        /// <summary>
        /// Reverses by char, so "abc" gives "cba". Null text throws.
        /// </summary>
        private static string ReverseString(string text)
        {
            var chars = text.ToCharArray();
            Array.Reverse(chars);
            return new string(chars);
        }

        /// <summary>
        /// A thin pass-through with no catch, so a failing clipboard call throws to the caller.
        /// </summary>
        public static bool ContainsImage() { return Clipboard.ContainsImage(); }

        public static bool ContainsText() { return Clipboard.ContainsText(); }

        public static bool ContainsFileDropList() { return Clipboard.ContainsFileDropList(); }
    }
}
