/*
 * Checks three PELRIMEX helpers directly, without a window: word search, path splitting and
 * validation, and the decoding of device messages in DriveDetect.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using PELRIMEX;
using PELRIMEX.API;
using PELRIMEX.IO;
using Xunit;

namespace FLM.Tests
{
    public class PelrimexTests
    {
        [Fact]
        public void StrSearchNeedsEveryWordInOrderWithoutOverlapIgnoringCase()
        {
            // Two spaces between the words still give two words, and REP matches rep in report.
            var search = new StrSearch("REP  txt");

            Assert.True(search.IsMatch("report.txt"));
            Assert.False(search.IsMatch("txt report"));
            // aa aa fails against aaa, since the second aa may not reuse the letters of the first
            // match.
            Assert.False(new StrSearch("aa aa").IsMatch("aaa"));
            // A search of only spaces has no words and matches anything.
            Assert.True(new StrSearch(" ").IsMatch("anything"));
        }

        [Fact]
        public void PathsSplitOnTheLastSeparatorOnly()
        {
            Assert.Equal("c.txt", Paths.GetFileName("/a/b/c.txt"));
            Assert.Equal("", Paths.GetFileName("/a/"));
            Assert.Equal("/a/b", Paths.GetDirectoryName("/a/b/c.txt"));
            // With no separator, the whole name comes back as the directory.
            Assert.Equal("name", Paths.GetDirectoryName("name"));
            Assert.True(Paths.IsValid("sub/list"));
            Assert.False(Paths.IsValid(" "));
            Assert.False(Paths.IsValid("list\0"));
        }

        [Fact]
        public void DriveDetectReportsTheHighestDriveOfAVolumeMessageOnly()
        {
            var detect = new DriveDetect();
            string arrived = null, removed = null;
            detect.DeviceArrived += (s, e) => arrived = e.Drive;
            detect.DeviceRemoved += (s, e) => removed = e.Drive;
            IntPtr header = Marshal.AllocHGlobal(16);
            try
            {
                // The device type at offset 4, the drive mask at offset 12.
                Marshal.WriteInt32(header, 4, 2);
                // Mask 0x14 has bits 2 and 4 set, drives C and E, and only the highest, E, is
                // reported.
                Marshal.WriteInt32(header, 12, 0x14);
                Message m = Message.Create(IntPtr.Zero, 0x219, (IntPtr)0x8000, header);
                detect.WndProc(ref m);
                // The second message carries device type 3 rather than a volume, so it must raise
                // nothing and removed stays null.
                Marshal.WriteInt32(header, 4, 3);
                m = Message.Create(IntPtr.Zero, 0x219, (IntPtr)0x8004, header);
                detect.WndProc(ref m);
            }
            finally
            {
                Marshal.FreeHGlobal(header);
            }

            Assert.Equal("E" + System.IO.Path.VolumeSeparatorChar + System.IO.Path.DirectorySeparatorChar, arrived);
            Assert.Null(removed);
        }
    }
}
