using System;
using System.Linq;

namespace IXVEZO_Library.Server
{
    public static class StringExtensions
    {
        /// <summary>
        /// Substring test like string.Contains, optionally ignoring case and white space on both
        /// sides (so "Body Text" finds "bodytext"): the plain counterpart of the style rules'
        /// regular-expression match with IgnoreCase and IgnorePatternWhitespace.
        /// </summary>
        public static bool Contains(this string source, string value, bool ignoreCase, bool ignoreWhiteSpace)
        {
            if (ignoreWhiteSpace)
            {
                source = new string(source.Where(c => !char.IsWhiteSpace(c)).ToArray());
                value = new string(value.Where(c => !char.IsWhiteSpace(c)).ToArray());
            }

            return source.IndexOf(value, ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal) >= 0;
        }
    }
}
