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
         // Keeps only the letter and colon, for example "C:\" becomes "C:".
         Name  = drive.Name.Substring(0,2);
         Im    = (Image)Properties.Resources.ResourceManager.GetObject(im);
      }
   }
}
