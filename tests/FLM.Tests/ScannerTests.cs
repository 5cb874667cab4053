/*
 * Checks Scanner's text listing, counters and cancel flag against a fixed tree: top holds a.txt (5
 * bytes), sub holds b.bin (1500 bytes), deep holds c.txt (0 bytes), and empty holds nothing. Each
 * test builds a Scanner through Scan, runs it with Start, then reads List and the counts. Each
 * folder block is its path, then one line per file, and blocks are split by a blank line.
 */
using System.Collections.Generic;
using Xunit;

namespace FLM.Tests
{
    public class ScannerTests : Sandbox
    {
        readonly string NL = System.Environment.NewLine;
        readonly string Top, Sub, Deep, Empty;

        public ScannerTests()
        {
            MakeFile("top/a.txt", 5);
            MakeFile("top/sub/b.bin", 1500);
            MakeFile("top/sub/deep/c.txt", 0);
            Top = Root + DS + "top";
            Sub = Top + DS + "sub";
            Deep = Sub + DS + "deep";
            Empty = MakeDir("top/empty");
        }

        /// <summary>
        /// Takes the depth, the two switches and the cancel state, and passes each path as a
        /// source. The Scanner is returned after Start, so tests read its results once that call is
        /// over.
        /// </summary>
        Scanner Scan(int depth, bool listEmptyFolders, bool listFileSize, bool cancelled, params string[] paths)
        {
            var scanner = new Scanner(new List<string>(paths), depth, listEmptyFolders, listFileSize);
            scanner.Start(Worker(cancelled));
            return scanner;
        }

        [Fact]
        public void ScanListsEveryFolderWithFileSizesAndCounts()
        {
            Scanner scanner = Scan(255, true, true, false, Top);
            string list = scanner.List.ToString();

            Assert.StartsWith(Top + NL + "a.txt     5 B" + NL, list);
            Assert.Contains(NL + NL + Sub + NL + "b.bin     1 KB" + NL, list);
            Assert.Contains(NL + NL + Deep + NL + "c.txt     0 B" + NL, list);
            Assert.Contains(NL + NL + Empty + NL, list);
            // Four folders: top, sub, deep and empty. Empty is listed here, so EmptyFolderCount
            // stays 0.
            Assert.Equal(new[] { 4, 3, 0 }, new[] { scanner.FolderCount, scanner.FileCount, scanner.EmptyFolderCount });
            Assert.False(scanner.Cancelled);
        }

        [Fact]
        public void EmptyFoldersAreCountedInsteadOfListedWhenSwitchedOff()
        {
            Scanner scanner = Scan(255, false, true, false, Top);

            Assert.DoesNotContain(Empty, scanner.List.ToString());
            // Empty leaves the folder total of four and moves into EmptyFolderCount.
            Assert.Equal(new[] { 3, 1 }, new[] { scanner.FolderCount, scanner.EmptyFolderCount });
        }

        [Fact]
        public void DepthZeroListsTheTopFolderOnlyAndOneStopsAboveItsSubfolders()
        {
            Scanner top = Scan(0, true, true, false, Top);
            Scanner one = Scan(1, true, true, false, Top);

            Assert.Equal(Top + NL + "a.txt     5 B" + NL, top.List.ToString());
            // Depth 1 reaches top, sub and empty but not deep.
            Assert.Equal(3, one.FolderCount);
            Assert.DoesNotContain(Deep, one.List.ToString());
        }

        [Fact]
        public void CancelledScanStopsAfterTheTopFolder()
        {
            Scanner scanner = Scan(255, true, true, true, Top);

            Assert.True(scanner.Cancelled);
            // The top folder is still written before the cancel takes effect.
            Assert.Equal(Top + NL + "a.txt     5 B" + NL, scanner.List.ToString());
        }

        [Fact]
        public void SizesUseDecimalUnits()
        {
            // Sizes step by 1000, and digits are cut rather than rounded: 45678 bytes is 45.678 KB
            // and shows as 45 KB, and 1500 above shows as 1 KB.
            string[] names = { "999 B", "45 KB", "5.43 MB", "123 MB", "12.3 GB" };
            long[] sizes = { 999, 45678, 5432100, 123456789, 12345678901 };
            for (int i = 0; i < sizes.Length; i++)
                MakeFile("sizes/" + i, sizes[i]);

            string list = Scan(0, true, true, false, Root + DS + "sizes").List.ToString();

            for (int i = 0; i < sizes.Length; i++)
                Assert.Contains(NL + i + "     " + names[i] + NL, list);
        }

        [Fact]
        public void LooseFilesAreKeptFromTheFirstFilesFolderOnlyAndListedFirst()
        {
            // a.txt and b.bin are loose files in different folders. Only a.txt, from the first
            // one's folder, is kept, and it heads the list under Top, ahead of the Deep folder.
            // With sizes off, lines hold the bare name.
            Scanner scanner = Scan(0, true, false, false, Top + DS + "a.txt", Sub + DS + "b.bin", Deep);

            Assert.Equal(Top + NL + "a.txt" + NL + NL + Deep + NL + "c.txt" + NL, scanner.List.ToString());
            // Two folders (Top, Deep) and two files (a.txt, c.txt); b.bin is not counted.
            Assert.Equal(new[] { 2, 2 }, new[] { scanner.FolderCount, scanner.FileCount });
        }
    }
}
