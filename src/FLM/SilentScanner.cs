/*
 * Runs a scan from command-line arguments with no main form, using the settings stored in Program,
 * and writes the results to text files. Run sorts the arguments into loose files, folders and
 * named lists. A plain path is scanned, an argument starting with the volume separator names a
 * drive by its label, and a "*" followed by a name asks for a separate list saved under that name.
 * Plain files and folders go into one list whose file is chosen in a save dialog; each named list
 * is then scanned on its own and written without asking. Listing follows Scanner's layout but
 * keeps no counts and cannot be cancelled.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace FLM
{
   sealed class SilentScanner
   {
      #region Fields

      /// <summary>
      /// The volume separator as a string, used to spot arguments that give a drive label.
      /// </summary>
      readonly string VSC;
      readonly StringComparison Case;

      public string[] Paths;
      public StringBuilder List;
      /// <summary>
      /// Set for each list; when true, folder lines lose their first two characters, the drive
      /// prefix.
      /// </summary>
      public bool TrimDrive;
      
      const string SP = "     ";

      #endregion

      #region Constructor
      public SilentScanner(string[] paths)
      {
         VSC = Path.VolumeSeparatorChar.ToString();
         Case = StringComparison.OrdinalIgnoreCase;
         Paths = paths;
      }
      #endregion
      #region Methods

      public void Run()
      {
         List<string> ownLists = new List<string>();
         List<string> files = new List<string>();
         List<string> folders = new List<string>();
         string path = string.Empty;

         string[] split;
         string volumeLabel;
         DriveInfo[] drives = null;
         // Only the first whole drive given, either by label or as a root path, is added to the
         // combined list; later ones are ignored.
         bool saveVol = true;

         try
         {
            foreach (string file in Paths)
            {
               // Splitting on "*" drops empty parts. So "D:\Photos*photos" gives "D:\Photos" and
               // "photos", while "D:\Photos*" gives just "D:\Photos".
               split = file.Split(new string[] { "*" }, StringSplitOptions.RemoveEmptyEntries);

               if(file.StartsWith(VSC))
               {
                  // Any error for one label argument is swallowed, and the next argument carries
                  // on.
                  try
                  {
                     // For ":Backup*weekly", split[0] is ":Backup" and the label is "Backup".
                     volumeLabel = split[0].Substring(1);

                     // Drives are listed once, on the first label argument, and reused for later
                     // ones.
                     if(drives == null)
                        drives = DriveInfo.GetDrives();

                     // The first ready drive whose label matches, ignoring case, is used and the
                     // search stops. A label that matches no ready drive adds nothing.
                     for(int i = 0; i < drives.Length; ++i)
                      if(drives[i].IsReady && string.Equals(drives[i].VolumeLabel, volumeLabel, Case))
                      {
                         if(split.Length == 2)
                         {
                           // Only names the path helper accepts are kept. The entry is stored as
                           // the drive root, "*" and the name, so the named-list loop later reads
                           // it in the same form as a path argument.
                           if(PELRIMEX.IO.Paths.IsValid(split[1]))
                              ownLists.Add(drives[i].Name + "*" + split[1]);                  
                         }
                         else if(saveVol && split.Length == 1)
                         {
                            folders.Add(drives[i].Name);
                            saveVol = false;
                         }
                         break;
                      }               
                  }
                  catch { }
               }
               else
               {
                  string fileOrPath = split[0];

                  // Directories are tested before files, using only the part before any "*".
                  if (Directory.Exists(fileOrPath))
                  {
                     // With exactly one name, the argument becomes a named list if the name is
                     // valid. Otherwise a folder that is not a drive root is always added, and a
                     // root such as "C:\" is added only as the first whole drive and only with no
                     // extra parts.
                     if (split.Length == 2)
                     {
                        if (PELRIMEX.IO.Paths.IsValid(split[1]))
                           ownLists.Add(file);               
                     }
                     else if (!(fileOrPath.Length == 3 && fileOrPath[1] == Path.VolumeSeparatorChar))
                        folders.Add(fileOrPath);
                     else if(saveVol && split.Length == 1)
                     {
                        folders.Add(fileOrPath);
                        saveVol = false;
                     }
                  }
                  else if (File.Exists(fileOrPath))
                  {
                     // As in Scanner, only files in the same folder as the first file are kept,
                     // compared ignoring case.
                     if (path.Length == 0)
                     {
                        path = PELRIMEX.IO.Paths.GetDirectoryName(fileOrPath);
                        files.Add(fileOrPath);
                     }
                     else if (path.Equals(PELRIMEX.IO.Paths.GetDirectoryName(fileOrPath), Case))
                        files.Add(fileOrPath);
                  }
               }
            }

            int fileCount = files.Count;
            int folderCount  = folders.Count;

            if (fileCount == 0)
            {
               // As in Scanner, a single drive root such as "C:\" turns on TrimDrive, so listed
               // paths lose their "C:" prefix.
               if (folderCount == 1 && folders[0].Length == 3 && folders[0][1] == Path.VolumeSeparatorChar)
                  TrimDrive = true;
            }

            // With nothing to list, the dialog is skipped and only the named lists are written.
            if (fileCount > 0 || folderCount > 0)
            {              
               SaveFileDialog sfd = new SaveFileDialog();
               sfd.Title = "Save file list";
               sfd.DefaultExt = "txt";
               sfd.Filter = "Text files (*.txt)|*.txt";
               sfd.InitialDirectory = Program.ListsPath;
               // Cancelling the dialog returns at once, so no named list is written either.
               if(sfd.ShowDialog() == DialogResult.OK)
               {
                  // The capacity is only a starting size; the builder grows as needed.
                  List = new StringBuilder(string.Empty, 65535);
               
                  if (fileCount > 0)
                  {
                     // Loose files share one header line: the folder of the first file.
                     List.AppendLine(path);

                     if(Program.ListFileSize)
                     {
                       long size;

                       for (int i = 0; i < fileCount; i++)
                       {
                          List.Append(PELRIMEX.IO.Paths.GetFileName(files[i]));

                          // A file whose size cannot be read still gets its name on a line of its
                          // own, without a size.
                          try
                          {
                             size = new FileInfo(files[i]).Length;
                             List.Append(SP);

                             // Sizes step by 1000 as in Scanner. For example, 15360 bytes gives
                             // "15 KB", 2500000 gives "2.5 MB", 12345678 gives "12.3 MB" and
                             // 1234567890 gives "1.23 GB".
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
                     // A blank line separates the loose files from the first folder and each
                     // folder from the next.
                     if (fileCount > 0)
                        List.AppendLine();

                     ScanStart(new DirectoryInfo(folders[0]));

                     for (int i = 1; i < folderCount; i++)
                     {
                        List.AppendLine();
                        ScanStart(new DirectoryInfo(folders[i]));
                     }
                  }

                  // Only the combined list uses the dialog's path; the named lists below work out
                  // their own.
                  Write(sfd.FileName);         
               }
               else
                  return;                        
            }

            foreach(string file in ownLists)
            {
               // Each entry is "root*name", so split[1] is the list name.
               split = file.Split(new string[] { "*" }, StringSplitOptions.RemoveEmptyEntries);
               // A source such as "C:\*name" gives the drive root "C:\" as split[0], which is
               // trimmed here as well.
               TrimDrive = split[0].Length == 3 && split[0][1] == Path.VolumeSeparatorChar;
               // Each named list starts from an empty builder, so nothing from the combined list
               // or an earlier named list carries over.
               List = new StringBuilder(String.Empty, 65535);

               ScanStart(new DirectoryInfo(split[0]));

               // A name containing a directory separator is used as a path; otherwise the file
               // goes into ListsPath. ".txt" is always added, so "weekly" becomes ListsPath plus
               // "weekly.txt" and "D:\out\weekly" becomes "D:\out\weekly.txt".
               Write((split[1].Contains(Path.DirectorySeparatorChar.ToString()) ? split[1] : Program.ListsPath + split[1]) + ".txt");
            }
         }
         catch (Exception ex)
         {
            // An error that is not caught lower down, including one on a scan root, ends the whole
            // run after this message, so later lists are not written.
            MessageBox.Show(ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
         }
      }

      /// <summary>
      /// Writes the root header and its files. An empty root appears as a bare header only when
      /// ListEmptyFolders is set, and nothing is counted.
      /// </summary>
      void ListFilesFirst(DirectoryInfo d)
      {
         FileInfo[] files = d.GetFiles();
         int count = files.Length;

         if (count > 0)
         {
            List.AppendLine(TrimDrive ? d.FullName.Substring(2) : d.FullName);

            if (Program.ListFileSize)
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
         else if (Program.ListEmptyFolders)
            List.AppendLine(TrimDrive ? d.FullName.Substring(2) : d.FullName);
      }

      /// <summary>
      /// Works like ListFilesFirst, but with a blank line before each header to separate folders.
      /// </summary>
      void ListFiles(DirectoryInfo d)
      {
         FileInfo[] files = d.GetFiles();
         int count = files.Length;

         if (count > 0)
         {
            List.AppendLine();
            List.AppendLine(TrimDrive ? d.FullName.Substring(2) : d.FullName);

            if (Program.ListFileSize)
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
         else if (Program.ListEmptyFolders)
         {
            List.AppendLine();
            List.AppendLine(TrimDrive ? d.FullName.Substring(2) : d.FullName);
         }
      }

      private void ScanStart(DirectoryInfo d)
      {
         // There is no try here, so an error reading the root goes up to Run.
         ListFilesFirst(d);

         // A depth of 0 lists the root only, 1 to 3 add that many levels, and 4 or more scan the
         // whole tree through Scan.
         if (Program.ScanDepth > 0)
         {
            DirectoryInfo[] sd0 = d.GetDirectories();

            for (int i0 = 0; i0 < sd0.Length; i0++)
            {
               // A subfolder that fails is skipped along with its subtree, while its siblings
               // carry on.
               try
               {
                  ListFiles(sd0[i0]);

                  if (Program.ScanDepth > 1)
                  {
                     DirectoryInfo[] sd1 = sd0[i0].GetDirectories();

                     for (int i1 = 0; i1 < sd1.Length; i1++)
                     {
                        try
                        {
                           ListFiles(sd1[i1]);

                           if (Program.ScanDepth > 2)
                           {
                              DirectoryInfo[] sd2 = sd1[i1].GetDirectories();

                              for (int i2 = 0; i2 < sd2.Length; i2++)
                              {
                                 try
                                 {
                                    ListFiles(sd2[i2]);

                                    if (Program.ScanDepth > 3)
                                    {
                                       DirectoryInfo[] sd3 = sd2[i2].GetDirectories();

                                       for (int i3 = 0; i3 < sd3.Length; i3++)
                                          Scan(sd3[i3]);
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

      /// <summary>
      /// Recursive and depth-first, with no depth limit and no cancel. Any error drops the rest of
      /// this folder's subtree with no message.
      /// </summary>
      private void Scan(DirectoryInfo d)
      {
         try
         {
            ListFiles(d);
            DirectoryInfo[] di = d.GetDirectories();
            int fcount = di.Length;
            
            for (int i = 0; i < fcount; i++)         
               Scan(di[i]);
         }
         catch { }
      }

      /// <summary>
      /// Retry loop around writing the list; Cancel gives up and the list is not saved.
      /// </summary>
      void Write(string file)
      {
         while (true)
         try
         {
            // File.Create replaces any existing file at that path, and the text is encoded with
            // Encoding.Default.
            using (StreamWriter sw = 
               new StreamWriter(File.Create(file), Encoding.Default))
            {
               sw.Write(List.ToString());
               // The break leaves the using block, so the writer is disposed and flushed before
               // the loop ends.
               break;
            }
         }
         catch (Exception er)
         {
            if (MessageBox.Show(er.Message, Application.ProductName
               , MessageBoxButtons.RetryCancel, MessageBoxIcon.Error) == DialogResult.Cancel)
               break;
         }      
      }
      #endregion
   }
}
