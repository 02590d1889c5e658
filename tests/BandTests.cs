/*
 * Drives DrateNexToolbar through the calls a browser makes, with TestSite playing the site and
 * recording the focus reports it gets. The tests check five things. ExplorerAttached waits for the
 * window handle. GetBandInfo fills only what the mask asks. The band takes Tab keydowns, and focus
 * changes reach the site. CloseDW disposes the band. The last test covers the first SetSite with a
 * browser after install: it shows the bar, deletes the helper key and sends the time zone settings
 * to the back end. That test writes machine-wide registry keys and reaches the back end through
 * the generated proxy. The class belongs to the ToolbarService collection, so xUnit does not run
 * it in parallel with other classes in that collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Interfaces;
using lorroLin.EvroNo;
using Microsoft.Win32;
using SHDocVw;
using ToolbarLib;
using Xunit;

namespace Tests
{
    // The browser's site: its input-object site and its service provider, handing out the browser.
    public class TestSite : IInputObjectSite, _IServiceProvider
    {
        public readonly WebBrowserClass Browser = new WebBrowserClass();
        /// <summary>
        /// One entry per report, in order: 1 for focus gained, 0 for focus lost.
        /// </summary>
        public readonly List<int> FocusReports = new List<int>();

        public int OnFocusChangeIS(object punkObj, int fSetFocus)
        {
            FocusReports.Add(fSetFocus);
            return 0;
        }

        public void QueryService(ref Guid guidService, ref Guid riid, out object ppvObject)
        {
            ppvObject = Browser;
        }
    }

    [Collection("ToolbarService")]
    public class BandTests
    {
        const string HelperKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\Browser Helper Objects\{2FBF9890-6C46-4a4a-A910-C05BCEEA7FD4}";

        [Fact]
        public void SetSiteAttachesTheBrowserOnceTheWindowExists()
        {
            using (DrateNexToolbar band = new DrateNexToolbar())
            {
                TestSite site = new TestSite();
                int attached = 0;
                band.ExplorerAttached += (sender, e) => attached++;

                band.SetSite(site);
                // SetSite alone attaches nothing, since the band has no window handle yet; after
                // GetWindow the handle exists and the count is 1.
                Assert.Equal(0, attached);
                IntPtr hwnd;
                band.GetWindow(out hwnd);
                Assert.Equal(band.Handle, hwnd);
                Assert.Equal(1, attached);

                object got;
                Guid riid = Guid.Empty;
                // Even with an empty riid, GetSite returns the very site object it was given.
                band.GetSite(ref riid, out got);
                Assert.Same(site, got);

                band.NavigateToURL("http://example.test/page");
                Assert.Equal("http://example.test/page", site.Browser.LocationURL);
                // Offline is read through from the browser at each call, so a change made on the
                // browser shows at once.
                site.Browser.Offline = true;
                Assert.True(band.Offline);
            }
        }

        [Fact]
        public void GetBandInfoFillsWhatTheMaskAsks()
        {
            using (DrateNexToolbar band = new DrateNexToolbar())
            {
                band.MinSize = new System.Drawing.Size(100, 24);
                band.MaxSize = new System.Drawing.Size(500, 30);
                band.Title = "Search";
                // MAXSIZE is not asked, so ptMaxSize stays 0 despite MaxSize 500x30. BKCOLOR is
                // asked but not filled, so it comes back cleared and the mask becomes MINSIZE |
                // TITLE.
                DESKBANDINFO dbi = new DESKBANDINFO { dwMask = DBIM.MINSIZE | DBIM.TITLE | DBIM.BKCOLOR };

                band.GetBandInfo(0, 0, ref dbi);

                Assert.Equal(100, dbi.ptMinSize.X);
                Assert.Equal(24, dbi.ptMinSize.Y);
                Assert.Equal(0, dbi.ptMaxSize.X);
                Assert.Equal("Search", dbi.wszTitle);
                Assert.Equal(DBIM.MINSIZE | DBIM.TITLE, dbi.dwMask);
            }
        }

        // Shows the band on its site in a form, with the focus on a text box beside it.
        static TextBox ShowBeside(Form form, DrateNexToolbar band, TestSite site)
        {
            TextBox outside = new TextBox();
            form.Controls.Add(outside);
            form.Controls.Add(band);
            band.SetSite(site);
            form.Show();
            outside.Focus();
            // Processes the pending focus messages, so the focus really sits in the outside box
            // before the caller's asserts.
            Application.DoEvents();
            return outside;
        }

        [Fact]
        public void TabMovesTheFocusInsideTheBand()
        {
            using (Form form = new Form())
            using (DrateNexToolbar band = new DrateNexToolbar())
            {
                TextBox first = new TextBox(), second = new TextBox();
                band.Controls.Add(first);
                band.Controls.Add(second);
                ShowBeside(form, band, new TestSite());
                // The focus is in the outside box, so HasFocusIO returns 1 (S_FALSE).
                Assert.Equal(1, band.HasFocusIO());

                MSG msg = new MSG();
                // Activating moves the focus into the band, after which HasFocusIO returns 0.
                band.UIActivateIO(1, ref msg);
                Application.DoEvents();
                Assert.Equal(0, band.HasFocusIO());

                msg.message = (uint)WinMessages.WM_KEYDOWN;
                msg.wParam = (uint)VKeys.VK_TAB;
                // Tab keydown is taken (0), an 'A' keydown is left to the host (1), and 0x0101, a
                // keyup, is left to the host even for Tab.
                Assert.Equal(0, band.TranslateAcceleratorIO(ref msg));
                msg.wParam = 'A';
                Assert.Equal(1, band.TranslateAcceleratorIO(ref msg));
                msg.message = 0x0101;
                msg.wParam = (uint)VKeys.VK_TAB;
                Assert.Equal(1, band.TranslateAcceleratorIO(ref msg));
            }
        }

        [Fact]
        public void FocusChangesAreReportedToTheSite()
        {
            using (Form form = new Form())
            using (DrateNexToolbar band = new DrateNexToolbar())
            {
                TestSite site = new TestSite();
                TextBox outside = ShowBeside(form, band, site);

                MSG msg = new MSG();
                band.UIActivateIO(1, ref msg);
                Application.DoEvents();
                outside.Focus();
                Application.DoEvents();
                // Exactly two reports: 1 when UIActivateIO brought the focus in and 0 when the
                // outside box took it back.
                Assert.Equal(new[] { 1, 0 }, site.FocusReports);
            }
        }

        [Fact]
        public void CloseDWDisposesTheBand()
        {
            // No form and no site: CloseDW disposes the band even so.
            DrateNexToolbar band = new DrateNexToolbar();
            band.ShowDW(true);
            band.CloseDW(0);
            Assert.True(band.IsDisposed);
        }

        [Fact]
        public void FirstInstallSendsTheTimeZoneShowsTheBarAndRemovesTheHelper()
        {
            string uid = Guid.NewGuid().ToString();
            string zone = System.TimeZone.CurrentTimeZone.StandardName;
            Registry.LocalMachine.CreateSubKey(RegistryTests.InstallPath).SetValue("UID", uid);
            Registry.LocalMachine.CreateSubKey(HelperKey).Close();
            // Each pair is a standard name and its display string. The current zone gets
            // "(UTC+02:00) Here", so the expected settings are that display and timezone=200,
            // whatever the machine's real offset.
            RegistryTests.WriteTimeZones(new[] { "Other", "(UTC-03:00) Elsewhere" }, new[] { zone, "(UTC+02:00) Here" });
            try
            {
                WebBrowserClass browser = new WebBrowserClass();
                using (DrateNexToolbar band = new DrateNexToolbar())
                    band.SetSite(browser);

                // The bar shown is the CLSID of the helper key, in lower case, and that key is
                // gone afterwards.
                Assert.Equal("{2fbf9890-6c46-4a4a-a910-c05bceea7fd4}", browser.BrowserBar);
                Assert.Null(Registry.LocalMachine.OpenSubKey(HelperKey));
                User user = new ToolbarLib.Toolbar.Webservice.EvroNo().ConnectUserUID(uid, new User { UID = uid });
                // Sorted, so the order in which the back end keeps the settings does not matter.
                Assert.Equal(new[] { "timezone=200", "timezonedisplay=(UTC+02:00) Here" },
                    user.UserSettings.Select(s => s.Key + "=" + s.Value).OrderBy(s => s));
            }
            finally
            {
                // Runs even when an assert fails, so the install values do not leak into the other
                // tests.
                Registry.LocalMachine.DeleteSubKeyTree(RegistryTests.InstallPath);
                Registry.LocalMachine.DeleteSubKeyTree(@"Software\Microsoft\Windows NT\CurrentVersion\Time Zones");
            }
        }
    }
}
