/*
 * Checks how Finder searches the saved lists in each FindMode, and where it stops. The constructor
 * writes one list, disk1, made of folder lines, each followed by its files and a blank line.
 */
using System.Linq;
using PELRIMEX;
using Xunit;

namespace FLM.Tests
{
    public class FinderTests : Sandbox
    {
        public FinderTests()
        {
            MakeList("disk1",
                "/data/docs", "report.txt", "notes.md", "",
                "/data/docs/old", "report-2019.txt", "",
                "/data/docs/old/docs", "x.txt", "",
                "/data/docs2", "photo.jpg");
        }

        /// <summary>
        /// Search runs directly on the test thread, so Results is complete when Find returns.
        /// </summary>
        static Finder Find(string text, FindMode mode, bool cancelled = false)
        {
            var finder = new Finder(new StrSearch(text), mode);
            finder.Search(Worker(cancelled));
            return finder;
        }

        [Fact]
        public void FilesModeListsEachMatchingFileUnderItsFolder()
        {
            Finder finder = Find("report", FindMode.Files);

            Assert.Equal(new[] { "● disk1", "", "/data/docs", "report.txt", "", "/data/docs/old", "report-2019.txt", "" },
                finder.Results);
            // ResultsCount counts matched files, 2, not the eight result lines.
            Assert.Equal(2, finder.ResultsCount);
        }

        [Fact]
        public void FoldersModeMatchesTheLastNameAndSkipsNestedFoldersButNotSiblings()
        {
            // docs matches the last names docs and docs2; /data/docs/old/docs is left out because
            // it lies under the matched /data/docs.
            Assert.Equal(new[] { "● disk1", "/data/docs", "/data/docs2", "" }, Find("docs", FindMode.Folders).Results);
        }

        [Fact]
        public void SubfoldersModeMatchesTheWholePath()
        {
            Assert.Equal(new[] { "● disk1", "/data/docs/old", "/data/docs/old/docs", "" },
                Find("docs old", FindMode.Subfolders).Results);
        }

        [Fact]
        public void SearchStopsPastMaxResultsOrWhenCancelled()
        {
            // The 1200 hits exceed the cap, so the search halts at 1000 with CanScan false.
            MakeList("many", new[] { "/many" }.Concat(Enumerable.Repeat("hit.txt", 1200)).ToArray());

            Finder full = Find("hit", FindMode.Files);
            Finder cancelled = Find("report", FindMode.Files, true);

            Assert.False(full.CanScan);
            Assert.Equal(1000, full.ResultsCount);
            Assert.True(cancelled.Cancelled);
            Assert.Empty(cancelled.Results);
        }
    }
}
