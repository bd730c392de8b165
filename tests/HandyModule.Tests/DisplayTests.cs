/*
 * Checks the two serial displays byte for byte. Each line is padded to 15 columns, encoded and
 * ended with LF; the WD304 sends a setup sequence first and puts 0x18 before each line. A COM port
 * with nothing on it makes OpenConnect return false.
 */
using System.Linq;
using System.Text;
using HandyModule;
using Xunit;

namespace HandyModule.Tests
{
    public class DisplayTests
    {
        /// <summary>
        /// A line as the display takes it: 15 columns (a Chinese character takes two), then LF.
        /// </summary>
        private static byte[] Line(Encoding encoding, string text, int columns, byte[] before = null)
        {
            // The caller works out the padding. "Total 12" is 8 columns, plus 7 spaces makes 15,
            // and "中文" is 4 columns, plus 11 makes 15.
            string padded = text + new string(' ', columns);
            return (before ?? new byte[0]).Concat(encoding.GetBytes(padded)).Concat(new byte[] { 0x0A }).ToArray();
        }

        [Fact]
        public void Lcd215SendsEachLineAsUtf16()
        {
            using (var port = new SerialStandIn(7))
            {
                var display = new DisPlay_LCD215();
                Assert.True(display.OpenConnect(7, 9600));
                Assert.True(display.Display(new[] { "Total 12", "中文" }));
                display.CloseConnect();

                byte[] expected = Line(Encoding.Unicode, "Total 12", 7).Concat(Line(Encoding.Unicode, "中文", 11)).ToArray();
                Assert.Equal(expected, port.Received());
            }
        }

        [Fact]
        public void Wd304SendsSetupThenFullWidthLines()
        {
            using (var port = new SerialStandIn(8))
            {
                var display = new DisPlay_WD304();
                Assert.True(display.OpenConnect(8, 9600));
                Assert.True(display.Display(new[] { "A1", "中文" }));
                display.CloseConnect();

                // Each of the five setup values goes out in its own 7-byte command behind the same
                // six-byte lead, 35 bytes in all.
                byte[] setup = new byte[] { 0x0f, 0x12, 0x04, 0x18, 0x0a }
                    .SelectMany(b => new byte[] { 0x1f, 0x28, 0x65, 0x02, 0x00, 0x00, b }).ToArray();
                // ToDBC turns "A1" to full width; each full-width character takes two columns.
                byte[] expected = setup
                    .Concat(Line(Encoding.Default, display.ToDBC("A1"), 11, new byte[] { 0x18 }))
                    .Concat(Line(Encoding.Default, "中文", 11, new byte[] { 0x18 })).ToArray();
                // Both WD304 lines are padded with 11 spaces, since "A1" after ToDBC, like "中文",
                // takes 4 columns and 4 + 11 = 15.
                Assert.Equal(expected, port.Received());
            }
        }

        [Fact]
        public void MissingPortGivesFalse()
        {
            // No SerialStandIn is open on COM 97, so both displays fail to open and return false
            // instead of throwing.
            Assert.False(new DisPlay_LCD215().OpenConnect(97, 9600));
            Assert.False(new DisPlay_WD304().OpenConnect(97, 9600));
        }
    }
}
