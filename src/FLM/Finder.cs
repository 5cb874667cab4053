using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Windows.Forms;
using PELRIMEX;
using PELRIMEX.IO;

namespace FLM
{
	/// <summary>
	/// Mode of search (results type).
	/// </summary>
	enum FindMode
	{
		/// <summary>
		/// Files
		/// </summary>
		Files,
		/// <summary>
		/// Folders
		/// </summary>
		Folders,
		/// <summary>
		/// Subfolders
		/// </summary>
		Subfolders
	}

	/// <summary>
	/// Finder for TreeView.
	/// </summary>
	internal sealed class Finder : IDisposable
	{
		#region Constructor
		/// <summary>
		/// Constructor of <see cref="Finder"/>.
		/// </summary>
		/// <param name="ss">String request to find</param>
		/// <param name="fm">Mode of search</param>
		public Finder(StrSearch ss, FindMode fm)
		{
			Ss = ss;
			Fm = fm;
		}
		#endregion

		#region Results
		/// <summary>
		/// Count of the results.
		/// </summary>
		public int ResultsCount = 0;
		/// <summary>
		/// List of the results.
		/// </summary>
		public List<string> Results = new List<string>();
		/// <summary>
		/// Boolean value indicating if the finder did not found too many results
		/// and can continue its search.
		/// </summary>
		public bool CanScan = true;
		/// <summary>
		/// Boolean value indicating if the search is cancelled.
		/// </summary>
		public bool Cancelled = false;
		#endregion

		#region Begin search
		/// <summary>
		/// Max results to stop the research if exceeded.
		/// </summary>
		private readonly int MaxResults = 999;
		/// <summary>
		/// Begin search.
		/// </summary>
		/// <param name="bgw">BackgroundWorker that calls this method</param>
		public void Search(BackgroundWorker bgw)
		{
			// The worker is kept so each search loop can poll CancellationPending before opening
			// the next listing.
			Bgw = bgw;
			try {
				Lists = Directory.GetFiles(Program.ListsPath, "*.txt");
				switch (Fm) {
					case FindMode.Files:
						SearchFiles();
						break;
					case FindMode.Folders:
						SearchFolders();
						break;
					case FindMode.Subfolders:
						SearchSubfolders();
						break;
				}
				// Cancellation is reported only after the loop breaks, so results already gathered
				// are kept.
				if (Bgw.CancellationPending) Cancelled = true;
			} catch (Exception ex) {
				MessageBox.Show(ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		#endregion

		#region Search files
		/// <summary>
		/// Search order: files, folders and list.
		/// </summary>
		private void SearchFiles()
		{
			string str;
			foreach (string item in Lists) {
				Lines = new();
				Folder = new();
				if (Bgw.CancellationPending) break;
				try {
					using (StreamReader r = new(File.Open(item, FileMode.Open, FileAccess.Read),
						Encoding.Default)) {
						while (!r.EndOfStream) {
							str = r.ReadLine();
							if (str.Length == 0) continue;
							// A line holding a separator char opens a new folder block; lines
							// without one are file entries of the current block.
							if (str.IndexOf(DSC) >= 0) {
								// KeptCount differing from ResultsCount means the previous block
								// gained matches, so it is kept with a blank line in front; blocks
								// without matches are dropped.
								if (KeptCount != ResultsCount) {
									Lines.Add(string.Empty);
									Lines.AddRange(Folder);
									KeptCount = ResultsCount;
								}
								// The folder line itself heads the block, so a kept block is that
								// line followed by its matching files.
								Folder = new() { str };
								continue;
							}
							if (Ss.IsMatch(str)) {
								Folder.Add(str);
								// The limit check happens after counting, so at most MaxResults +
								// 1 hits are collected (1000 with the default 999).
								if (++ResultsCount > MaxResults) {
									CanScan = false;
									break;
								}
							}
						}
					}
				} catch (Exception ex) {
					MessageBox.Show(ex.Message, Application.ProductName,
						MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				// Equal counters mean the last block of this listing had no new match; only
				// earlier kept blocks in Lines are written.
				if (KeptCount == ResultsCount) {
					if (Lines.Count > 0) {
						Results.Add("● " + Path.GetFileNameWithoutExtension(item));
						Results.AddRange(Lines);
						Results.Add(string.Empty);
					}
				} else {
					Results.Add("● " + Path.GetFileNameWithoutExtension(item));
					Results.AddRange(Lines);
					Results.Add(string.Empty);
					Results.AddRange(Folder);
					Results.Add(string.Empty);
					KeptCount = ResultsCount;
				}
				if (!CanScan) break;
			}
		}
		#endregion

		#region Search folders
		/// <summary>
		/// Search order: folders and list.
		/// </summary>
		private void SearchFolders()
		{
			string str;
			int lastKept;
			foreach (var item in Lists) {
				Lines = new();
				// lastKept indexes the last kept folder in Lines; -1 means none kept yet for this
				// listing.
				lastKept = -1;
				if (Bgw.CancellationPending) break;
				try {
					using (StreamReader r = new(File.OpenRead(item), Encoding.Default)) {
						while (!r.EndOfStream) {
							str = r.ReadLine();
							// Only the last path segment is matched in this mode, while subfolder
							// mode matches the whole line.
							if (str.Length == 0 || str.IndexOf(DSC) < 0 || !Ss.IsMatch(Paths.GetFileName(str)))
								continue;
							// A folder starting with the last kept path and a separator is nested
							// inside it and skipped, so only the outermost matching folder is
							// listed.
							if (lastKept >= 0) if (str.StartsWith(Lines[lastKept] + DSC)) continue;
							Lines.Add(str);
							lastKept++;
							if (++ResultsCount > MaxResults) {
								CanScan = false;
								break;
							}
						}
					}
				} catch (Exception ex) {
					MessageBox.Show(ex.Message, Application.ProductName,
						MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				if (lastKept > -1) {
					Results.Add("● " + Path.GetFileNameWithoutExtension(item));
					Results.AddRange(Lines);
					Results.Add(string.Empty);
				}
				if (!CanScan) break;
			}
		}
		#endregion

		#region Search subfolders
		/// <summary>
		/// Search order: subfolders and list.
		/// </summary>
		private void SearchSubfolders()
		{
			string str;
			foreach (string item in Lists) {
				Lines = new();
				if (Bgw.CancellationPending) break;
				try {
					using (StreamReader r = new(File.OpenRead(item), Encoding.Default)) {
						while (!r.EndOfStream) {
							str = r.ReadLine();
							if (str.Length == 0 || str.IndexOf(DSC) < 0 || !Ss.IsMatch(str))
								continue;
							Lines.Add(str);
							if (++ResultsCount > MaxResults) {
								CanScan = false;
								break;
							}
						}
					}
				} catch (Exception ex) {
					MessageBox.Show(ex.Message, Application.ProductName,
						MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				if (Lines.Count > 0) {
					Results.Add("● " + Path.GetFileNameWithoutExtension(item));
					Results.AddRange(Lines);
					Results.Add(string.Empty);
				}
				if (!CanScan) break;
			}
		}
		#endregion

		#region Privates
		/// <summary>
		/// Directory separator char.
		/// </summary>
		private readonly char DSC = Path.DirectorySeparatorChar;
		/// <summary>
		/// List of the folder.
		/// </summary>
		private List<string> Folder;
		/// <summary>
		/// List of the lines.
		/// </summary>
		private List<string> Lines;
		/// <summary>
		/// A list of all found file list.
		/// </summary>
		private string[] Lists;
		/// <summary>
		/// String search.
		/// </summary>
		private readonly StrSearch Ss;
		/// <summary>
		/// Find mode.
		/// </summary>
		private readonly FindMode Fm;
		/// <summary>
		/// BackgroundWorker that call the method.
		/// </summary>
		private BackgroundWorker Bgw;
		/// <summary>
		/// ResultsCount when the last folder block with matches was kept.
		/// </summary>
		private int KeptCount;
		#endregion

		#region Dispose
		public void Dispose()
		{
			// Results is nulled, so it must be read before Dispose.
			Results = null;
			Ss.Dispose();
		}
		#endregion
	}
}
