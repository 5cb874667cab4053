using System.Drawing;
using System.IO;

namespace FLM
{
   /// <summary>
   /// One drive as shown in the drive picker: its volume label, its letter with colon, and an image
   /// looked up by resource name.
   /// </summary>
   sealed class DriveData
   {
      public string Label;
      public string Name;
      public Image Im;

      public DriveData(DriveInfo drive, string im)
      {
         Label = drive.VolumeLabel;
         // Drops the trailing separator, for example "C:\" becomes "C:" and "/" becomes "", so the
         // root is always the name followed by the separator.
         Name  = drive.Name.TrimEnd(Path.DirectorySeparatorChar);
         Im    = (Image)Properties.Resources.ResourceManager.GetObject(im);
      }
   }
}
