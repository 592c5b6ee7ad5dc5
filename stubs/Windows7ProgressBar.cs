// Stand-in for the Windows7ProgressBar control of the outside wyDay.Controls library, which no
// package registry serves: a plain ProgressBar with the members that the designer sets. It shows
// no progress on the taskbar.
using System.Windows.Forms;

namespace wyDay.Controls
{
    public class Windows7ProgressBar : ProgressBar
    {
        /// <summary>
        /// The form whose taskbar button would show the progress.
        /// </summary>
        public ContainerControl ContainerControl { get; set; }

        public bool ShowInTaskbar { get; set; }
    }
}
