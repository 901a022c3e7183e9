namespace De.Lantavo.Common.FileSystem
{
    /// <summary>
    /// Splits file paths of any origin: both '\' and '/' count as separators, whatever the
    /// system the server runs on (job files come from Windows and other clients).
    /// </summary>
    public static class LantavoPath
    {
        private static readonly char[] Separators = { '\\', '/' };

        /// <summary>
        /// The part after the last separator (the whole path when there is none).
        /// </summary>
        public static string GetFileName(string path)
        {
            if (path == null)
            {
                return null;
            }

            return path.Substring(path.LastIndexOfAny(Separators) + 1);
        }

        /// <summary>
        /// The part before the last separator (empty when there is none).
        /// </summary>
        public static string GetDirectoryName(string path)
        {
            if (path == null)
            {
                return null;
            }

            var index = path.LastIndexOfAny(Separators);
            return index < 0 ? string.Empty : path.Substring(0, index);
        }
    }
}
