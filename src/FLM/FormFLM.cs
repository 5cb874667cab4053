/*
 * Runs the main window, which lists a folder tree or searches saved lists, one job at a time. A
 * picked drive, a chosen folder or a file drop goes through Scan, which builds a Scanner. The find
 * box builds a Finder instead. Both run on the single BackgroundWorker: DoWork picks the job by
 * its type, and the completion handler shows the outcome and disposes the job. Settings items flip
 * flags on Program and call ShowSettings, closing writes the settings, and window messages pass
 * through DriveDetect, whose device events rebuild the drive picker.
 */
namespace FLM
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Text;
    using System.Windows.Forms;
    using PELRIMEX;
    using PELRIMEX.API;

    public class FormFLM : Form
    {
        /// <summary>
        /// Image names in the order of DriveType: Unknown, NoRootDirectory, Removable, Fixed,
        /// Network, CDRom, Ram.
        /// </summary>
        private static readonly string[] DriveImages = { "im_DriveUnknown", "im_DriveNoRoot",
            "im_DriveRemovable", "im_DriveFixed", "im_DriveNetwork", "im_DriveCD", "im_DriveRam" };

        /// <summary>
        /// Receives window messages only through the WndProc override below, which is what lets its
        /// device events rebuild the picker.
        /// </summary>
        private readonly DriveDetect Detect = new DriveDetect();
        /// <summary>
        /// Scanner and Finder are set only while their job runs; the completion handler takes the
        /// Scanner branch whenever Scanner is not null, so each is reset to null after use.
        /// </summary>
        private Scanner Scanner;
        private Finder Finder;
        /// <summary>
        /// Text of the last finished scan, which Save writes; search results never replace it, and
        /// Save stays disabled until a scan has finished.
        /// </summary>
        private string LastList;

        private ToolStrip tsMain;
        private ToolStripDropDownButton btnDrives;
        private ToolStripButton btnSelectFolder;
        private ToolStripButton btnCancel;
        private ToolStripButton btnSave;
        private ToolStripButton btnOpenFolder;
        private ToolStrip tsFind;
        private ToolStripTextBox txtFind;
        private ToolStripComboBox cboMode;
        private ToolStripButton btnFind;
        private ToolStripDropDownButton btnSettings;
        private ToolStripMenuItem miEmptyFolders;
        private ToolStripMenuItem miFileSize;
        private ToolStripMenuItem miDepth;
        private ToolStripMenuItem miDarkMode;
        private ToolStripMenuItem miSendTo;
        private ToolStripDropDownButton btnAbout;
        private ToolStripMenuItem miHelp;
        private ToolStripMenuItem miAbout;
        private TextBox txtList;
        private StatusStrip ssMain;
        private ToolStripStatusLabel lblStatus;
        private BackgroundWorker bgw;

        public FormFLM()
        {
            this.InitializeComponent();

            this.Text = Application.ProductName;
            this.Icon = FLM.Properties.Resources.flm64;
            // Every strip and drop-down renders through ColorTable, which follows Program.DarkMode.
            ToolStripManager.Renderer = new ToolStripProfessionalRenderer(new ColorTable());

            // The depths that Scanner honours; 255 scans the whole tree.
            foreach (int depth in new[] { 0, 1, 2, 3, 255 })
                this.miDepth.DropDownItems.Add(new ToolStripMenuItem(depth == 255 ? "All" : depth.ToString(),
                    null, this.miDepthItem_Click) { Tag = depth });

            this.Detect.DeviceArrived += new DriveDetectEventHandler(this.Detect_DeviceChanged);
            this.Detect.DeviceRemoved += new DriveDetectEventHandler(this.Detect_DeviceChanged);
            this.LoadDrives();
        }

        /// <summary>
        /// One picker entry per ready drive, showing its image, label and name.
        /// </summary>
        private void LoadDrives()
        {
            // Cleared first so a rebuild after a device event does not leave duplicate entries.
            this.btnDrives.DropDownItems.Clear();

            // Drives whose IsReady is false are left out and appear only after a later rebuild.
            foreach (DriveInfo drive in DriveInfo.GetDrives())
                if (drive.IsReady)
                {
                    // The cast indexes DriveImages by the DriveType value, which runs from 0 to 6
                    // in the array's order; a Fixed drive (3) gets im_DriveFixed.
                    var data = new DriveData(drive, DriveImages[(int)drive.DriveType]);
                    this.btnDrives.DropDownItems.Add(new ToolStripMenuItem(data.Label + " (" + data.Name + ")",
                        data.Im, this.Drive_Click) { Tag = data });
                }
        }

        /// <summary>
        /// The scanner is created here on the window's thread, where its progress timer ticks.
        /// </summary>
        private void Scan(string[] paths)
        {
            // A drop or click while a job runs is ignored; RunWorkerAsync would throw on a busy
            // worker.
            if (this.bgw.IsBusy)
                return;

            // Depth and both list flags are passed by value now, so changing them in Settings
            // during a scan affects only the next scan.
            this.Scanner = new Scanner(new List<string>(paths),
                Program.ScanDepth, Program.ListEmptyFolders, Program.ListFileSize);
            this.btnCancel.Enabled = true;
            this.bgw.RunWorkerAsync(this.Scanner);
        }

        /// <summary>
        /// Redraws every setting from Program's state rather than from the item clicked, so it
        /// serves every toggle and the load. Depth items use Checked, matched against the int in
        /// each Tag.
        /// </summary>
        private void ShowSettings()
        {
            this.miEmptyFolders.Image = Check(Program.ListEmptyFolders);
            this.miFileSize.Image = Check(Program.ListFileSize);
            this.miDarkMode.Image = Check(Program.DarkMode);
            this.miSendTo.Image = Check(Program.SendToEnabled(false));

            foreach (ToolStripMenuItem item in this.miDepth.DropDownItems)
                item.Checked = (int)item.Tag == Program.ScanDepth;

            bool dark = Program.DarkMode;
            this.BackColor = dark ? ColorTable.LessDark : SystemColors.Control;
            this.txtList.BackColor = dark ? ColorTable.Dark : SystemColors.Window;
            this.txtList.ForeColor = this.txtFind.ForeColor = dark ? Color.Gainsboro : SystemColors.WindowText;
            this.txtFind.BackColor = dark ? ColorTable.MoreDim : SystemColors.Window;
            this.tsMain.Invalidate();
            this.tsFind.Invalidate();
            this.ssMain.Invalidate();
        }

        private static Image Check(bool on)
        {
            return on ? FLM.Properties.Resources.im_Check : FLM.Properties.Resources.im_NoCheck;
        }

        private void ShowAbout(bool help)
        {
            using (var form = new FormAbout(help))
                form.ShowDialog(this);
        }

        /// <summary>
        /// Every message goes to Detect first and then to the base handler, so drive events are
        /// seen while normal processing still takes place.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            this.Detect.WndProc(ref m);
            base.WndProc(ref m);
        }

        #region Events

        private void FormFLM_Load(object sender, EventArgs e)
        {
            // StartPosition is Manual, so these saved bounds are kept; they are set before
            // maximising so that restoring returns to them.
            this.Bounds = Program.FormBounds;

            if (Program.Maximized)
                this.WindowState = FormWindowState.Maximized;

            this.ShowSettings();
        }

        private void FormFLM_FormClosing(object sender, FormClosingEventArgs e)
        {
            Program.Maximized = this.WindowState == FormWindowState.Maximized;
            // A maximised or minimised window stores RestoreBounds, its normal-size rectangle,
            // rather than its current size.
            Program.FormBounds = this.WindowState == FormWindowState.Normal ? this.Bounds : this.RestoreBounds;
            // Settings reach the file only here; the toggles before this change memory alone.
            Program.WriteSet();
        }

        private void FormFLM_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F1)
                this.ShowAbout(true);
        }

        private void FormFLM_DragEnter(object sender, DragEventArgs e)
        {
            e.Effect = e.Data.GetDataPresent(DataFormats.FileDrop) ? DragDropEffects.Copy : DragDropEffects.None;
        }

        private void FormFLM_DragDrop(object sender, DragEventArgs e)
        {
            this.Scan((string[])e.Data.GetData(DataFormats.FileDrop));
        }

        private void Detect_DeviceChanged(object sender, DriveDetectEventArgs e)
        {
            this.LoadDrives();
        }

        private void Drive_Click(object sender, EventArgs e)
        {
            // The drive's name plus Program.DS gives the root path that is scanned.
            this.Scan(new[] { ((DriveData)((ToolStripItem)sender).Tag).Name + Program.DS });
        }

        private void btnSelectFolder_Click(object sender, EventArgs e)
        {
            using (var fbd = new FolderBrowserDialog())
                if (fbd.ShowDialog(this) == DialogResult.OK)
                    this.Scan(new[] { fbd.SelectedPath });
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // CancelAsync only sets a request that the running job must notice;
            // bgw_RunWorkerCompleted still runs and shows the cancelled status.
            this.bgw.CancelAsync();
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            using (var sfd = new SaveFileDialog())
            {
                sfd.Title = "Save file list";
                sfd.DefaultExt = "txt";
                sfd.Filter = "Text files (*.txt)|*.txt";
                sfd.InitialDirectory = Program.ListsPath;

                if (sfd.ShowDialog(this) == DialogResult.OK)
                    try
                    {
                        // The same encoding as the lists that SilentScanner writes.
                        File.WriteAllText(sfd.FileName, this.LastList, Encoding.Default);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
            }
        }

        private void btnOpenFolder_Click(object sender, EventArgs e)
        {
            PELRIMEX.Env.Run.OpenPath(Program.ListsPath, true);
        }

        private void btnFind_Click(object sender, EventArgs e)
        {
            if (this.bgw.IsBusy)
                return;

            // Casting the index works because cboMode holds the FindMode names in declaration
            // order; it holds while FindMode's values run 0, 1, 2 and so on.
            this.Finder = new Finder(new StrSearch(this.txtFind.Text), (FindMode)this.cboMode.SelectedIndex);
            this.btnCancel.Enabled = true;
            this.bgw.RunWorkerAsync(this.Finder);
        }

        private void txtFind_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                e.SuppressKeyPress = true;
                this.btnFind_Click(sender, e);
            }
        }

        private void miEmptyFolders_Click(object sender, EventArgs e)
        {
            Program.ListEmptyFolders = !Program.ListEmptyFolders;
            this.ShowSettings();
        }

        private void miFileSize_Click(object sender, EventArgs e)
        {
            Program.ListFileSize = !Program.ListFileSize;
            this.ShowSettings();
        }

        private void miDarkMode_Click(object sender, EventArgs e)
        {
            Program.DarkMode = !Program.DarkMode;
            this.ShowSettings();
        }

        private void miDepthItem_Click(object sender, EventArgs e)
        {
            Program.ScanDepth = (int)((ToolStripItem)sender).Tag;
            this.ShowSettings();
        }

        /// <summary>
        /// Switches the Send To shortcut: an existing one is deleted, else one to this executable is
        /// made.
        /// </summary>
        private void miSendTo_Click(object sender, EventArgs e)
        {
            try
            {
                if (Program.SendToEnabled(false))
                    File.Delete(Program.SendToPath);
                else
                {
                    var link = (IWshRuntimeLibrary.IWshShortcut)
                        new IWshRuntimeLibrary.WshShellClass().CreateShortcut(Program.SendToPath);
                    link.TargetPath = Application.ExecutablePath;
                    link.Save();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // Runs even after an error, so the mark shows whatever state the shortcut ended in.
            this.ShowSettings();
        }

        private void miAbout_Click(object sender, EventArgs e)
        {
            this.ShowAbout(sender == this.miHelp);
        }

        private void bgw_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on the worker thread. Anything that is not a Scanner is taken to be a Finder,
            // and each job gets the worker for progress and cancellation.
            if (e.Argument is Scanner scanner)
                scanner.Start((BackgroundWorker)sender);
            else
                ((Finder)e.Argument).Search((BackgroundWorker)sender);
        }

        private void bgw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            this.lblStatus.Text = (string)e.UserState;
        }

        /// <summary>
        /// Shows the list or the results, then disposes the job, which drops them.
        /// </summary>
        private void bgw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.btnCancel.Enabled = false;

            if (this.Scanner != null)
            {
                // Kept in LastList for Save even when the scan was cancelled.
                this.txtList.Text = this.LastList = this.Scanner.List.ToString();
                this.lblStatus.Text = this.Scanner.Cancelled ? "Scan cancelled" : string.Format(
                    "Folders: {0}   Files: {1}   Empty folders: {2}",
                    this.Scanner.FolderCount, this.Scanner.FileCount, this.Scanner.EmptyFolderCount);
                this.btnSave.Enabled = true;
                // Nulling the field matters: a later search's completion would otherwise take this
                // branch and show the old scan.
                this.Scanner.Dispose();
                this.Scanner = null;
            }
            else
            {
                this.txtList.Lines = this.Finder.Results.ToArray();
                // Cancelled wins over the limit. With CanScan false the search hit its cap; a list
                // of 1200 hits shows "Search stopped at 1000 results".
                this.lblStatus.Text = this.Finder.Cancelled ? "Search cancelled" : !this.Finder.CanScan
                    ? "Search stopped at " + this.Finder.ResultsCount + " results" : "Results: " + this.Finder.ResultsCount;
                this.Finder.Dispose();
                this.Finder = null;
            }
        }

        #endregion

        #region Designer

        /// <summary>
        /// Builds the controls and wires their events. The Fill text box is added first and tsMain
        /// last, so docking puts tsMain on top, tsFind under it and the status strip at the bottom,
        /// leaving the rest to the list. The list takes drops with the form's own handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.tsMain = new ToolStrip();
            this.btnDrives = new ToolStripDropDownButton();
            this.btnSelectFolder = new ToolStripButton();
            this.btnCancel = new ToolStripButton();
            this.btnSave = new ToolStripButton();
            this.btnOpenFolder = new ToolStripButton();
            this.tsFind = new ToolStrip();
            this.txtFind = new ToolStripTextBox();
            this.cboMode = new ToolStripComboBox();
            this.btnFind = new ToolStripButton();
            this.btnSettings = new ToolStripDropDownButton();
            this.miEmptyFolders = new ToolStripMenuItem();
            this.miFileSize = new ToolStripMenuItem();
            this.miDepth = new ToolStripMenuItem();
            this.miDarkMode = new ToolStripMenuItem();
            this.miSendTo = new ToolStripMenuItem();
            this.btnAbout = new ToolStripDropDownButton();
            this.miHelp = new ToolStripMenuItem();
            this.miAbout = new ToolStripMenuItem();
            this.txtList = new TextBox();
            this.ssMain = new StatusStrip();
            this.lblStatus = new ToolStripStatusLabel();
            this.bgw = new BackgroundWorker();
            this.tsMain.SuspendLayout();
            this.tsFind.SuspendLayout();
            this.ssMain.SuspendLayout();
            this.SuspendLayout();

            // tsMain
            this.tsMain.GripStyle = ToolStripGripStyle.Hidden;
            this.tsMain.Items.AddRange(new ToolStripItem[] {
                this.btnDrives, this.btnSelectFolder, this.btnCancel, this.btnSave, this.btnOpenFolder,
                new ToolStripSeparator(), this.btnSettings, this.btnAbout });
            this.tsMain.Name = "tsMain";

            // tsFind
            this.tsFind.GripStyle = ToolStripGripStyle.Hidden;
            this.tsFind.Items.AddRange(new ToolStripItem[] { this.txtFind, this.cboMode, this.btnFind });
            this.tsFind.Name = "tsFind";

            // btnDrives
            this.btnDrives.Image = FLM.Properties.Resources.im_DriveFixed;
            this.btnDrives.Name = "btnDrives";
            this.btnDrives.Text = "Drives";

            // btnSelectFolder
            this.btnSelectFolder.Image = FLM.Properties.Resources.im_SelectFolder;
            this.btnSelectFolder.Name = "btnSelectFolder";
            this.btnSelectFolder.Text = "Select folder";
            this.btnSelectFolder.Click += new EventHandler(this.btnSelectFolder_Click);

            // btnCancel
            this.btnCancel.Enabled = false;
            this.btnCancel.Image = FLM.Properties.Resources.im_Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);

            // btnSave
            this.btnSave.Enabled = false;
            this.btnSave.Image = FLM.Properties.Resources.im_Save;
            this.btnSave.Name = "btnSave";
            this.btnSave.Text = "Save";
            this.btnSave.Click += new EventHandler(this.btnSave_Click);

            // btnOpenFolder
            this.btnOpenFolder.Image = FLM.Properties.Resources.im_OpenFolder;
            this.btnOpenFolder.Name = "btnOpenFolder";
            this.btnOpenFolder.Text = "Open folder";
            this.btnOpenFolder.Click += new EventHandler(this.btnOpenFolder_Click);

            // txtFind
            this.txtFind.Name = "txtFind";
            // A minimum, as an auto-sized tool strip gives an empty text box no width under Mono.
            this.txtFind.TextBox.MinimumSize = new Size(200, 0);
            this.txtFind.KeyDown += new KeyEventHandler(this.txtFind_KeyDown);

            // cboMode
            this.cboMode.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboMode.Items.AddRange(Enum.GetNames(typeof(FindMode)));
            this.cboMode.Name = "cboMode";
            this.cboMode.SelectedIndex = 0;

            // btnFind
            this.btnFind.Image = FLM.Properties.Resources.im_Find;
            this.btnFind.Name = "btnFind";
            this.btnFind.Text = "Find";
            this.btnFind.Click += new EventHandler(this.btnFind_Click);

            // btnSettings
            this.btnSettings.DropDownItems.AddRange(new ToolStripItem[] {
                this.miEmptyFolders, this.miFileSize, this.miDepth, this.miDarkMode, this.miSendTo });
            this.btnSettings.Image = FLM.Properties.Resources.im_Settings;
            this.btnSettings.Name = "btnSettings";
            this.btnSettings.Text = "Settings";

            // miEmptyFolders
            this.miEmptyFolders.Name = "miEmptyFolders";
            this.miEmptyFolders.Text = "List empty folders";
            this.miEmptyFolders.Click += new EventHandler(this.miEmptyFolders_Click);

            // miFileSize
            this.miFileSize.Name = "miFileSize";
            this.miFileSize.Text = "List file size";
            this.miFileSize.Click += new EventHandler(this.miFileSize_Click);

            // miDepth
            this.miDepth.Image = FLM.Properties.Resources.im_Depth;
            this.miDepth.Name = "miDepth";
            this.miDepth.Text = "Scan depth";

            // miDarkMode
            this.miDarkMode.Name = "miDarkMode";
            this.miDarkMode.Text = "Dark mode";
            this.miDarkMode.Click += new EventHandler(this.miDarkMode_Click);

            // miSendTo
            this.miSendTo.Name = "miSendTo";
            this.miSendTo.Text = "Send To";
            this.miSendTo.Click += new EventHandler(this.miSendTo_Click);

            // btnAbout
            this.btnAbout.DropDownItems.AddRange(new ToolStripItem[] { this.miHelp, this.miAbout });
            this.btnAbout.Image = FLM.Properties.Resources.im_About;
            this.btnAbout.Name = "btnAbout";
            this.btnAbout.Text = "?";

            // miHelp
            this.miHelp.Name = "miHelp";
            this.miHelp.ShortcutKeyDisplayString = "F1";
            this.miHelp.Text = "Help";
            this.miHelp.Click += new EventHandler(this.miAbout_Click);

            // miAbout
            this.miAbout.Image = FLM.Properties.Resources.im_About;
            this.miAbout.Name = "miAbout";
            this.miAbout.Text = "About";
            this.miAbout.Click += new EventHandler(this.miAbout_Click);

            // txtList
            this.txtList.AllowDrop = true;
            this.txtList.Dock = DockStyle.Fill;
            this.txtList.Font = new Font(FontFamily.GenericMonospace, 9F);
            this.txtList.Multiline = true;
            this.txtList.Name = "txtList";
            this.txtList.ReadOnly = true;
            this.txtList.ScrollBars = ScrollBars.Both;
            this.txtList.WordWrap = false;
            this.txtList.DragDrop += new DragEventHandler(this.FormFLM_DragDrop);
            this.txtList.DragEnter += new DragEventHandler(this.FormFLM_DragEnter);

            // ssMain
            this.ssMain.Items.AddRange(new ToolStripItem[] { this.lblStatus });
            this.ssMain.Name = "ssMain";

            // lblStatus
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Spring = true;
            this.lblStatus.Text = "Ready";
            this.lblStatus.TextAlign = ContentAlignment.MiddleLeft;

            // bgw
            this.bgw.WorkerReportsProgress = true;
            this.bgw.WorkerSupportsCancellation = true;
            this.bgw.DoWork += new DoWorkEventHandler(this.bgw_DoWork);
            this.bgw.ProgressChanged += new ProgressChangedEventHandler(this.bgw_ProgressChanged);
            this.bgw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.bgw_RunWorkerCompleted);

            // FormFLM
            this.AllowDrop = true;
            this.ClientSize = new Size(784, 461);
            this.Controls.Add(this.txtList);
            this.Controls.Add(this.ssMain);
            this.Controls.Add(this.tsFind);
            this.Controls.Add(this.tsMain);
            this.KeyPreview = true;
            this.Name = "FormFLM";
            this.StartPosition = FormStartPosition.Manual;
            this.DragDrop += new DragEventHandler(this.FormFLM_DragDrop);
            this.DragEnter += new DragEventHandler(this.FormFLM_DragEnter);
            this.FormClosing += new FormClosingEventHandler(this.FormFLM_FormClosing);
            this.KeyDown += new KeyEventHandler(this.FormFLM_KeyDown);
            this.Load += new EventHandler(this.FormFLM_Load);
            this.tsMain.ResumeLayout(false);
            this.tsMain.PerformLayout();
            this.tsFind.ResumeLayout(false);
            this.tsFind.PerformLayout();
            this.ssMain.ResumeLayout(false);
            this.ssMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
