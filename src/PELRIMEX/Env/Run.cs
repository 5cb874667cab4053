/*
 * Opens files, folders, web pages and a mail link through the shell with Process.Start. Every
 * method catches any exception from the start and shows its message in a box only when err is
 * true; otherwise the failure is silent and the caller is not told.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace PELRIMEX.Env
{
    public static class Run
    {
        public static void OpenPath(string path, bool err)
        {
            try
            {
                // The shell picks the handler for path, so a document opens in its associated
                // program and a folder in a file window.
                Process.Start(path);
            }
            catch (Exception e)
            {
                if (err)
                    MessageBox.Show(e.Message, "Ouch!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        public static void Web(bool err)
        {
            try
            {
                Process.Start("http://vendor.example");
            }
            catch (Exception e)
            {
                if (err)
                    MessageBox.Show(e.Message, "Ouch!", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        public static void Web(string site, bool err)
        {
            try
            {
                // The scheme is prefixed here, so site is expected without one.
                Process.Start("http://" + site);
            }
            catch (Exception e)
            {
                if (err)
                    MessageBox.Show(e.Message, "Ouch!", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        public static void Mail(bool err)
        {
            try
            {
                Process.Start("mailto:support@vendor.example");
            }
            catch (Exception e)
            {
                if (err)
                    MessageBox.Show(e.Message, "Ouch!", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        public static void Donation(bool err)
        {
            try
            {
                Process.Start("http://vendor.example/p/about.html");
            }
            catch (Exception e)
            {
                // Unlike the other methods, the message wraps the exception text with an
                // explanation and a pointer to the site.
                string st = "There was a problem starting your internet browser." + Environment.NewLine + e.Message +
                    Environment.NewLine + Environment.NewLine +
                    "Please visit vendor.example" + Environment.NewLine +
                    "to find out how you can contribute.";
                if (err)
                    MessageBox.Show(st, "Ouch!", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
    }
}
