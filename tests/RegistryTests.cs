/*
 * Checks ToolbarControl's COM registration, its readers of the installer's key, and the Functions
 * helpers for time zones and image caching against the live registry and file system. SideBand
 * asks for vertical and taskbar styles through its BandObject attribute, while PlainBand has no
 * attribute, so the defaults can be checked. Each test creates the keys or files it reads and
 * removes them in finally blocks or at its end. WriteTimeZones is internal and replaces the whole
 * time-zone table, so the table holds only the zones passed in.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using ToolbarLib;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The two flags combine, so registration should write the TaskBar and Vertical categories and
    /// no browser-toolbar value.
    /// </summary>
    [BandObject("Side band", BandObjectStyle.Vertical | BandObjectStyle.TaskBar)]
    [Guid("5A0F3C1E-2B7D-4E11-9C3A-6D8E0B1F2A47")]
    public class SideBand : ToolbarControl
    {
    }

    /// <summary>
    /// With no BandObject attribute, registration uses the type name for the key's default value
    /// and writes no category.
    /// </summary>
    [Guid("7C2E9B40-13AF-4D6B-8E25-F0A1C3D5E7B9")]
    public class PlainBand : ToolbarControl
    {
    }

    public class RegistryTests
    {
        internal const string InstallPath = @"SOFTWARE\drateNex Toolbar\ie Toolbar";
        const string TimeZonesPath = @"Software\Microsoft\Windows NT\CurrentVersion\Time Zones";
        const string BrowserToolbars = @"SOFTWARE\Microsoft\Internet Explorer\Toolbar";
        /// <summary>
        /// The three category keys are compared in upper case because Categories upper-cases the
        /// subkey names it reads.
        /// </summary>
        const string Horizontal = "{00021493-0000-0000-C000-000000000046}";
        const string Vertical = "{00021494-0000-0000-C000-000000000046}";
        const string TaskBar = "{00021492-0000-0000-C000-000000000046}";

        // Writes Windows' time-zone table, as the installer's system has it, in the order given.
        internal static void WriteTimeZones(params string[][] zones)
        {
            // Passing false avoids an exception when the table does not exist yet.
            Registry.LocalMachine.DeleteSubKeyTree(TimeZonesPath, false);
            foreach (string[] zone in zones)
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(TimeZonesPath + @"\" + zone[0]))
                {
                    // zone[0] serves as both the key name and the Std value; zone[1] is the
                    // display text that carries the offset.
                    key.SetValue("Std", zone[0]);
                    key.SetValue("Display", zone[1]);
                }
        }

        static string[] Categories(Type t)
        {
            // Format "B" gives the braced lower-case form checked in the first test.
            using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(@"CLSID\" + t.GUID.ToString("B") + @"\Implemented Categories"))
                return key.GetSubKeyNames().Select(name => name.ToUpperInvariant()).OrderBy(name => name).ToArray();
        }

        [Fact]
        public void RegisterWritesWhatTheBandObjectAttributeAsksAndUnregisterRemovesIt()
        {
            string guid = typeof(DrateNexToolbar).GUID.ToString("B");
            // The class's GUID is fixed, and every key the test reads is named by it.
            Assert.Equal("{2fbf9890-6c46-4a4a-a910-c05bceea7fd4}", guid);
            try
            {
                // Registration runs inside try so that the finally block unregisters all three
                // types even when an assertion fails.
                ToolbarControl.Register(typeof(DrateNexToolbar));
                ToolbarControl.Register(typeof(SideBand));
                ToolbarControl.Register(typeof(PlainBand));

                using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(@"CLSID\" + guid))
                {
                    Assert.Equal("drateNex Toolbar", key.GetValue(null));
                    Assert.Equal("drateNex Toolbar", key.GetValue("MenuText"));
                    Assert.Equal("drateNex Toolbar Help", key.GetValue("HelpText"));
                }
                Assert.Equal(new[] { Horizontal }, Categories(typeof(DrateNexToolbar)));
                Assert.Equal("drateNex Toolbar", Registry.LocalMachine.OpenSubKey(BrowserToolbars).GetValue(guid));

                using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(@"CLSID\" + typeof(SideBand).GUID.ToString("B")))
                {
                    Assert.Equal("Side band", key.GetValue("MenuText"));
                    // SideBand's attribute gives only a name, so its help text falls back to the
                    // type name.
                    Assert.Equal("SideBand", key.GetValue("HelpText"));
                }
                Assert.Equal(new[] { TaskBar, Vertical }, Categories(typeof(SideBand)));

                using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(@"CLSID\" + typeof(PlainBand).GUID.ToString("B")))
                    Assert.Equal("PlainBand", key.GetValue(null));
                Assert.Empty(Categories(typeof(PlainBand)));
                // A band with the vertical and taskbar styles gets no value under the
                // browser-toolbar key.
                Assert.Null(Registry.LocalMachine.OpenSubKey(BrowserToolbars).GetValue(typeof(SideBand).GUID.ToString("B")));
            }
            finally
            {
                ToolbarControl.Unregister(typeof(DrateNexToolbar));
                ToolbarControl.Unregister(typeof(SideBand));
                ToolbarControl.Unregister(typeof(PlainBand));
            }
            // Unregister deletes the whole CLSID key and the browser-toolbar value, not just the
            // values inside them.
            Assert.Null(Registry.ClassesRoot.OpenSubKey(@"CLSID\" + guid));
            Assert.Null(Registry.ClassesRoot.OpenSubKey(@"CLSID\" + typeof(SideBand).GUID.ToString("B")));
            Assert.Null(Registry.LocalMachine.OpenSubKey(BrowserToolbars).GetValue(guid));
        }

        [Fact]
        public void InstallValuesComeFromTheInstallersKey()
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(InstallPath))
            {
                key.SetValue("UID", "uid-1");
                key.SetValue("Version", "1.2.3");
                key.SetValue("OsVersion", "6.1");
            }
            Assert.Equal("uid-1", ToolbarControl.GetUID());
            Assert.Equal("1.2.3", ToolbarControl.GetVersion());
            Assert.Equal("6.1", ToolbarControl.GetOsVersion());

            // Once the key is gone, each getter returns "" instead of null or throwing.
            Registry.LocalMachine.DeleteSubKeyTree(InstallPath);
            Assert.Equal("", ToolbarControl.GetUID());
            Assert.Equal("", ToolbarControl.GetVersion());
            Assert.Equal("", ToolbarControl.GetOsVersion());
        }

        [Fact]
        public void TimeZonesAreSortedByTheOffsetInTheirDisplayNames()
        {
            // The zones are written out of order and mix the "(UTC+hh:mm)", "(GMT+hh:mm)" and bare
            // "(UTC)" forms; bare "(UTC)" counts as zero offset.
            WriteTimeZones(
                new[] { "India Standard Time", "(UTC+05:30) Chennai" },
                new[] { "GMT Standard Time", "(UTC) Dublin" },
                new[] { "E. South America Standard Time", "(UTC-03:00) Brasilia" },
                new[] { "W. Europe Standard Time", "(GMT+01:00) Amsterdam" },
                new[] { "UTC", "(UTC) Coordinated Universal Time" });
            try
            {
                // TimeZoneGMT is hours times 100 plus minutes: "+05:30" gives 530, "-03:00" gives
                // -300 and "+01:00" gives 100.
                ArrayList zones = Functions.GetTimeZones();
                // Mono's registry keeps key names in lower case.
                string[] ties = Registry.LocalMachine.OpenSubKey(TimeZonesPath).GetSubKeyNames()
                    .Select(name => name.ToUpperInvariant()).Where(name => name == "UTC" || name == "GMT STANDARD TIME").ToArray();

                Assert.Equal(new[] { -300, 0, 0, 100, 530 }, zones.Cast<ToolbarLib.TimeZoneInfo>().Select(z => z.TimeZoneGMT));
                Assert.Equal(new[] { "E. SOUTH AMERICA STANDARD TIME", ties[0], ties[1], "W. EUROPE STANDARD TIME", "INDIA STANDARD TIME" },
                    zones.Cast<ToolbarLib.TimeZoneInfo>().Select(z => z.StandardName.ToUpperInvariant()));
                // DaylightName holds the Display value of the last zone after sorting.
                Assert.Equal("(UTC+05:30) Chennai", ((ToolbarLib.TimeZoneInfo)zones[4]).DaylightName);
            }
            finally
            {
                Registry.LocalMachine.DeleteSubKeyTree(TimeZonesPath, false);
            }
        }

        [Fact]
        public void DownLoadImageReadsAnImageOnceAndCachesIt()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".png");
            using (Bitmap bitmap = new Bitmap(3, 2))
                bitmap.Save(file, ImageFormat.Png);
            // The file path is turned into a file URI so the image is read through a URL.
            string url = new Uri(file).AbsoluteUri;
            Hashtable table = new Hashtable();

            Image image = Functions.DownLoadImage(url, ref table);
            Assert.Equal(new Size(3, 2), image.Size);
            // The file is deleted before the second call, so getting the same instance back proves
            // it came from the table.
            File.Delete(file);
            Assert.Same(image, Functions.DownLoadImage(url, ref table));

            // A failed read returns null and is not stored, so the table still holds only one
            // entry.
            Assert.Null(Functions.DownLoadImage(url + ".missing", ref table));
            Assert.Equal(1, table.Count);
        }
    }
}
