/*
 * Checks that a DataFrame read back from its own bytes gives the same text, ASCII or Chinese. It
 * also checks that a changed bit, a short frame or an overflowing length field leaves Text null.
 */
using HandyModule.Network;
using Xunit;

namespace HandyModule.Tests
{
    public class DataFrameTests
    {
        [Fact]
        public void FrameReadBackFromItsBytesGivesTheSameText()
        {
            foreach (string text in new[] { "hello", "数据帧 测试" })
            {
                byte[] bytes = new DataFrame(text).GetBytes();
                Assert.Equal(text, new DataFrame(bytes).Text);
            }
        }

        [Fact]
        public void DamagedOrShortFrameHasNoText()
        {
            byte[] bytes = new DataFrame("hello").GetBytes();
            // Flipping a single bit of byte 6 is enough for the frame to be rejected.
            bytes[6] ^= 0x01;
            Assert.Null(new DataFrame(bytes).Text);
            // The length field promises more bytes than actually follow it.
            Assert.Null(new DataFrame(new byte[] { DataFrameHeader.StartMark, 9, 0, 0, 0, 1 }).Text);
            // A length field so large that the frame's end overflows.
            Assert.Null(new DataFrame(new byte[] { DataFrameHeader.StartMark, 0xFF, 0xFF, 0xFF, 0x7F, 0x41, 0x42, 0x43 }).Text);
        }
    }
}
