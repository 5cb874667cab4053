using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// Program keeps its settings in static fields, so no two tests may run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FLM.Tests
{
    /// <summary>
    /// Points Program's folders into a new temporary folder and sets its options back to their
    /// defaults, so that each test starts as a fresh install of FLM would.
    /// </summary>
    public abstract class Sandbox : IDisposable
    {
        protected static readonly string DS = Program.DS;
        protected readonly string Root = Path.Combine(Path.GetTempPath(), "flm-" + Guid.NewGuid().ToString("N"));

        protected Sandbox()
        {
            Program.DataPath = Root + DS + "Data" + DS;
            Program.SettPath = Program.DataPath + "Settings" + DS;
            Program.ListsPath = Program.DataPath + "Lists" + DS;
            Program.SendToPath = Root + DS + "FLM.lnk";
            Directory.CreateDirectory(Program.ListsPath);

            Program.Maximized = false;
            Program.ListEmptyFolders = true;
            Program.ListFileSize = true;
            Program.DarkMode = false;
            Program.ScanDepth = 255;
            Program.FormBounds = new Rectangle(200, 100, 800, 500);
        }

        public void Dispose()
        {
            Directory.Delete(Root, true);
        }

        /// <summary>
        /// A file of the given size below Root; large sizes stay sparse on disk.
        /// </summary>
        protected void MakeFile(string relative, long size)
        {
            string path = Root + DS + relative;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (var fs = File.Create(path))
                fs.SetLength(size);
        }

        protected string MakeDir(string relative)
        {
            return Directory.CreateDirectory(Root + DS + relative).FullName;
        }

        protected static void MakeList(string name, params string[] lines)
        {
            File.WriteAllLines(Program.ListsPath + name + ".txt", lines);
        }

        protected static BackgroundWorker Worker(bool cancelled)
        {
            var bgw = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
            if (cancelled)
                bgw.CancelAsync();
            return bgw;
        }

        /// <summary>
        /// Program.ReadSet, as Program.Main calls it at start.
        /// </summary>
        protected static void ReadSet()
        {
            typeof(Program).GetMethod("ReadSet", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
        }

        /// <summary>
        /// One thread for every window of the run: under Mono, Windows Forms hands a background
        /// worker's completion to the first thread that made a control, so a later one never gets it.
        /// </summary>
        static readonly BlockingCollection<Action> UiWork;

        static Sandbox()
        {
            var queue = new BlockingCollection<Action> { () => new Control().Dispose() };
            var thread = new Thread(() => { foreach (Action work in queue.GetConsumingEnumerable()) work(); });
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            UiWork = queue;
        }

        /// <summary>
        /// Runs the body on the window thread; Pump drives its message loop.
        /// </summary>
        protected static void OnUiThread(Action body)
        {
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                UiWork.Add(() => { try { body(); } catch (Exception ex) { error = ex; } done.Set(); });
                done.Wait();
            }
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
        }

        /// <summary>
        /// Once the next "Save file list" dialog opens on this thread, types the name into it and
        /// clicks its Save button.
        /// </summary>
        protected static void AnswerSaveDialog(string name)
        {
            var timer = new System.Windows.Forms.Timer { Interval = 100, Enabled = true };
            timer.Tick += (s, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "Save file list");
                if (dialog == null)
                    return;
                timer.Dispose();
                Control[] controls = dialog.Controls.Cast<Control>().ToArray();
                controls.First(c => c.GetType() == typeof(ComboBox) && c.Text.Length == 0).Text = name;
                controls.OfType<Button>().First(b => b.Text == "Save").PerformClick();
            };
        }

        protected static void Pump(Func<bool> done)
        {
            DateTime end = DateTime.Now.AddSeconds(30);
            while (!done())
            {
                Assert.True(DateTime.Now < end, "timed out");
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }
    }
}
