/*
 * Tests StringTools: shortening a path to a maximum length, detecting and replacing invalid file
 * name characters, truncating with and without ellipses, and parsing numbers whatever the culture.
 */
using System.Globalization;
using CaldaNor;
using Xunit;

namespace CaldaNor.Tests
{
    public class StringToolsTests
    {
        [Fact]
        public void ShortenPathnameKeepsShortAndShortensLongPaths()
        {
            Assert.Equal("/a/b.txt", StringTools.ShortenPathname("/a/b.txt", 20));

            // At 12 characters the path is too long. It keeps its root, then ...\, then the cut
            // file name, and a backslash is used as the separator.
            Assert.Equal(@"/...\very...", StringTools.ShortenPathname("/a/verylongfilename.txt", 12));
        }

        [Fact]
        public void ShortenPathnameDropsTheNamesItCounts()
        {
            // At 18 characters no folder fits, so only the file name follows the root and the
            // marker.
            Assert.Equal(@"/...\q.txt", StringTools.ShortenPathname("/x/yyyyyyyyyyyy/z/wwwwwwwwww/q.txt", 18));
            // At 35 characters the last folder still fits, so it is kept before the file name.
            Assert.Equal(@"/...\wwwwwwwww\q.txt", StringTools.ShortenPathname("/x/yyyyyyyyyyyyyyyyyyyyyy/zzzzzzzzzzzzzzzzzzzzzz/wwwwwwwww/q.txt", 35));
        }

        [Fact]
        public void InvalidFileChars()
        {
            Assert.True(StringTools.ContainsInvalidFileChars("a/b"));
            Assert.False(StringTools.ContainsInvalidFileChars("a b"));
            Assert.Equal("a-b", StringTools.ReplaceInvalidFileChars("a/b", '-'));
        }

        [Fact]
        public void TruncateAndEllipses()
        {
            Assert.Equal("abc", StringTools.Truncate("abcdef", 3));
            Assert.Equal("ab", StringTools.Truncate("ab", 3));
            // The result is exactly 8 characters: five letters plus three dots.
            Assert.Equal("abcde...", StringTools.TruncateWithEllipses("abcdefghij", 8));
            // With a limit of 5, the text comes back whole and is not cut.
            Assert.Equal("abcdefghij", StringTools.TruncateWithEllipses("abcdefghij", 5));
        }

        [Fact]
        public void ParseForAnyCulture()
        {
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            Assert.Equal(1234.5m, StringTools.ParseDecimalStringForAnyCulture("1234.5"));
            Assert.Equal(1234.5, StringTools.ParseDoubleStringForAnyCulture("1234.5"));
            // Text that does not parse gives null; the method does not throw or return zero.
            Assert.Null(StringTools.ParseDecimalStringForAnyCulture("abc"));
            Assert.Null(StringTools.ParseDoubleStringForAnyCulture("abc"));
        }
    }
}
