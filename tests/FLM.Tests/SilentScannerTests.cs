/*
 * Runs SilentScanner on command-line style arguments and reads the list files it writes.
 * "source*name" picks the output without a dialog, and a bare source asks a save dialog. The tests
 * answer that dialog on a UI thread, and expect relative sources to come out as full paths.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace FLM.Tests
{
    public class SilentScannerTests : Sandbox
    {
        readonly string NL = Environment.NewLine;
        readonly string Docs;

        public SilentScannerTests()
        {
            MakeFile("docs/a.txt", 3);
            MakeFile("docs/sub/b.txt", 2);
            Docs = Root + DS + "docs";
            // On this machine an argument that starts with the volume separator "/" names a volume
            // label, so the sources below are relative to Root.
            Environment.CurrentDirectory = Root;
        }

        [Fact]
        public void PathStarNameWritesIntoTheListsFolderOrToAPathGivenWithASeparator()
        {
            MakeDir("out");

            // A bare name such as mine goes under Program.ListsPath. A name holding a separator is
            // used as a path, and ".txt" is added in both cases.
            new SilentScanner(new[] { "docs*mine", "docs*" + Root + DS + "out" + DS + "theirs" }).Run();

            string expected = Docs + NL + "a.txt     3 B" + NL + NL + Docs + DS + "sub" + NL + "b.txt     2 B" + NL;
            Assert.Equal(expected, File.ReadAllText(Program.ListsPath + "mine.txt"));
            Assert.Equal(expected, File.ReadAllText(Root + DS + "out" + DS + "theirs.txt"));
        }

        [Fact]
        public void ShortSourcesThatAreNoDriveRootsAreNotTrimmed()
        {
            MakeFile("d/c.txt", 1);

            new SilentScanner(new[] { "d*x" }).Run();

            // The one-letter source "d" is written as the full path Root\d, not kept short.
            Assert.StartsWith(Root + DS + "d" + NL, File.ReadAllText(Program.ListsPath + "x.txt"));
        }

        [Fact]
        public void OneFolderIsSavedWhereTheDialogSaysWithItsPathsWhole()
        {
            // With the current folder at Docs, "." has to resolve to Docs itself.
            Environment.CurrentDirectory = Docs;

            OnUiThread(() =>
            {
                // The answer is set up before Run, so the save dialog that Run shows gets the name
                // "dot".
                AnswerSaveDialog("dot");
                new SilentScanner(new[] { "." }).Run();
            });

            Assert.StartsWith(Docs + NL, File.ReadAllText(Program.ListsPath + "dot.txt"));
        }

        [Fact]
        public void ShortFolderNamesAreAllListedAndNotTakenForDriveRoots()
        {
            MakeFile("src/s.c", 1);
            MakeFile("lib/l.c", 1);

            OnUiThread(() =>
            {
                AnswerSaveDialog("short");
                new SilentScanner(new[] { "src", "lib" }).Run();
            });

            // lib gets its own block after src, each with its full path under Root.
            Assert.Contains(NL + NL + Root + DS + "lib" + NL, File.ReadAllText(Program.ListsPath + "short.txt"));
        }
    }
}
