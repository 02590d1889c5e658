// Plays the hosts of the toolbar band on this machine, printing what each step gives back:
// regasm, the installer, the browser (stubs/SHDocVw) and its first start after install (with
// stubs/ToolbarService running), then the assembly cache (stubs/fusion).
using System;
using Interfaces;
using lorroLin;
using lorroLin.EvroNo;
using Microsoft.Win32;
using SHDocVw;
using ToolbarLib;

namespace Example
{
    // The browser's site for a band: its input-object site, and its service provider that hands out the browser.
    class Site : IInputObjectSite, _IServiceProvider
    {
        /// <summary>
        /// QueryService hands out this one object for every request, so a navigation made through
        /// the band shows up in its LocationURL.
        /// </summary>
        public readonly WebBrowserClass Browser = new WebBrowserClass();

        public int OnFocusChangeIS(object punkObj, int fSetFocus)
        {
            // Prints 1 when the band reports that it gained the focus and 0 when it lost it, and
            // returns S_OK.
            Console.WriteLine("  site: focus " + fSetFocus);
            return 0;
        }

        public void QueryService(ref Guid guidService, ref Guid riid, out object ppvObject)
        {
            // guidService and riid are ignored: whatever is asked, the browser is returned.
            ppvObject = Browser;
        }
    }

    static class Program
    {
        /// <summary>
        /// The browser helper's key under the band's CLSID. The installer step creates it, and the
        /// first start with the browser as site is expected to delete it, which the check after
        /// that start prints.
        /// </summary>
        const string HelperPath = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\Browser Helper Objects\{2FBF9890-6C46-4a4a-A910-C05BCEEA7FD4}";
        const string TimeZonesPath = @"Software\Microsoft\Windows NT\CurrentVersion\Time Zones\";

        static void Main()
        {
            Type bandType = typeof(DrateNexToolbar);
            // The "B" format gives the braced GUID string used as the key name under CLSID.
            string clsid = bandType.GUID.ToString("B");

            Console.WriteLine("regasm: Register");
            // Writes the band's registry keys; Print then dumps the CLSID key and the browser's
            // toolbar list, subkeys included.
            ToolbarControl.Register(bandType);
            Print(Registry.ClassesRoot.OpenSubKey(@"CLSID\" + clsid));
            Print(Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Internet Explorer\Toolbar"));

            Console.WriteLine("installer: install values, the browser helper's key and time zones");
            // A new UID on each run, so the back end sees a new user, and the same value is later
            // passed to ConnectUserUID to fetch that user.
            string uid = Guid.NewGuid().ToString();
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\drateNex Toolbar\ie Toolbar"))
            {
                key.SetValue("UID", uid);
                key.SetValue("Version", "1.0.0.0");
                key.SetValue("OsVersion", Environment.OSVersion.Version.ToString());
            }
            Registry.LocalMachine.CreateSubKey(HelperPath).Close();
            TimeSpan offset = TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now);
            // TimeSpan's custom format drops the sign, so it is added by hand: an offset of -3
            // hours gives "-" and "03:00", that is "(UTC-03:00) This machine".
            WriteTimeZone(TimeZone.CurrentTimeZone.StandardName, string.Format("(UTC{0}{1:hh\\:mm}) This machine", offset < TimeSpan.Zero ? "-" : "+", offset));
            WriteTimeZone("India Standard Time", "(UTC+05:30) Chennai, Kolkata");
            WriteTimeZone("E. South America Standard Time", "(UTC-03:00) Brasilia");
            Console.WriteLine("  GetUID " + ToolbarControl.GetUID() + ", GetVersion " + ToolbarControl.GetVersion() + ", GetOsVersion " + ToolbarControl.GetOsVersion());
            // Reads back the zones written just above, so the list shows this machine's zone and
            // the two others.
            foreach (ToolbarLib.TimeZoneInfo zone in Functions.GetTimeZones())
                Console.WriteLine("  GetTimeZones: " + zone.TimeZoneGMT + " " + zone.StandardName + ", " + zone.DaylightName);

            Console.WriteLine("browser: a band on its site");
            Site site = new Site();
            // Built without a form; its window handle is first made by GetWindow, which is when
            // the tests see ExplorerAttached fire, not at SetSite.
            DrateNexToolbar band = new DrateNexToolbar();
            band.ExplorerAttached += (sender, e) => Console.WriteLine("  ExplorerAttached");
            band.SetSite(site);
            IntPtr hwnd;
            band.GetWindow(out hwnd);
            Console.WriteLine("  GetWindow " + hwnd);
            // Asks for five fields; the mask printed after the call shows which of them the band
            // filled.
            DESKBANDINFO dbi = new DESKBANDINFO { dwMask = DBIM.MINSIZE | DBIM.MAXSIZE | DBIM.TITLE | DBIM.MODEFLAGS | DBIM.BKCOLOR };
            band.GetBandInfo(0, 0, ref dbi);
            Console.WriteLine("  GetBandInfo: mask " + dbi.dwMask + ", min " + dbi.ptMinSize.X + "x" + dbi.ptMinSize.Y + ", max " + dbi.ptMaxSize.X + "x" + dbi.ptMaxSize.Y + ", mode " + dbi.dwModeFlags);
            band.ShowDW(true);
            Console.WriteLine("  ShowDW: visible " + band.Visible);
            // A Tab keydown, which the band takes, so TranslateAcceleratorIO prints 0.
            MSG msg = new MSG { message = (uint)WinMessages.WM_KEYDOWN, wParam = (uint)VKeys.VK_TAB };
            Console.WriteLine("  Tab: TranslateAcceleratorIO " + band.TranslateAcceleratorIO(ref msg));
            band.NavigateToURL("http://toolbar.example/start");
            Console.WriteLine("  NavigateToURL: the browser opens " + site.Browser.LocationURL);
            // CloseDW disposes the band, so nothing after this uses it.
            band.CloseDW(0);
            Console.WriteLine("  CloseDW: disposed " + band.IsDisposed);

            Console.WriteLine("browser, first start after install: the band as its helper");
            // Here the browser object itself is the site. The using block disposes the helper
            // right after SetSite, so any first-start work has to be done inside that call.
            WebBrowserClass browser = new WebBrowserClass();
            using (DrateNexToolbar helper = new DrateNexToolbar())
                helper.SetSite(browser);
            Console.WriteLine("  the browser shows the bar " + browser.BrowserBar);
            // The proxy reads its URL from the settings, so stubs/ToolbarService must be listening
            // there. With the same UID, it returns the user created at first start, with any
            // settings sent then.
            User user = new ToolbarLib.Toolbar.Webservice.EvroNo().ConnectUserUID(uid, new User { UID = uid });
            foreach (UserSetting setting in user.UserSettings)
                Console.WriteLine("  back end, user " + user.ID + ": " + setting.Key + " = " + setting.Value);
            Console.WriteLine("  helper key removed: " + (Registry.LocalMachine.OpenSubKey(HelperPath) == null));

            Console.WriteLine("cache: the toolbar's assembly and its install references");
            // GetNextAssembly returns null once the cache holds no further match, which ends the
            // loop.
            AssemblyCacheEnum assemblies = new AssemblyCacheEnum("Toolbar.drateNex");
            for (string name; (name = assemblies.GetNextAssembly()) != null; )
                Console.WriteLine("  " + name);
            // The name carries a version, so only references of that version are listed.
            AssemblyCacheInstallReferenceEnum references = new AssemblyCacheInstallReferenceEnum("Toolbar.drateNex, Version=1.0.0.0");
            for (InstallReference reference; (reference = references.GetNextReference()) != null; )
                Console.WriteLine("  " + reference.GuidScheme + " " + reference.Identifier + ": " + reference.Description);

            Console.WriteLine("regasm: Unregister");
            // Unregister should delete the CLSID key, which the next line checks by opening it and
            // comparing with null.
            ToolbarControl.Unregister(bandType);
            Console.WriteLine("  CLSID key removed: " + (Registry.ClassesRoot.OpenSubKey(@"CLSID\" + clsid) == null));
        }

        static void WriteTimeZone(string standardName, string display)
        {
            // CreateSubKey opens the key if it exists, so running the example again overwrites the
            // same zone.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(TimeZonesPath + standardName))
            {
                key.SetValue("Std", standardName);
                key.SetValue("Display", display);
            }
        }

        /// <summary>
        /// Prints every value of the key and recurses into each subkey, so a whole tree is listed.
        /// </summary>
        static void Print(RegistryKey key)
        {
            foreach (string name in key.GetValueNames())
                Console.WriteLine("  " + key.Name + " " + (name == "" ? "(default)" : name) + " = " + key.GetValue(name));
            foreach (string name in key.GetSubKeyNames())
                Print(key.OpenSubKey(name));
            // A key with no values and no subkeys would print nothing otherwise, so its name is
            // printed alone.
            if (key.ValueCount == 0 && key.SubKeyCount == 0)
                Console.WriteLine("  " + key.Name);
        }
    }
}
