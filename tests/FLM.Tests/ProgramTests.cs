/*
 * Checks that Program's settings survive WriteSet and ReadSet, the byte layout of the settings
 * file, and that a silent start from the command line writes a list.
 */
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using Xunit;

namespace FLM.Tests
{
    public class ProgramTests : Sandbox
    {
        [Fact]
        public void SettingsWrittenByWriteSetAreReadBackAtStart()
        {
            Program.Maximized = true;
            Program.ListEmptyFolders = false;
            Program.DarkMode = true;
            Program.ScanDepth = 2;
            Program.FormBounds = new Rectangle(-30, 40, 1024, 700);
            Program.WriteSet();
            // The values are changed after writing, so the read must restore them, negative left
            // edge included.
            Program.Maximized = Program.DarkMode = false;
            Program.ListEmptyFolders = true;
            Program.ScanDepth = 255;
            Program.FormBounds = Rectangle.Empty;

            ReadSet();

            // ListFileSize is not touched, so the expected true is the value the test began with.
            Assert.Equal(new[] { true, false, true, true }, new[] { Program.Maximized, Program.ListEmptyFolders, Program.ListFileSize, Program.DarkMode });
            Assert.Equal(2, Program.ScanDepth);
            Assert.Equal(new Rectangle(-30, 40, 1024, 700), Program.FormBounds);
        }

        [Fact]
        public void SettingsFileHoldsOneFlagsByteThenBoundsThenDepth()
        {
            Program.ListEmptyFolders = false;
            Program.DarkMode = true;
            Program.ScanDepth = 3;

            Program.WriteSet();

            // Single asserts that the settings folder holds exactly one file.
            byte[] data = File.ReadAllBytes(Directory.GetFiles(Program.SettPath).Single());
            // The bytes follow the order in the test name and end with the depth 3 set above.
            Assert.Equal(new byte[] { 0b1100, 200, 0, 0, 0, 100, 0, 0, 0, 0x20, 3, 0xF4, 1, 3 }, data);
        }

        [Fact]
        public void SilentStartCreatesTheListsFolderBesideTheExe()
        {
            MakeFile("docs/a.txt", 1);
            // Beside the test assembly, not in the shadow copy that the test runner loads it from.
            string exe = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "FLM.exe");
            string lists = Path.GetDirectoryName(exe) + DS + "Data" + DS + "Lists";
            // The folder is removed first, so the test proves that the start creates it.
            if (Directory.Exists(lists))
                Directory.Delete(lists, true);

            // The argument names the folder docs and, after the asterisk, the list name started
            // that the expected file carries.
            var start = new ProcessStartInfo("mono", "\"" + exe + "\" \"docs*started\"") { WorkingDirectory = Root, UseShellExecute = false };
            // A hung process is killed after 30 seconds, so the test fails instead of blocking.
            using (Process flm = Process.Start(start))
                if (!flm.WaitForExit(30000))
                    flm.Kill();

            Assert.True(File.Exists(lists + DS + "started.txt"));
        }
    }
}
