/*
 * Tests whether text contains every space-separated keyword of a query, ignoring case with ordinal
 * comparison. The constructor splits the query once and caches each keyword length; IsMatch then
 * searches for the keywords in query order, each search starting where the previous match ended.
 */
using System;

namespace PELRIMEX
{
    /// <summary>
    /// Searches strings based on multiple keywords.
    /// </summary>
    public sealed class StrSearch : IDisposable
    {
        // Constructor
        public StrSearch(string toFind)
        {
            Find = toFind.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            Count = Find.Length;
            Lens = new int[Count];
            for (i = 0; i < Count; i++)
                Lens[i] = Find[i].Length;
        }
        // Private members
        private readonly int Count;
        private readonly StringComparison Case = StringComparison.OrdinalIgnoreCase;
        private string[] Find = null;
        private int[] Lens = null;
        private int    Index,
                        Len,
                        Start,
                        i;
        // Public methods
        /// <summary>
        /// True if all words are found in string t.
        /// </summary>
        public bool IsMatch(string t)
        {
            Len = t.Length;
            Start = 0;
            for (i = 0; i < Count; i++)
            {
                // Example: for "ab cd", text "xab cd" matches "ab" at 1, then "cd" from 3; text
                // "cd ab" fails because no "cd" follows "ab". A query of only spaces has no
                // keywords and matches any text.
                if ((Index = t.IndexOf(Find[i], Start, Case)) < 0)
                {
                    // not found
                    return false;
                }
                else if (((Start = Index + Lens[i]) > Len - 1) & (i < Count - 1))
                {
                    // not found
                    return false;
                }
            }
            // all found
            return true;
        }
        #region IDisposable Members

        public void Dispose()
        {
            Find = null;
            Lens = null;
        }

        #endregion
    }
}
