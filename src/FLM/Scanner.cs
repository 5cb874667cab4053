/*
 * Builds a text list of files and folders for a set of chosen paths, reporting progress and
 * checking for cancellation through the BackgroundWorker handed to Start. The constructor starts a
 * timer on the creating thread that reports ProgressPath. Start lists loose files that share the
 * first file's folder, scans each chosen folder in turn, and stops the timer through TimerThread
 * before it returns. ScanStart walks the first four levels with nested loops and hands deeper
 * levels to the recursive Scan. The text accumulates in List and the totals in the public
 * counters.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace FLM
{
   sealed class Scanner : IDisposable
   {
      #region Fields

      BackgroundWorker Bgw;

      readonly StringComparison Case = StringComparison.OrdinalIgnoreCase;

      public bool Cancelled;
      public bool ListEmptyFolders;
      public bool ListFileSize;
      public bool TrimDrive;
      
      public int FileCount;
      public int FolderCount;
      public int EmptyFolderCount;

      /// <summary>
      /// The second argument is only the starting capacity; the builder grows past it as needed.
      /// </summary>
      public StringBuilder List = new StringBuilder(string.Empty, 65535);

      /// <summary>
      /// Progress is sent on a timer rather than once per folder, so the interface is updated at
      /// most about every 300 ms. It is stopped through TimerThread, the thread that made it, where
      /// it ticks.
      /// </summary>
      readonly Timer TimerPro = new Timer() { Interval = 300 };
      /// <summary>
      /// This is captured when the instance is created, so it holds the constructing thread's
      /// context, the thread on which the timer ticks.
      /// </summary>
      readonly System.Threading.SynchronizationContext TimerThread = System.Threading.SynchronizationContext.Current;
      /// <summary>
      /// Separator written between a file name and its size.
      /// </summary>
      const string SP = "     ";

      public List<string> Paths;
      public string ProgressPath = string.Empty;
      /// <summary>
      /// Holds the last path that was sent, so a tick reports only when ProgressPath has changed.
      /// </summary>
      public string LastProgressPath = string.Empty;

      public int ScanDepth;

      #endregion

      #region Constructor

      public Scanner(List<string> paths, int scanDepth, bool listEmptyFolders, bool listFileSize)
      {
         Paths = paths;
         ScanDepth = scanDepth;
         ListEmptyFolders = listEmptyFolders;
         ListFileSize = listFileSize;

         TimerPro.Tick += new EventHandler(TimerPro_Tick);
         TimerPro.Enabled = true;
      }

      #endregion

      #region Methods

      void TimerPro_Tick(object sender, EventArgs e)
      {
         // Both paths start empty, so ticks do nothing until the scan sets ProgressPath. By then
         // Start has already assigned Bgw.
         if (LastProgressPath != ProgressPath)
            Bgw.ReportProgress(0, LastProgressPath = ProgressPath);
      }

      public void Start(BackgroundWorker bgw)
      {
         Bgw = bgw;
         List<string> files = new List<string>();
         List<string> folders = new List<string>();
         string path = string.Empty;

         try
         {
            foreach(string file in Paths)
            {
               // Paths that no longer exist are skipped without a message.
               if (Directory.Exists(file) || File.Exists(file))
               {
                  if (PELRIMEX.IO.Paths.IsPathFolder(file))
                     folders.Add(file);
                  else
                  {
                     // The first file fixes the folder. Later files are kept only if they sit in
                     // that same folder, compared ignoring case, and the rest are dropped. For
                     // example, A\x.txt, B\y.txt and A\z.txt keep x and z under A.
                     if (path.Length == 0)
                     {
                        path = PELRIMEX.IO.Paths.GetDirectoryName(file);
                        files.Add(file);
                     }
                     else if (path.Equals(PELRIMEX.IO.Paths.GetDirectoryName(file), Case))
                        files.Add(file);
                  }
               }
            }

            int fileCount = files.Count;
            int folderCount = folders.Count;

            if (fileCount == 0)
            {
               // A single drive root such as "D:\" with no loose files sets TrimDrive. Every
               // folder line then drops its first two characters, so "D:\Music" is written as
               // "\Music".
               if (folderCount == 1 && folders[0].Length == 3 && folders[0][1] == Path.VolumeSeparatorChar)
                  TrimDrive = true;
            }
            else
            {
               // Loose files get one header line, their shared folder, and count as one folder.
               List.AppendLine(path);
               FolderCount++;
               FileCount += fileCount;

               if (ListFileSize)
               {
                  long size;

                  for (int i = 0; i < fileCount; i++)
                  {
                     List.Append(PELRIMEX.IO.Paths.GetFileName(files[i]));

                     try
                     {
                        // If the size cannot be read, the catch ends the line after the name alone.
                        size = new FileInfo(files[i]).Length;
                        List.Append(SP);

                        // Sizes step by 1000. For example, 999 gives "999 B", and 15360 gives "15
                        // KB" because integer division truncates. 2500000 gives "2.5 MB", 12345678
                        // gives "12.3 MB", 123456789 gives "123 MB" and 1234567890 gives "1.23
                        // GB". Numbers are formatted with the current culture.
                        if (size < 1000)
                        {
                           List.Append(size);
                           List.AppendLine(" B");
                        }
                        else if (size < 1000000)
                        {
                           List.Append(size / 1000);
                           List.AppendLine(" KB");
                        }
                        else if (size < 1000000000)
                        {
                           List.Append(size >= 100000000 ? 
                              (size / 1000000).ToString() :
                              ((decimal)size / 1000000).ToString(size < 10000000 ? "0.##" : "0.#"));
                           List.AppendLine(" MB");
                        }
                        else
                        {
                           List.Append(((decimal)size / 1000000000).ToString(size < 10000000000 ? "0.##" : "0.#"));
                           List.AppendLine(" GB");
                        }
                     }
                     catch { List.AppendLine(); }
                  }
               }
               else
                  for (int i = 0; i < fileCount; i++)
                     List.AppendLine(PELRIMEX.IO.Paths.GetFileName(files[i]));
            }

            if (folderCount > 0)
            {
               // A blank line separates the loose files from the first folder and each folder from
               // the next.
               if (fileCount > 0)
                  List.AppendLine();

               ScanStart(new DirectoryInfo(folders[0]));

               for (int i = 1; i < folderCount; i++)
               {
                  List.AppendLine();
                  ScanStart(new DirectoryInfo(folders[i]));
               }
            }

            // Send runs the disable on the thread held in TimerThread, where the timer lives, and
            // waits until that is done.
            TimerThread.Send(delegate { TimerPro.Enabled = false; }, null);
            // Cancellation leaves the partial list in place and is reported through Cancelled.
            if (Bgw.CancellationPending)
               Cancelled = true;
         }
         catch(Exception ex)
         {
            // The timer is stopped on failure as well, before the message is shown.
            TimerThread.Send(delegate { TimerPro.Enabled = false; }, null);
            MessageBox.Show(ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
         }
      }

      /// <summary>
      /// Lists the root of a scan: a header line with the folder path, then one line per file. A
      /// folder without files is written as a bare header when ListEmptyFolders is set; otherwise
      /// it is only counted in EmptyFolderCount. Errors from GetFiles go up to the caller.
      /// </summary>
      void ListFilesFirst(DirectoryInfo d)
      {
         FileInfo[] files = d.GetFiles();
         int count = files.Length;

         if (count > 0)
         {
            List.AppendLine(TrimDrive ? d.FullName.Substring(2) : d.FullName);
            FolderCount++;
            FileCount += count;

            if (ListFileSize)
            {
               long size;

               for (int i = 0; i < count; i++)
               {
                  List.Append(files[i].Name);
                  List.Append(SP);
                  size = files[i].Length;

                  if (size < 1000)
                  {
                     List.Append(size);
                     List.AppendLine(" B");
                  }
                  else if (size < 1000000)
                  {
                     List.Append(size / 1000);
                     List.AppendLine(" KB");
                  }
                  else if (size < 1000000000)
                  {
                     List.Append(size >= 100000000 ?
                        (size / 1000000).ToString() :
                        ((decimal)size / 1000000).ToString(size < 10000000 ? "0.##" : "0.#"));
                     List.AppendLine(" MB");
                  }
                  else
                  {
                     List.Append(((decimal)size / 1000000000).ToString(size < 10000000000 ? "0.##" : "0.#"));
                     List.AppendLine(" GB");
                  }
               }
            }
            else
               for (int i = 0; i < count; i++)
                  List.AppendLine(files[i].Name);
         }
         else if (ListEmptyFolders)
         {
            List.AppendLine(TrimDrive ? d.FullName.Substring(2) : d.FullName);
            FolderCount++;
         }
         else
            EmptyFolderCount++;
      }

      /// <summary>
      /// Works like ListFilesFirst except that each header is preceded by a blank line. The root
      /// uses ListFilesFirst because Start already writes any separator it needs.
      /// </summary>
      void ListFiles(DirectoryInfo d)
      {
         FileInfo[] files = d.GetFiles();
         int count = files.Length;

         if (count > 0)
         {
            List.AppendLine();
            List.AppendLine(TrimDrive ? d.FullName.Substring(2) : d.FullName);
            FolderCount++;
            FileCount += count;

            if (ListFileSize)
            {
               long size;

               for (int i = 0; i < count; i++)
               {
                  List.Append(files[i].Name);
                  List.Append(SP);
                  size = files[i].Length;

                  if (size < 1000)
                  {
                     List.Append(size);
                     List.AppendLine(" B");
                  }
                  else if (size < 1000000)
                  {
                     List.Append(size / 1000);
                     List.AppendLine(" KB");
                  }
                  else if (size < 1000000000)
                  {
                     List.Append(size >= 100000000 ?
                        (size / 1000000).ToString() :
                        ((decimal)size / 1000000).ToString(size < 10000000 ? "0.##" : "0.#"));
                     List.AppendLine(" MB");
                  }
                  else
                  {
                     List.Append(((decimal)size / 1000000000).ToString(size < 10000000000 ? "0.##" : "0.#"));
                     List.AppendLine(" GB");
                  }
               }
            }
            else
               for (int i = 0; i < count; i++)
                  List.AppendLine(files[i].Name);
         }
         else if (ListEmptyFolders)
         {
            List.AppendLine();
            List.AppendLine(TrimDrive ? d.FullName.Substring(2) : d.FullName);
            FolderCount++;
         }
         else
            EmptyFolderCount++;
      }

      private void ScanStart(DirectoryInfo d)
      {
         try
         {
            ListFilesFirst(d);

            // ScanDepth counts levels below the root. A value of 0 lists the root only, 1 adds its
            // subfolders, and 2 and 3 add one more level each. Any value of 4 or more hands each
            // level-4 folder to Scan, which goes all the way down, so depths 4 and 255 give the
            // same list.
            if (ScanDepth > 0)
            {
               DirectoryInfo[] sd0 = d.GetDirectories();

               for (int i0 = 0; i0 < sd0.Length; i0++)
               {
                  // A cancel returns from this whole root, leaving the loops at every level. Start
                  // still calls ScanStart for any further roots, and each lists its own files
                  // before its first check returns.
                  if (Bgw.CancellationPending)
                     return;

                  // Progress is updated only for the first four levels. While Scan works below a
                  // level-4 folder, the reported path stays on that folder.
                  ProgressPath = sd0[i0].FullName;
                  // Each subfolder has its own try, so a folder that cannot be read is skipped
                  // along with its subtree while its siblings carry on.
                  try
                  {
                     ListFiles(sd0[i0]);

                     if (ScanDepth > 1)
                     {
                        DirectoryInfo[] sd1 = sd0[i0].GetDirectories();

                        for (int i1 = 0; i1 < sd1.Length; i1++)
                        {
                           if (Bgw.CancellationPending)
                              return;

                           ProgressPath = sd1[i1].FullName;
                           try
                           {
                              ListFiles(sd1[i1]);

                              if (ScanDepth > 2)
                              {
                                 DirectoryInfo[] sd2 = sd1[i1].GetDirectories();

                                 for (int i2 = 0; i2 < sd2.Length; i2++)
                                 {
                                    if (Bgw.CancellationPending)
                                       return;

                                    ProgressPath = sd2[i2].FullName;
                                    try
                                    {
                                       ListFiles(sd2[i2]);

                                       if (ScanDepth > 3)
                                       {
                                          DirectoryInfo[] sd3 = sd2[i2].GetDirectories();

                                          for (int i3 = 0; i3 < sd3.Length; i3++)
                                          {
                                             if (Bgw.CancellationPending)
                                                return;

                                             ProgressPath = sd3[i3].FullName;
                                             Scan(sd3[i3]);
                                          }
                                       }
                                    }
                                    catch { }
                                 }
                              }
                           }
                           catch { }
                        }
                     }
                  }
                  catch { }
               }
            }
         }
         catch(Exception ex)
         {
            // Only failures on the root itself, in ListFilesFirst or its GetDirectories, reach
            // this message.
            MessageBox.Show(ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
         }
      }

      /// <summary>
      /// Depth-first: a folder's own files are listed before any of its subfolders. On cancel each
      /// level returns and its caller's loop checks again, so the recursion unwinds. A folder whose
      /// GetFiles or GetDirectories fails is dropped with the rest of its subtree, with no message.
      /// </summary>
      private void Scan(DirectoryInfo d)
      {
         try
         {
            ListFiles(d);

            DirectoryInfo[] di = d.GetDirectories();
            int fcount = di.Length;

            for (int i = 0; i < fcount; i++)
            {
               if (Bgw.CancellationPending)
                  return;

               Scan(di[i]);
            }
         }
         catch { }
      }

      /// <summary>
      /// Releases the list and path references; the counters can still be read.
      /// </summary>
      public void Dispose()
      {
         List = null;
         Paths = null;
      }
      #endregion
   }
}
