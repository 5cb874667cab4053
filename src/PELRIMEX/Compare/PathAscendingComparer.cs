/*
 * Provides string comparers built on StrCmpLogicalW, which orders digit runs by numeric value, so
 * "file2" sorts before "file10". PathAscendingComparer compares paths one separator-delimited
 * segment at a time, while the other two compare whole strings, the descending one by swapping its
 * arguments.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace PELRIMEX.Compare
{
    internal sealed class PathAscendingComparer : IComparer<string>
    {
        [DllImport("shlwapi.dll", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = false)]
        static extern int StrCmpLogicalW(string x, string y);
        internal static char[] Sep = new char[] { Path.DirectorySeparatorChar };
        public int Compare(string x, string y)
        {
            // Empty segments are dropped, so leading, trailing or doubled separators do not change
            // the result.
            string[] arrX = x.Split(Sep, StringSplitOptions.RemoveEmptyEntries);
            string[] arrY = y.Split(Sep, StringSplitOptions.RemoveEmptyEntries);
            int i = 0, c;
            int l1 = arrX.Length, l2 = arrY.Length;
            if (l1 == l2)
            {
                while (i < l1)
                {
                    // The ordinal != test is case-sensitive, but StrCmpLogicalW is not, so
                    // segments that differ only in case give 0 and the deeper segments decide.
                    if (arrX[i] != arrY[i] && (c = StrCmpLogicalW(arrX[i], arrY[i])) != 0)
                        return c;
                    i++;
                }
                return 0;
            }
            else if (l1 < l2)
            {
                while (i < l1)
                {
                    if (arrX[i] != arrY[i] && (c = StrCmpLogicalW(arrX[i], arrY[i])) != 0)
                        return c;
                    i++;
                }
                // All shared segments matched, so the shallower path sorts first: "a\b" comes
                // before "a\b\c". A differing shared segment decides regardless of depth, so
                // "a\b9\c" still comes before "a\b10".
                return -1;
            }
            while (i < l2)
            {
                if (arrX[i] != arrY[i] && (c = StrCmpLogicalW(arrX[i], arrY[i])) != 0)
                    return c;
                i++;
            }
            return 1;
        }
    }
    public sealed class StringAscendingComparer : IComparer<string>
    {
        [DllImport("shlwapi.dll", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = false)]
        static extern int StrCmpLogicalW(string x, string y);
        public int Compare(string x, string y)
        {
            return StrCmpLogicalW(x, y);
        }
    }
    public sealed class StringDescendingComparer : IComparer<string>
    {
        [DllImport("shlwapi.dll", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = false)]
        static extern int StrCmpLogicalW(string x, string y);
        public int Compare(string x, string y)
        {
            // Arguments are swapped to reverse the ascending order.
            return StrCmpLogicalW(y, x);
        }
    }
}
