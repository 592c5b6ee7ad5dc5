/*
 * A Form base class that lets derived windows add their own commands to the window's system menu
 * and learn when one is chosen. AddMenuItem appends items through the user32 menu API and returns
 * the command id it assigned. WndProc watches WM_SYSCOMMAND messages, raises Notify with any id
 * above BaseCommandId, and passes every message on to the default handling. Ids come from a
 * running counter, so they stay unique within one form instance.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace WUDownload
{
    public class SystemMenu : Form
    {
        /// <summary>
        /// Ids are assigned as BaseCommandId plus a counter that starts at one, and WndProc treats
        /// any command above this base as custom.
        /// </summary>
        uint BaseCommandId = 0xF200;

        public SystemMenu()
        {
        }

        // This section defines the values of the identifiers for the menu items
        // that appear on the system menu.

        uint CurrentIndex = 0;

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        struct MENUITEMINFO {
            public uint cbSize;
            public uint fMask;
            public uint fType;
            public uint fState;
            public uint wID;
            public IntPtr hSubMenu;
            public IntPtr hbmpChecked;
            public IntPtr hbmpUnchecked;
            public IntPtr dwItemData;
            public string dwTypeData;
            public uint cch;
            public IntPtr hbmpItem;

            /// <summary>
            /// Returns the marshalled size of the struct, which is the value the API expects in
            /// cbSize.
            /// </summary>
            public static uint sizeOf { get { return (uint)Marshal.SizeOf(typeof(MENUITEMINFO)); } }
        };

        private const uint MFT_STRING = 0x00000000;
        private const uint MIIM_ID = 0x00000002;
        private const uint MIIM_STRING = 0x00000040;
        private const uint MFS_ENABLED = 0x00000000;
        private const uint MF_BYPOSITION        = 0x00000400;
        private const uint WM_SYSCOMMAND = 0x0112;

        // The delegate(s).
        public delegate void SystemCommand(uint MenuID);

        // "Notification" events.
        public event SystemCommand Notify;

        [Flags]
        public enum MenuFlags : uint {
            MF_STRING               = 0x00000000,
            MF_BYPOSITION           = 0x00000400,
            MF_SEPARATOR            = 0x00000800,
            MF_REMOVE               = 0x00001000
        }

        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern bool DrawMenuBar(IntPtr hWnd);
        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);
        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern bool AppendMenu(IntPtr hMenu, MenuFlags uFlags, uint uIDNewItem, string lpNewItem);
        [DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        static extern bool InsertMenuItem(IntPtr hMenu, uint uItem, bool fByPosition, [In] ref MENUITEMINFO lpmii);
        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern int GetMenuItemCount(IntPtr hMenu);
        [DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        static extern bool GetMenuItemInfo(IntPtr hMenu, uint uItem, bool fByPosition, ref MENUITEMINFO lpmii);
        [DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        static extern bool AppendMenu(IntPtr hMenu, uint uFlags, int uIDNewItem, string lpNewItem);

        // Add a menu item to the system menu
        public uint AddMenuItem(string caption)
        {
            // Passing bRevert false returns the window's current menu for editing rather than
            // resetting it. Reading Handle creates the window handle if it does not exist yet.
            IntPtr systemMenu = GetSystemMenu(Handle, false);
            uint id = 0;

            if (systemMenu != IntPtr.Zero)
            {
                // The first call also adds a separator, which uses id base+1. With the default
                // base, the first caption gets 0xF202 and the next gets 0xF203.
                if (CurrentIndex == 0)
                    AppendMenu(systemMenu, MenuFlags.MF_SEPARATOR, BaseCommandId + ++CurrentIndex, String.Empty);

                id = BaseCommandId + ++CurrentIndex;
                AppendMenu(systemMenu, MenuFlags.MF_STRING, id, caption);
            }

            // Zero means no system menu was available and nothing was added.
            return id;
        }

        // Test if the user clicked a custom menu item.
        protected override void WndProc(ref Message Msg)
        {
            if ((uint)Msg.Msg == WM_SYSCOMMAND)
            {
                IntPtr wParam = Msg.WParam;

                // The comparison is strict, so the base id itself is never reported. Only the low
                // 32 bits of wParam are read.
                if ((uint)wParam.ToInt32() > BaseCommandId)
                {
                    // The user selected a custom menu item. Raise the 
                    // menu event to notify the consumers.
                    if (Notify != null)
                        Notify((uint)wParam.ToInt32());
                }
            }

            // Every message, custom or not, still reaches the default handler, so the standard
            // system commands keep working.
            base.WndProc(ref Msg);
        }
    }
}
