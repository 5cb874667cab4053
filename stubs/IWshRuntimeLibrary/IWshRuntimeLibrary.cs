// Stand-in for Windows Script Host (the COM interop IWshRuntimeLibrary), which cannot run here.
// It holds only the members FLM calls. A shortcut is kept as a plain file at the link's path that
// holds the target path.
using System.IO;

namespace IWshRuntimeLibrary
{
    public interface IWshShortcut
    {
        string TargetPath { get; set; }

        void Save();
    }

    public class WshShellClass
    {
        /// <summary>
        /// Reads the shortcut at the path when one is there; a new one has an empty target.
        /// </summary>
        public object CreateShortcut(string PathLink)
        {
            return new WshShortcut(PathLink, File.Exists(PathLink) ? File.ReadAllText(PathLink) : string.Empty);
        }
    }

    class WshShortcut : IWshShortcut
    {
        readonly string PathLink;

        public WshShortcut(string pathLink, string targetPath)
        {
            PathLink = pathLink;
            TargetPath = targetPath;
        }

        public string TargetPath { get; set; }

        public void Save()
        {
            File.WriteAllText(PathLink, TargetPath);
        }
    }
}
