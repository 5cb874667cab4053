/*
 * Turns Windows device-change messages into DeviceArrived and DeviceRemoved events whose argument
 * carries a drive root such as "E:\". Nothing is hooked automatically: the owning form must pass
 * each message from its own window procedure to WndProc, which keeps only volume arrivals and
 * removals and maps the unit bit mask to a letter through GetDrive.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace PELRIMEX.API
{
    public class DriveDetectEventArgs : EventArgs
    {
        public string Drive = String.Empty;
        public DriveDetectEventArgs() : base() { }
    }
    /// <summary>
    /// Class used to detect new connected/disconnected drives
    /// </summary>
    public class DriveDetect
    {
        private const int WM_DEVICECHANGE = 0x0219,
                            DBT_DEVICEARRIVAL = 0x8000,
                            DBT_DEVICEREMOVECOMPLETE = 0x8004,
                            DBT_DEVTYP_VOLUME = 0x00000002;
        /// <summary>
        /// Device drive added.
        /// </summary>
        public event DriveDetectEventHandler DeviceArrived;
        /// <summary>
        /// Device drive removed.
        /// </summary>
        public event DriveDetectEventHandler DeviceRemoved;
        /// <summary>
        /// You have to call this function to catch connect/disconnect (from your main form WindowsProc)
        /// </summary>
        /// <param name="m">Message Object</param>
        public void WndProc(ref Message m)
        {
            if (m.Msg == WM_DEVICECHANGE)
            {
                switch (m.WParam.ToInt32())
                {
                    case DBT_DEVICEARRIVAL:
                        // Offset 4 of the header at LParam holds the device type; only volume
                        // notifications become events, so other devices are ignored.
                        if (Marshal.ReadInt32(m.LParam, 4) == DBT_DEVTYP_VOLUME)
                        {
                            // The handler is copied to a local before the null test, so a
                            // subscriber leaving between the test and the call cannot leave a null
                            // delegate to invoke.
                            DriveDetectEventHandler d = DeviceArrived;
                            if (d != null)
                            {
                                DriveDetectEventArgs args = new DriveDetectEventArgs();
                                // The Bottom field of the structure read from LParam is used as
                                // the drive bit mask.
                                Rect r = (Rect)Marshal.PtrToStructure(m.LParam, typeof(Rect));
                                args.Drive = GetDrive(r.Bottom) + Path.VolumeSeparatorChar + Path.DirectorySeparatorChar;
                                d(this, args);
                            }
                        }
                        break;
                    case DBT_DEVICEREMOVECOMPLETE:
                        if (Marshal.ReadInt32(m.LParam, 4) == DBT_DEVTYP_VOLUME)
                        {
                            DriveDetectEventHandler d = DeviceRemoved;
                            if (d != null)
                            {
                                DriveDetectEventArgs args = new DriveDetectEventArgs();
                                Rect r = (Rect)Marshal.PtrToStructure(m.LParam, typeof(Rect));
                                args.Drive = GetDrive(r.Bottom) + Path.VolumeSeparatorChar + Path.DirectorySeparatorChar;
                                d(this, args);
                            }
                        }
                        break;
                }
            }
        }
        /// <summary>
        /// Returns the letter for the highest set bit of mask by counting halvings: for 0x10, n
        /// goes 8, 4, 2, 1, 0, giving i = 4 and "E". A mask of 0 or 1 gives "A", and a bit above 25
        /// gives "?".
        /// </summary>
        private static string GetDrive(int mask)
        {
            string drives = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
            int i = 0, n = mask / 2;
            while (n != 0)
            {
                n /= 2;
                i++;
            }
            if (i < drives.Length)
                return drives[i].ToString();
            else
                return "?";
        }
    }
}
