/*
 * Checks that the proxy, authentication and password settings, the window position, the selected
 * list and the download options reach DownloadParameters.Current and the form's controls. It also
 * checks that they survive closing the form, reloading Settings.Default and opening it again.
 */
using System;
using System.Drawing;
using System.Net;
using System.Windows.Forms;
using WUDownload.Properties;
using Xunit;

namespace WUDownload.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void ProxyAndAuthenticationSettingsReachTheDownloadProxy()
        {
            App.Store();
            Settings.Default.UseProxy = true;
            // The upper-case scheme and the separate port setting end up as one normalized Uri
            // with port 3128.
            Settings.Default.ProxyAddress = "HTTP://proxy.example";
            Settings.Default.ProxyPort = "3128";
            using (WUForm form = App.Open())
            {
                WebProxy proxy = Assert.IsType<WebProxy>(DownloadParameters.Current.Proxy);
                Assert.Equal(new Uri("http://proxy.example:3128/"), proxy.Address);
                Assert.Null(proxy.Credentials);

                // Each edit of the proxy controls takes effect at once: the new host keeps the
                // stored port and the credentials appear for Basic authentication.
                App.Get<CheckBox>(form, "cbuseAuthentication").Checked = true;
                App.Get<TextBox>(form, "txtUserName").Text = "user";
                App.Get<TextBox>(form, "txtPassword").Text = "secret";
                App.Get<TextBox>(form, "txtURI").Text = "127.0.0.1";
                proxy = Assert.IsType<WebProxy>(DownloadParameters.Current.Proxy);
                Assert.Equal(new Uri("http://127.0.0.1:3128/"), proxy.Address);
                NetworkCredential credential = proxy.Credentials.GetCredential(proxy.Address, "Basic");
                Assert.Equal("user", credential.UserName);
                Assert.Equal("secret", credential.Password);

                App.Get<CheckBox>(form, "cbUseProxy").Checked = false;
                // Without a proxy the parameters hand over the very instance in
                // WebRequest.DefaultWebProxy.
                Assert.Same(WebRequest.DefaultWebProxy, DownloadParameters.Current.Proxy);
            }
        }

        [Fact]
        public void PasswordIsKeptEncryptedAndAnUnreadableOneGivesAnEmptyBox()
        {
            using (WUForm form = App.Start())
            {
                App.Get<TextBox>(form, "txtPassword").Text = "secret";
                form.Close();
            }
            // The saved setting differs from the typed text. After a reload the form turns it back
            // into the typed text for the box and the download parameters.
            Assert.NotEqual("secret", Settings.Default.Password);
            Settings.Default.Reload();
            using (WUForm form = App.Open())
            {
                Assert.Equal("secret", App.Get<TextBox>(form, "txtPassword").Text);
                Assert.Equal("secret", DownloadParameters.Current.ProxyPassword);
            }
            // An unreadable stored password must leave the box empty instead of stopping the form
            // from opening.
            Settings.Default.Password = Convert.ToBase64String(new byte[128]);
            using (WUForm form = App.Open())
            {
                Assert.Equal("", App.Get<TextBox>(form, "txtPassword").Text);
            }
        }

        [Fact]
        public void LocationSelectedListAndOptionsAreKeptAtClose()
        {
            using (WUForm form = App.Start("Windows7-SP1-x64-enu.ul", "Office2013-x86.xml"))
            {
                form.Location = new Point(123, 45);
                App.Get<ComboBox>(form, "cboUpdateList").SelectedIndex = 1;
                App.Get<CheckBox>(form, "cbServerTimes").Checked = true;
                App.Get<CheckBox>(form, "cbCategory").Checked = true;
                App.Get<CheckBox>(form, "cbForce").Checked = true;
                form.Close();
            }
            Settings.Default.Reload();
            // The parameters are cleared first, so the assertions prove the form applied the saved
            // options when it opened.
            DownloadParameters.Current.UseServerTime = false;
            DownloadParameters.Current.UseCategoryFolder = false;
            DownloadParameters.Current.ForceDownload = false;
            using (WUForm form = App.Open())
            {
                Assert.Equal(new Point(123, 45), form.Location);
                Assert.Equal("Windows 7 SP1 X64 English (2026-11-20)", App.Get<ComboBox>(form, "cboUpdateList").Text);
                // The saved options are applied at the start, before any of them is toggled.
                Assert.True(App.Get<CheckBox>(form, "cbServerTimes").Checked);
                Assert.True(DownloadParameters.Current.UseServerTime);
                Assert.True(DownloadParameters.Current.UseCategoryFolder);
                Assert.True(DownloadParameters.Current.ForceDownload);
            }
        }
    }
}
