/*
 * Reads and writes key-value settings in an INI-style text file by running regular expressions
 * over the whole file text. Each call reads the full file and finds the named section's body: the
 * text after its [section] header, up to the next header line or the end of the file. Within that
 * body it looks for the first line, not starting with ';', where the key is followed by '='. Reads
 * return the trimmed value after the first '=' or the default. Writes rebuild the text in memory
 * and rewrite the whole file, and a missing file is created empty first.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.IO;
using System.Text.RegularExpressions;

namespace HandyModule
{
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Unicode)]
    public class IniFileHandle
    {
        // The value is what stands after the first '='.
        private static readonly char[] separators = new char[] { '=' };

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ReadIniStr(string section, string key, string defaultValue, string fileName)
        {
            if (!File.Exists(fileName))
            {
                File.Create(fileName).Close();
            }

            string saveValue = File.ReadAllText(fileName);

            Regex regex = new Regex(@"[^\[]*(?<=^\[" + section + @"\])\s*(?<Section>[^\[]*?)(?=\s*^\[\S*\]|\z)", RegexOptions.Singleline | RegexOptions.Multiline);

            Match match = regex.Match(saveValue);

            if (match.Success)
            {
                // The lookahead requires '=' right after the key and optional spaces, so "Port"
                // does not match a line "PortX = 1".
                regex = new Regex(@"^(?!;)\s*" + key + @"\s*(?==)([\s\S]*?)$", RegexOptions.Singleline | RegexOptions.Multiline);
                match = regex.Match(match.Groups["Section"].Value);
                if (match.Success)
                {
                    // For the line "  Port = 80 ", splitting at the first '=' gives "  Port " and
                    // " 80 ", and trimming yields "80".
                    return match.Value.Split(separators, 2)[1].Trim();
                }
            }
            else
            {
                // Only a missing section is written, holding this key with the default; a present
                // section that lacks the key returns the default and leaves the file unchanged.
                File.AppendAllText(fileName, $"{(saveValue.LastOrDefault().Equals('\n') ? "" : "\n")}\n[{section}]\n{key} = {defaultValue}");
            }
            return defaultValue;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int ReadIniInt(string section, string key, int defaultValue, string fileName)
        {
            string value = ReadIniStr(section, key, defaultValue.ToString(), fileName);
            // Text that does not parse, such as "abc", falls back to defaultValue.
            if (!int.TryParse(value, out int result))
                result = defaultValue;
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void WriteIniInt(string section, string key, int value, string fileName)
        {
            WriteIniStr(section, key, value.ToString(), fileName);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int WriteIniStr(string section, string key, string value, string fileName)
        {
            if (!File.Exists(fileName))
            {
                File.Create(fileName).Close();
            }

            string saveValue = File.ReadAllText(fileName);

            Regex regex = new Regex(@"[^\[]*(?<=^\[" + section + @"\])\s*(?<Section>[^\[]*?)(?=\s*^\[\S*\]|\z)", RegexOptions.Singleline | RegexOptions.Multiline);

            Match match = regex.Match(saveValue);

            if (match.Success)
            {
                // Offset of the section body within the file; the key match's index is relative to
                // the body, so the two are added to reach the file position.
                int sectionIndex = match.Groups["Section"].Index;
                regex = new Regex(@"^(?!;)\s*" + key + @"\s*(?==)([\s\S]*?)$", RegexOptions.Singleline | RegexOptions.Multiline);
                match = regex.Match(match.Groups["Section"].Value);
                if (match.Success)
                {
                    // The key's line is replaced where the file holds it, inside this section only;
                    // what stands before the '=' is kept.
                    saveValue = saveValue.Remove(sectionIndex + match.Index, match.Length).Insert(sectionIndex + match.Index, match.Value.Split(separators, 2)[0].TrimEnd() + " = " + value);
                }
                else
                {
                    // The new key line is appended after every header line with this section name;
                    // "$0" keeps the header itself.
                    saveValue = Regex.Replace(saveValue, @"^(?!;)\s*" + @"\[" + section + @"\]" + @"([\s\S]*?)$", "$0" + Environment.NewLine + key + " = " + value, RegexOptions.Singleline | RegexOptions.Multiline);
                }
            }
            else
            {
                // If the text does not end in '\n', one is added, then a blank line comes before
                // the new header.
                saveValue += $"{(saveValue.LastOrDefault().Equals('\n') ? "" : "\n")}\n[{section}]\n{key} = {value}";
            }
            File.WriteAllText(fileName, saveValue);
            return 0;
        }
    }
}
