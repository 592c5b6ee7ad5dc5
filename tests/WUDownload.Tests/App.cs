using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using WUDownload.Properties;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WUDownload.Tests
{
    /// <summary>
    /// Runs the program's own form on lists copied from stubs/data into a temporary data folder.
    /// </summary>
    static class App
    {
        public static readonly string DataHome = Path.Combine(Path.GetTempPath(), "wud-tests-" + Guid.NewGuid().ToString("N"));
        public static readonly string ListFolder;
        public static readonly string StubData;
        /// <summary>
        /// The stand-in that the program reaches through the default proxy.
        /// </summary>
        public static readonly StandIn Web;

        static App()
        {
            // Mono takes the local application data folder and the settings from these.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(DataHome, "data"));
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(DataHome, "config"));
            // The program makes its list folder under the local application data folder when
            // it loads the lists; the tests take its path from there.
            new UpdateLists(new ComboBox());
            ListFolder = Directory.GetDirectories(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "*", SearchOption.AllDirectories)
                .Single(d => Directory.GetDirectories(d).Length == 0);
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(dir, "stubs", "data")))
                dir = Path.GetDirectoryName(dir);
            StubData = Path.Combine(dir, "stubs", "data");
            Web = new StandIn();
            System.Diagnostics.Process.Start("cert-sync", "--user \"" + Web.CA + "\"").WaitForExit();
            // Mono's default proxy follows http_proxy.
            Environment.SetEnvironmentVariable("http_proxy", Web.Address);
        }

        /// <summary>
        /// Stores the given lists and resets the settings, then opens the main window.
        /// </summary>
        public static WUForm Start(params string[] lists)
        {
            Store(lists);
            return Open();
        }

        public static void Store(params string[] lists)
        {
            if (Directory.Exists(ListFolder))
                Directory.Delete(ListFolder, true);
            Directory.CreateDirectory(ListFolder);
            foreach (string list in lists)
                File.Copy(Path.Combine(StubData, list), Path.Combine(ListFolder, list));
            Settings.Default.Reset();
        }

        /// <summary>
        /// Stores a copy of a list dated before the one that the stand-in holds.
        /// </summary>
        public static void StoreOld(string list)
        {
            string text = File.ReadAllText(Path.Combine(StubData, list));
            text = System.Text.RegularExpressions.Regex.Replace(text, "(lastupdate|updated)=\"[^\"]*\"", "$1=\"2026/01/01\"");
            File.WriteAllText(Path.Combine(ListFolder, list), text);
        }

        public static string[] Names(ComboBox combo)
        {
            return combo.Items.Cast<object>().Select(i => i.ToString()).ToArray();
        }

        /// <summary>
        /// Opens the main window on the stored lists and settings, as the program's start does.
        /// </summary>
        public static WUForm Open()
        {
            WUForm form = new WUForm();
            form.Show();
            Application.DoEvents();
            return form;
        }

        public static T Get<T>(object o, string name)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (f != null)
                    return (T)f.GetValue(o);
                PropertyInfo p = t.GetProperty(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (p != null)
                    return (T)p.GetValue(o);
            }
            throw new MissingMemberException(o.GetType().Name, name);
        }

        /// <summary>
        /// Calls an event handler or method as the window itself does.
        /// </summary>
        public static object Call(object o, string name, params object[] args)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
                if (m != null)
                    return m.Invoke(o, args);
            }
            throw new MissingMethodException(o.GetType().Name, name);
        }

        public static void Click(object o, string handler)
        {
            Call(o, handler, o, EventArgs.Empty);
        }

        /// <summary>
        /// Picks a system menu item: Windows sends the window a WM_SYSCOMMAND with its id.
        /// </summary>
        public static void SystemCommand(WUForm form, string index)
        {
            Message m = Message.Create(form.Handle, 0x0112, (IntPtr)Get<uint>(form, index), IntPtr.Zero);
            Call(form, "WndProc", m);
        }

        /// <summary>
        /// Answers the next modal window whose type name ends with typeName, as a user would,
        /// until the returned timer is disposed.
        /// </summary>
        public static Timer OnDialog(string typeName, Action<Form> answer)
        {
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name.EndsWith(typeName) && f.Visible);
                if (dialog == null)
                    return;
                timer.Stop();
                answer(dialog);
            };
            timer.Start();
            return timer;
        }

        /// <summary>
        /// Pumps messages until the condition holds or the seconds run out.
        /// </summary>
        public static bool WaitFor(Func<bool> condition, int seconds = 20)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition() && DateTime.Now < end)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            return condition();
        }
    }
}
