/*
 * Drives the real main window on a UI thread through its menus, drops, search box and window
 * messages. It checks the list text, status line and saved settings that each one produces.
 * Controls and tool strip items are looked up by name, protected members are reached by
 * reflection, and Pump waits for the background job before asserting.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Xunit;

namespace FLM.Tests
{
    public class FormFLMTests : Sandbox
    {
        /// <summary>
        /// Set once the interop loader is in place, so later tests do not add the resolver again.
        /// </summary>
        static bool ShellResolverSet;

        /// <summary>
        /// Opens the window as Program.Main does, with the embedded Windows Script Host interop
        /// resolvable, and runs the test's body on it before closing it.
        /// </summary>
        static void WithWindow(Action<FormFLM> body)
        {
            if (!ShellResolverSet)
            {
                EmbeddedAssembly.Load("FLM.Interop.IWshRuntimeLibrary.dll", "Interop.IWshRuntimeLibrary.dll");
                AppDomain.CurrentDomain.AssemblyResolve += (s, e) => EmbeddedAssembly.Get(e.Name);
                ShellResolverSet = true;
            }

            OnUiThread(() =>
            {
                using (var form = new FormFLM())
                {
                    form.Show();
                    // Lets pending window messages run before the body touches the form.
                    Application.DoEvents();
                    body(form);
                    form.Close();
                }
            });
        }

        /// <summary>
        /// Controls.Find cannot see tool strip items, which are not controls, so a miss falls back
        /// to searching every strip's items by name.
        /// </summary>
        static T Find<T>(Form form, string name) where T : class
        {
            return form.Controls.Find(name, true).FirstOrDefault() as T
                ?? form.Controls.OfType<ToolStrip>().Select(strip => Find(strip.Items, name)).FirstOrDefault(item => item != null) as T;
        }

        /// <summary>
        /// Depth-first: a drop-down's own items are searched before its later siblings, and the
        /// first name match wins.
        /// </summary>
        static ToolStripItem Find(ToolStripItemCollection items, string name)
        {
            foreach (ToolStripItem item in items)
                if (item.Name == name)
                    return item;
                else if (item is ToolStripDropDownItem dropDown && Find(dropDown.DropDownItems, name) is ToolStripItem found)
                    return found;
            return null;
        }

        static string Status(Form form) => Find<ToolStripStatusLabel>(form, "lblStatus").Text;

        static string[] Lines(Form form) => Find<TextBox>(form, "txtList").Lines;

        static void Click(Form form, string name) => Find<ToolStripItem>(form, name).PerformClick();

        /// <summary>
        /// Reflection reaches protected members such as OnDragDrop and WndProc; invoking the Form
        /// method still runs FormFLM's override.
        /// </summary>
        static void Raise(Form form, string method, params object[] args)
        {
            typeof(Form).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, args);
        }

        [Fact]
        public void DroppedFolderIsScannedIntoTheTextAreaWithItsCountsAndSaved()
        {
            MakeFile("top/a.txt", 5);
            MakeDir("top/empty");
            string top = Root + DS + "top";

            WithWindow(form =>
            {
                var data = new DataObject(DataFormats.FileDrop, new[] { top });
                Raise(form, "OnDragDrop", new DragEventArgs(data, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
                // Waits until the completion handler has written its counts.
                Pump(() => Status(form).StartsWith("Folders"));

                Assert.Equal(new[] { top, "a.txt     5 B" }, Lines(form).Take(2));
                Assert.Equal("Folders: 2   Files: 1   Empty folders: 0", Status(form));

                AnswerSaveDialog("dropped");
                Click(form, "btnSave");
                // The saved file must equal the shown lines joined by newlines, so Save writes the
                // list unchanged.
                Assert.Equal(string.Join(Environment.NewLine, Lines(form)), File.ReadAllText(Program.ListsPath + "dropped.txt"));
            });
        }

        [Fact]
        public void DriveFromThePickerIsScannedFromItsRoot()
        {
            // Depth 0 scans only the root, so the count reads one folder.
            Program.ScanDepth = 0;

            WithWindow(form =>
            {
                ToolStripItem drive = Find<ToolStripDropDownButton>(form, "btnDrives").DropDownItems[0];
                string root = ((DriveData)drive.Tag).Name + DS;
                drive.PerformClick();
                Pump(() => Status(form).StartsWith("Folders"));

                Assert.Equal(root, Lines(form)[0]);
                Assert.StartsWith("Folders: 1   ", Status(form));
            });
        }

        [Fact]
        public void SearchFromTheWindowShowsTheResults()
        {
            MakeList("disk1", "/data/docs", "report.txt", "notes.md");

            WithWindow(form =>
            {
                Find<ToolStripTextBox>(form, "txtFind").Text = "rep";
                Click(form, "btnFind");
                Pump(() => Status(form).StartsWith("Results"));

                Assert.Equal(new[] { "● disk1", "", "/data/docs", "report.txt" }, Lines(form));
                Assert.Equal("Results: 1", Status(form));
            });
        }

        [Fact]
        public void OptionsAndDepthAreSavedOnClosingAndReadBack()
        {
            WithWindow(form =>
            {
                Click(form, "miEmptyFolders");
                Click(form, "miFileSize");
                Click(form, "miDarkMode");
                // Index 2 is the depth 2 item, as the items run 0, 1, 2, 3 and All.
                Find<ToolStripMenuItem>(form, "miDepth").DropDownItems[2].PerformClick();
                form.Bounds = new Rectangle(10, 20, 640, 480);
            });
            // The values are then overwritten with their opposites, so ReadSet must bring back
            // what closing wrote.
            Program.ListEmptyFolders = Program.ListFileSize = true;
            Program.DarkMode = false;
            Program.ScanDepth = 255;

            ReadSet();

            Assert.Equal(new[] { false, false, true }, new[] { Program.ListEmptyFolders, Program.ListFileSize, Program.DarkMode });
            Assert.Equal(2, Program.ScanDepth);
            Assert.Equal(new Rectangle(10, 20, 640, 480), Program.FormBounds);
        }

        [Fact]
        public void SendToSwitchMakesTheShortcutAndRemovesIt()
        {
            WithWindow(form =>
            {
                // Each click flips the shortcut, so the second click undoes the first.
                Click(form, "miSendTo");
                Assert.True(Program.SendToEnabled(false));

                Click(form, "miSendTo");
                Assert.False(File.Exists(Program.SendToPath));
            });
        }

        [Fact]
        public void DeviceArrivalRebuildsTheDrivePicker()
        {
            WithWindow(form =>
            {
                ToolStripItemCollection drives = Find<ToolStripDropDownButton>(form, "btnDrives").DropDownItems;
                int count = drives.Count;
                // The picker is emptied first so only a rebuild can restore the count.
                drives.Clear();
                // A header with device type 2 and drive mask 4 (drive C) is sent with the message
                // codes that the arrival case in PelrimexTests uses.
                IntPtr header = Marshal.AllocHGlobal(16);
                Marshal.WriteInt32(header, 4, 2);
                Marshal.WriteInt32(header, 12, 4);

                var m = Message.Create(form.Handle, 0x219, (IntPtr)0x8000, header);
                Raise(form, "WndProc", m);
                Marshal.FreeHGlobal(header);

                Assert.Equal(count, drives.Count);
                Assert.NotEqual(0, count);
            });
        }
    }
}
