using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace CaldaNor
{
    /// <summary>
    /// Convenience Methods for String Operations
    /// </summary>
    public static class StringTools
    {
        #region fileAndPathOperations

        /// <summary>
        /// Shortens the given path in a way that it points to the same directory
        /// but does not exceed the given maxLength.
        /// It does so by replacing subdirectory names with "..." beginning from the root drive
        /// </summary>
        /// <param name="pathname">The original directory that should be shortened</param>
        /// <param name="maxLength">The maximum length of the new pathname</param>
        /// <returns>A shorter directory path pointing to the same directory as the given path.</returns>
        /// 
        public static string ShortenPathname(string pathname, int maxLength)
        {
            // if the given path is already short enough, return it unmodified
            if (pathname.Length <= maxLength)
                return pathname;

            // first step: get the relative path name (may be of only dirs, or of dirs + filename)
            var root = Path.GetPathRoot(pathname);
            
            // if root is longer than a drive root like "C:\" or "D:\" (e.g. a network share), append "\"
            if (root.Length > 3)
                root += Path.DirectorySeparatorChar;
            // get everything except the root drive. Leaves us with a list of dirs and the filename
            var dirs = pathname.Substring(root.Length).Split(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            // Accumulates the output, always starting with the root.
            var firstpart = root;
            var filenameIdx = dirs.GetLength(0) - 1;

            // different handling if we only have dirs, or if we also have a filename
            if (dirs.GetLength(0) == 1)
            {
                // a method target filename inclusive exceeds given length.
                // second step: if even the filename (incl. path) would exceeed the given limit
                //              we won't find a solution. return path cut of by maxLength (see below)
                if (dirs[0].Length > 5)
                {
                    // Only when the root leaves no room is the name cut to three characters plus
                    // "..."; otherwise the whole path is cut to maxLength - 3 and "..." is added,
                    // giving exactly maxLength.
                    if (root.Length + 6 >= maxLength)
                        return root + dirs[0].Substring(0, 3) + "...";
                    else
                        return pathname.Substring(0, maxLength - 3) + "...";
                }
            }
            else
            {
                // we have a path including a filename
                // start cutting the first part of the path until it fits
                var len = filenameIdx;

                // third step: cut the filename part in length if it's longer than 5 bytes
                // (or 2 bytes including the extension)
                if (root.Length + 4 + dirs[filenameIdx].Length > maxLength)
                {
                    // Adds a backslash regardless of Path.DirectorySeparatorChar, as do the later
                    // joins, so output always uses "\" separators.
                    firstpart += "...\\";
                    int l = dirs[filenameIdx].Length;
                    if (l < 6)
                        return firstpart + dirs[filenameIdx];

                    // If the root plus the ellipses leaves too little room, keep only three
                    // characters of the filename; the result may then exceed maxLength.
                    if (firstpart.Length + 6 >= maxLength) l = 3;
                    else l = maxLength - firstpart.Length - 3;
                    return firstpart + dirs[filenameIdx].Substring(0, l) + "...";
                }

                // fourth step: try to shorten by inserting "..."
                else
                {
                    // only filename and one subdir
                    if (dirs.GetLength(0) == 2)
                        return firstpart + @"...\" + dirs[1];

                    // Only directories before the filename are searched; ties keep the first and
                    // leftmost one.
                    int l = 0;
                    int longestPathIdx = 0;

                    // find the longest subdir that is not the filename, and store it or its first half
                    for (int i = 0; i < len; i++)
                    {
                        if (dirs[i].Length > l)
                        {
                            longestPathIdx = i;
                            l = dirs[i].Length;
                        }
                    }

                    // store the longest subdir temporarily for comparison below and compute length of new
                    // path string shortened
                    int newPathLength = pathname.Length - l + 3;
                    // use both subdirs after and before longestPathIdx as output path, so the whole output path
                    // is filled up to almost maxLength and amended with "...". Shorten minimally.

                    var sbefore = longestPathIdx;
                    var safter = longestPathIdx + 1;

                    // while the new path name is still too long, iterate over all subdirs in the path
                    // and shorten by replacing the names with "..."
                    while (newPathLength > maxLength)
                    {
                        // Extends the collapsed range alternately left and right. Each absorbed
                        // name saves its length minus one, its trailing separator being kept by
                        // the single "...\".
                        if (sbefore > 0)
                            newPathLength -= (dirs[--sbefore].Length - 1);
                        if (newPathLength <= maxLength)
                            break;
                        if (safter < filenameIdx)
                            newPathLength -= (dirs[safter++].Length - 1);
                        // Stops when nothing remains to absorb, so the result may still exceed
                        // maxLength.
                        if ((sbefore == 0) && (safter == filenameIdx))
                            break;
                    }

                    // compose a path with part of the subdirs before and after temp (where the
                    // longest name was) and replace the other subdir names (backwards and forwards)
                    // the new subdir becomes "..." Finally add the filename to the string.
                    for (int i = 0; i < sbefore; i++)
                        firstpart += dirs[i] + "\\";
                    firstpart += @"...\";
                    for (int i = safter; i < filenameIdx; i++)
                        firstpart += dirs[i] + "\\";
                    return firstpart + dirs[filenameIdx];
                }
            }

            // finally, if we are at this point, no solution has been found in the steps above,
            // so the path is returned unmodified
            return pathname;
        }

        /// <summary>
        /// Checks whether the given string contains characters that are not valid in filenames
        /// on the currently executed OS.
        /// </summary>
        /// <param name="s">The string that may contain invalid characters</param>
        /// <returns>True if at least one character is invalid, false if everything is ok</returns>

        public static bool ContainsInvalidFileChars(string s)
        {
            // A null string throws NullReferenceException inside the lambda.
            return Path.GetInvalidFileNameChars().Any(c => s.IndexOf(c) != -1);
        }

        /// <summary>
        /// Removes invalid filename characters from a given string by replacing them with the given chars
        /// </summary>
        /// <param name="s">The string to be sanitized</param>
        /// <param name="repl">The Char used as replacement for the destructive chars</param>
        /// <returns>A sanitized copy of the given string, fit for use as a filename on the currently executed OS</returns>
        /// 
        public static string ReplaceInvalidFileChars(string s, char repl)
        {
            var tmp = new StringBuilder(s);
            // Each invalid character is replaced in turn on the same builder, so the output length
            // equals the input length.
            tmp = Path.GetInvalidFileNameChars().Aggregate(tmp, (current, c) => current.Replace(c, repl));
            return (tmp.ToString());
        }
     
        #endregion fileAndPathOperations

        /// <summary>
        /// Truncates a string for use in db statements
        /// </summary>
        /// <param name="source">String to be truncated</param>
        /// <param name="length">Length of the returned string</param>
        /// <returns>truncated string</returns>
        public static string Truncate(string source, int length)
        {
            // A negative length throws from Substring; length zero gives an empty string.
            if (source.Length > length)
            {
                source = source.Substring(0, length);
            }
            return source;
        }

        /// <summary>
        /// Shortens a string and ensures it's truncated with three dots
        /// </summary>
        /// <param name="source">String to be truncated</param>
        /// <param name="length">Length of the returned string</param>
        /// <returns>truncated string</returns>
        public static string TruncateWithEllipses(string source, int length)
        {
            // For length 5 or less the source is returned whole, however long, because "..." would
            // leave too little text.
            if (length > 5)
            {
                string newString = source;
                if (source.Length > length)
                {
                    // Cuts three characters short, so the text plus "..." is exactly length
                    // characters long.
                    newString = Truncate(source, length - 3);
                    newString = newString + "...";
                }
                return newString;
            }
            else
                return source;
        }

        /// <summary>
        /// Tries to parse the given string and tries all dicimal representations in all known cultures.
        /// returns null if no useful representation can be found
        /// </summary>
        /// <param name="d">string to parse</param>
        /// <returns>decimal or null</returns>
        public static decimal? ParseDecimalStringForAnyCulture(string d)
        {
            // Cultures are tried in order and the first success wins, so an ambiguous string like
            // "1,234" parses as 1.234 on a comma-decimal culture and as 1234 under en-US.
            if (Decimal.TryParse(d, NumberStyles.Any, CultureInfo.CurrentCulture, out var res) ||
                Decimal.TryParse(d, NumberStyles.Any, CultureInfo.GetCultureInfo("en-US"), out res) ||
                Decimal.TryParse(d, NumberStyles.Any, CultureInfo.InvariantCulture, out res))
            {
                return res;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Tries to parse the given string and tries all double representations in all known cultures.
        /// returns null if no useful representation can be found
        /// </summary>
        /// <param name="d">string to parse</param>
        /// <returns>double or null</returns>
        public static double? ParseDoubleStringForAnyCulture(string d)
        {
            // Same order as the decimal version; with NumberStyles.Any, thousands separators and
            // currency symbols are accepted as well.
            if (Double.TryParse(d, NumberStyles.Any, CultureInfo.CurrentCulture, out var res) ||
                Double.TryParse(d, NumberStyles.Any, CultureInfo.GetCultureInfo("en-US"), out res) ||
                Double.TryParse(d, NumberStyles.Any, CultureInfo.InvariantCulture, out res))
            {
                return res;
            }
            else
            {
                return null;
            }
        }
    }
}
