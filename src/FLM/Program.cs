/*
 * Keeps the program's paths and settings in static fields, saves and loads the settings as a small
 * binary file, and picks the start mode. Main loads the settings first, so both modes see the
 * saved values. With arguments it runs a silent scan and returns; without them it sets up the
 * assembly resolver and runs the main form. WriteSet and ReadSet must keep the same field order
 * and sizes.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace FLM
{
   internal static class Program
   {
      #region Fields

      public static string DS;
      public static string DataPath;
      public static string SendToPath;
      public static string SettPath;
      public static string ListsPath;

      public static bool    Maximized;
      public static bool    ListEmptyFolders;
      public static bool    ListFileSize;
      public static bool    DarkMode;
      public static int     ScanDepth;
      public static Rectangle FormBounds;

      #endregion

      #region Static Constructor

      static Program()
      {
         // Each path below ends with DS, so file names can be appended directly.
         DS = Path.DirectorySeparatorChar.ToString();

         DataPath  = Application.StartupPath + DS + "Data" + DS;
         SettPath  = DataPath + "Settings" + DS;
         ListsPath = DataPath + "Lists" + DS;
         SendToPath = Environment.GetFolderPath(Environment.SpecialFolder.SendTo) + DS
            + Application.ProductName + ".lnk";

         // These defaults stay in effect when no settings file exists.
         Maximized        = false;
         ListEmptyFolders = true;
         ListFileSize     = true;
         DarkMode         = false;
         // 255 is the largest value WriteSet can store, because it writes ScanDepth in one byte.
         ScanDepth        = 255;
         FormBounds       = new Rectangle(200, 100, 800, 500);
      }

      #endregion

      #region Main
      public static void WriteSet()
      {
         // Retry loop: success breaks out, and on error Retry loops again while Cancel gives up.
         while(true)
         try
         {
            if(!Directory.Exists(SettPath))
               Directory.CreateDirectory(SettPath);

            using(BinaryWriter bw = new BinaryWriter(
                 new FileStream(SettPath
                     + Application.ProductName + " 1.3.0.0.dat", FileMode.Create, FileAccess.Write, FileShare.None)))
            {
               // The flags fill the low bits of one byte in array order, with Maximized in bit 0.
               // The defaults false, true, true, false give the byte 6.
               BitArray bit = new BitArray(new bool[] {Maximized
                  ,ListEmptyFolders
                  ,ListFileSize
                  ,DarkMode});

               byte[] data = new byte[1];
               bit.CopyTo(data, 0);
               bw.Write(data);

               // After the flag byte come X and Y as 4-byte ints, width and height as 2-byte
               // unsigned values, and ScanDepth as one byte, 14 bytes in all. A value outside its
               // target range makes Convert throw, which leads to the retry prompt.
               bw.Write(FormBounds.X);
               bw.Write(FormBounds.Y);
               bw.Write(Convert.ToUInt16(FormBounds.Width));
               bw.Write(Convert.ToUInt16(FormBounds.Height));
               bw.Write(Convert.ToByte(ScanDepth));
            }
            break;
         }
         catch(Exception err)
         {
            if(MessageBox.Show(err.Message, Application.ProductName
               ,MessageBoxButtons.RetryCancel, MessageBoxIcon.Error) == DialogResult.Cancel)
               break;
         }
      }

      private static void ReadSet()
      {
         while(true)
         try
         {
            // A missing folder or file is not an error, so the defaults stay.
            if(Directory.Exists(SettPath))
            {
               string file = SettPath + Application.ProductName;

               if(File.Exists(file + " 1.3.0.0.dat"))
               {
                  using(BinaryReader br = new BinaryReader(
                     new FileStream(file + " 1.3.0.0.dat", FileMode.Open, FileAccess.Read, FileShare.None)))
                  {
                     // A file too short for this layout throws EndOfStreamException into the retry
                     // prompt, and any fields read before that point are already assigned.
                     BitArray b = new BitArray(br.ReadBytes(1));

                     Maximized        = b[0];
                     ListEmptyFolders = b[1];
                     ListFileSize     = b[2];
                     DarkMode         = b[3];
                                   
                     FormBounds = new Rectangle(
                                    br.ReadInt32(),
                                    br.ReadInt32(),
                                    br.ReadUInt16(),
                                    br.ReadUInt16());

                     ScanDepth = br.ReadByte();
                  }
               }
            }
            break;
         }
         catch(Exception err)
         {
            if(MessageBox.Show(err.Message, Application.ProductName
               ,MessageBoxButtons.RetryCancel, MessageBoxIcon.Error) == DialogResult.Cancel)
               break;
         }
      }

      [STAThreadAttribute]
      private static void Main(string[] args)
      {
         Application.EnableVisualStyles();
         Application.SetCompatibleTextRenderingDefault(false);

         ReadSet();
         // Both modes read and write their lists here, so it must exist before either starts.
         Directory.CreateDirectory(ListsPath);

         // Any argument selects the command-line mode, which skips both the main form and the
         // assembly resolver.
         if(args.Length != 0)
            SilentScan(args);
         else
         {
            EmbeddedAssembly.Load("FLM.Interop.IWshRuntimeLibrary.dll", "Interop.IWshRuntimeLibrary.dll");
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);

            Application.Run(new FormFLM());
         }
      }

      private static void SilentScan(string[] args)
      {
         // The tray icon shows activity while Run blocks this thread, and it is hidden once Run
         // returns.
         NotifyIcon ni = new NotifyIcon();
         ni.Icon = Properties.Resources.flm64;
         ni.Text = "Creating file list";
         ni.Visible = true;

         new SilentScanner(args).Run();

         ni.Visible = false;
      }

      public static bool SendToEnabled(bool err)
      {
         try
         {
            // CreateShortcut opens the shortcut at SendToPath. The result is true only when its
            // target is this executable's full path, compared ignoring case.
            return ((IWshRuntimeLibrary.IWshShortcut)
                    new IWshRuntimeLibrary.WshShellClass().CreateShortcut(SendToPath))
                    .TargetPath.Equals(Path.GetFullPath(Application.ExecutablePath), StringComparison.OrdinalIgnoreCase);
         }
         catch(Exception ex)
         {
            // err only decides whether the failure is shown; every failure returns false.
            if(err)
               MessageBox.Show(ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            return false;
         }
      }

      static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
      {
         // If EmbeddedAssembly.Get returns null, the load fails as usual.
         return EmbeddedAssembly.Get(args.Name);
      }
      #endregion
   }
}
