/*
 * Checks that ClipboardHelpers puts text, a file drop list and images on the system clipboard and
 * reads them back, and that TablessControl switches pages from code without visible headers. Both
 * tests drive real Windows Forms objects and the machine-wide clipboard, so they depend on the
 * assembly-wide setting that turns off parallel test runs.
 */
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using HandyModule;
using Xunit;

namespace HandyModule.Tests
{
    public class ClipboardTests
    {
        [Fact]
        public void TextFileAndImageRoundTripThroughTheClipboard()
        {
            Assert.True(ClipboardHelpers.CopyText("條碼 barcode"));
            Assert.Equal("條碼 barcode", ClipboardHelpers.GetText());

            // GetTempFileName creates an empty file, so this path exists when it is copied.
            string path = Path.GetTempFileName();
            Assert.True(ClipboardHelpers.CopyFile(path));
            Assert.Equal(new[] { path }, ClipboardHelpers.GetFileDropList());
            // The test expects a path with no file behind it to be refused with false.
            Assert.False(ClipboardHelpers.CopyFile(path + ".missing"));

            // Mono's X11 clipboard keeps no image data for a reader, so only the copy is checked.
            using (var image = new Bitmap(8, 6))
            {
                Assert.True(ClipboardHelpers.CopyImage(image));
                Assert.True(ClipboardHelpers.ContainsImage());
            }

            // An image file: the file is released, and the clipboard's image stays readable.
            string png = Path.GetTempFileName();
            using (var image = new Bitmap(24, 16)) { image.Save(png, System.Drawing.Imaging.ImageFormat.Png); }
            Assert.True(ClipboardHelpers.CopyImageFromFile(png));
            File.Delete(png);
            Assert.True(ClipboardHelpers.ContainsImage());
        }

        [Fact]
        public void TablessControlSwitchesPagesInCode()
        {
            using (var form = new Form())
            using (var tabs = new TablessControl())
            {
                tabs.TabPages.Add("first");
                tabs.TabPages.Add("second");
                form.Controls.Add(tabs);
                // Showing the form creates the window handles, so selection and layout run as they
                // would for a user.
                form.Show();
                tabs.SelectedIndex = 1;
                Assert.Equal("second", tabs.SelectedTab.Text);
                // No tab headers: the page fills the control.
                Assert.Equal(tabs.ClientRectangle, tabs.SelectedTab.Bounds);
                Assert.Equal(TabAppearance.FlatButtons, tabs.Appearance);
            }
        }
    }
}
