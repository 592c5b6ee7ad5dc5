using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace WUDownload
{
    /// <summary>
    /// While it lives, finds the dialog that the owner's thread opens next and centres it on the
    /// owner. Dispose stops the search.
    /// </summary>
    public class CenterDialog : IDisposable
    {
        /// <summary>
        /// The search is retried this many times from the owner's message queue while the dialog
        /// is being created.
        /// </summary>
        private const int MaxTries = 10;

        private int tries = 0;
        private Form owner;

        public CenterDialog(Form owner)
        {
            this.owner = owner;
            owner.BeginInvoke(new MethodInvoker(FindDialog));
        }

        private void FindDialog()
        {
            // Disposed
            if (tries < 0)
                return;
            EnumThreadWndProc callback = new EnumThreadWndProc(CheckWindow);
#pragma warning disable 618
            // The native id of this thread, which EnumThreadWindows takes.
            int threadId = AppDomain.GetCurrentThreadId();
#pragma warning restore 618
            // EnumThreadWindows returns true when no window stopped the enumeration.
            if (EnumThreadWindows(threadId, callback, IntPtr.Zero))
            {
                if (++tries < MaxTries)
                    owner.BeginInvoke(new MethodInvoker(FindDialog));
            }
        }

        private bool CheckWindow(IntPtr hWnd, IntPtr lParam)
        {
            // #32770 is the window class of dialog boxes.
            StringBuilder sb = new StringBuilder(260);
            GetClassName(hWnd, sb, sb.Capacity);
            if (sb.ToString() != "#32770")
                return true;

            Rectangle frmRect = new Rectangle(owner.Location, owner.Size);
            RECT dlgRect;
            GetWindowRect(hWnd, out dlgRect);
            MoveWindow(hWnd,
                frmRect.Left + (frmRect.Width - dlgRect.Right + dlgRect.Left) / 2,
                frmRect.Top + (frmRect.Height - dlgRect.Bottom + dlgRect.Top) / 2,
                dlgRect.Right - dlgRect.Left,
                dlgRect.Bottom - dlgRect.Top, true);
            return false;
        }

        public void Dispose()
        {
            tries = -1;
        }

        private delegate bool EnumThreadWndProc(IntPtr hWnd, IntPtr lParam);

        [StructLayout(LayoutKind.Sequential)]
        struct RECT { public int Left; public int Top; public int Right; public int Bottom; }

        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern bool EnumThreadWindows(int tid, EnumThreadWndProc callback, IntPtr lParam);
        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern int GetClassName(IntPtr hWnd, StringBuilder buffer, int buflen);
        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern bool GetWindowRect(IntPtr hWnd, out RECT rc);
        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern bool MoveWindow(IntPtr hWnd, int x, int y, int w, int h, bool repaint);
    }
}
