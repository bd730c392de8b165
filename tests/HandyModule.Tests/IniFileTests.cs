/*
 * Tests a static INI helper. Reading a missing key returns the default and writes it into the
 * file. Integer reads parse the stored text or fall back to the default. A write replaces only the
 * named key in the named section. Each test uses its own random temp file, so no test sees
 * another's keys.
 */
using System.IO;
using HandyModule;
using Xunit;

namespace HandyModule.Tests
{
    public class IniFileTests
    {
        private static string NewFile()
        {
            // GetRandomFileName only makes a name and creates no file, so the first read in a test
            // starts from a file that does not exist.
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".ini");
            return path;
        }

        [Fact]
        public void ReadsDefaultThenWrittenValue()
        {
            string file = NewFile();
            // Besides returning the default, this read creates the file with the section, as the
            // next assertion checks.
            Assert.Equal("8050", IniFileHandle.ReadIniStr("Server", "Port", "8050", file));
            Assert.Contains("[Server]", File.ReadAllText(file));
            Assert.Equal(8050, IniFileHandle.ReadIniInt("Server", "Port", 1, file));

            IniFileHandle.WriteIniInt("Server", "Port", 9000, file);
            Assert.Equal(9000, IniFileHandle.ReadIniInt("Server", "Port", 1, file));
        }

        [Fact]
        public void WriteChangesOnlyTheKeyOfItsSection()
        {
            string file = NewFile();
            // Section A has a spaced "Host = a" line and both sections hold Port. The assertions
            // below check that spaces around '=' are trimmed and that writing A's Port leaves B's
            // Port at 7.
            File.WriteAllText(file, "[A]\nPort=7\nHost = a\n\n[B]\nPort=7\n");
            Assert.Equal("7", IniFileHandle.ReadIniStr("A", "Port", "0", file));

            IniFileHandle.WriteIniStr("A", "Port", "8", file);
            IniFileHandle.WriteIniStr("B", "Name", "b", file);

            Assert.Equal("8", IniFileHandle.ReadIniStr("A", "Port", "0", file));
            Assert.Equal("a", IniFileHandle.ReadIniStr("A", "Host", "", file));
            Assert.Equal("7", IniFileHandle.ReadIniStr("B", "Port", "0", file));
            Assert.Equal("b", IniFileHandle.ReadIniStr("B", "Name", "", file));
        }

        [Fact]
        public void IntThatDoesNotParseGivesDefault()
        {
            string file = NewFile();
            IniFileHandle.WriteIniStr("Server", "Port", "abc", file);
            // "abc" does not parse as an integer, so the read returns the given default 5 instead
            // of throwing.
            Assert.Equal(5, IniFileHandle.ReadIniInt("Server", "Port", 5, file));
        }
    }
}
