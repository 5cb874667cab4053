/*
 * Splits and checks path strings by text alone, locating the last directory separator and the last
 * dot; only IsPathHidden, IsPathFolder and GetDesktop touch the system. Validity checks compare
 * each character against the framework's invalid path or file-name character sets.
 */
using System;
using System.IO;

namespace PELRIMEX.IO
{
    public sealed class Paths
    {
        public static string GetFileName(string path)
        {
            // i is the index just after the last separator, or 0 if there is none; a trailing
            // separator, as in "C:\dir\", yields an empty name.
            int i = path.LastIndexOf(Path.DirectorySeparatorChar) + 1;
            if (i == 0)
                return path;
            else if (path.Length > i)
                return path.Substring(i);
            else
                return String.Empty;
        }
        public static string GetFileNameWithoutExtension(string path)
        {
            int i = path.LastIndexOf(Path.DirectorySeparatorChar) + 1;
            int j = path.LastIndexOf('.') + 1;
            // Trace: for "C:\d\a.txt", i = 5 and j = 7, giving Substring(5, 1) = "a". A dot that
            // ends the string gives an empty result, and ".x" with no separator gives i = 0, j = 1
            // and so an empty string.
            if (j > i)
            {
                if (path.Length > j)
                    return path.Substring(i, j - 1 - i);
            }
            else
            {
                if (i == 0)
                    return path;
                else if (path.Length > i)
                    return path.Substring(i);
            }
            return String.Empty;
        }
        public static string GetExtension(string path)
        {
            int i = path.LastIndexOf(Path.DirectorySeparatorChar) + 1;
            int j = path.LastIndexOf('.') + 1;
            // The extension is returned only when the last dot lies after the last separator and
            // is not the final character, so "C:\d.x\a" gives an empty string.
            if ((j > i) & (path.Length > j))
                return path.Substring(j);
            else
                return String.Empty;
        }
        public static string GetExtensionWithDot(string path)
        {
            int i = path.LastIndexOf(Path.DirectorySeparatorChar) + 1;
            int j = path.LastIndexOf('.') + 1;
            if ((j > i) & (path.Length > j))
                return path.Substring(j - 1);
            else
                return String.Empty;
        }
        public static string GetDirectoryName(string path)
        {
            // Without a separator the whole path is returned, not an empty string; "C:\a" gives
            // "C:".
            int i = path.LastIndexOf(Path.DirectorySeparatorChar);
            if (i < 0)
                return path;
            else if (path.Length > i)
                return path.Substring(0, i);
            else
                return String.Empty;
        }
        public static bool IsPathValid(string path)
        {
            if ((path == null) || (path.Trim().Length == 0))
                return false;
            // check for invalid path characters
            foreach (char c in Path.GetInvalidPathChars())
            {
                foreach (char d in path)
                {
                    if (d == c)
                        return false;
                }
            }
            return true;
        }
        public static bool IsNameValid(string path)
        {
            if ((path == null) || (path.Trim().Length == 0))
                return false;
            // check for invalid characters in file name.
            foreach (char c in Path.GetInvalidFileNameChars())
            {
                foreach (char d in path)
                {
                    if (d == c)
                        return false;
                }
            }
            return true;
        }
        public static bool IsValid(string path)
        {
            if ((path == null) || (path.Trim().Length == 0))
                return false;
            // check for invalid path characters
            string dirname = GetDirectoryName(path);
            string name = GetFileName(path);
            foreach (char c in Path.GetInvalidPathChars())
            {
                foreach (char d in dirname)
                {
                    if (d == c)
                        return false;
                }
            }
            // check for invalid characters in file name.
            foreach (char c in Path.GetInvalidFileNameChars())
            {
                foreach (char d in name)
                {
                    if (d == c)
                        return false;
                }
            }
            return true;
        }
        /// <summary>
        /// True if path does not have chars that need to be considered for safety, false otherwise.
        /// </summary>
        public static bool PathIsSafe(string p)
        {
            // Strings of three characters or fewer, such as "C:\", count as safe; longer ones fail
            // only when the fourth character is a dot.
            if (p.Length <= 3)
                return true;
            else
                return (p[3] != '.');
        }
        /// <summary>
        /// True if path has chars that need to be considered for safety, false otherwise.
        /// </summary>
        public static bool PathNotSafe(string p)
        {
            // Exact negation of PathIsSafe for every input.
            if (p.Length <= 3)
                return false;
            else
                return (p[3] == '.');
        }
        public static bool IsPathHidden(string p)
        {
            try
            {
                // Any exception while reading the attributes gives false rather than propagating.
                return ((new DirectoryInfo(p).Attributes & FileAttributes.Hidden) == FileAttributes.Hidden);
            }
            catch
            {
                return false;
            }
        }
        public static bool IsPathFolder(string p)
        {
            try
            {
                return ((File.GetAttributes(p) & FileAttributes.Directory) == FileAttributes.Directory);
            }
            catch
            {
                return false;
            }
        }
        public static string GetDesktop()
        {
            // A separator is appended so a file name can be concatenated directly.
            return Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + Path.DirectorySeparatorChar;
        }
    }
}
