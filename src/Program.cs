/*
 * Runs the main WUForm window on the program's start thread until it closes.
 */
using System;
using System.Windows.Forms;

namespace WUDownload
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new WUForm());
        }
    }
}
