using System;

namespace Utils
{
    public static class StringUtils
    {
        /// <summary>
        /// Splits on a whole separator string rather than on single characters.
        /// </summary>
        public static string[] strSplit(this string text, string separator)
        {
            return text.Split(new[] { separator }, StringSplitOptions.None);
        }
    }
}
