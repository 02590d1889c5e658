using System;
using System.Collections;
using System.Linq;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Web.Services;
using System.Windows.Forms;
using Interfaces;
using Microsoft.Win32;
using SHDocVw;
using System.Diagnostics;

#pragma warning disable 1591

namespace ToolbarLib
{
    // ToolbarControl class
    // -- Base class for all ToolBox Controls. To create a ToolBox Control derive
    // -- from this class and add the correct BandObject attribute.
    public partial class ToolbarControl : UserControl, IObjectWithSite, IDeskBand, IOleWindow, IDockingWindow, IInputObject
    {
        /// <summary>
        /// Path under HKEY_LOCAL_MACHINE that holds the UID, Version and OsVersion values read
        /// below.
        /// </summary>
        private const string _ToolbarRegistryPath = @"SOFTWARE\drateNex Toolbar\ie Toolbar";

        protected WebBrowserClass Explorer;   // reference to the explorer hosting this band object
        protected IInputObjectSite BandObjectSite;
                                              // reference to the BandObjectSite provided by explorer

        /// <summary>
        /// This event is triggered, when the ToolBox control is assigned to an
        /// explorer. By implementing the <c>SetSite</c> // method -- which is
        /// triggered when the object gets attached to the explorer -- there occured
        /// some problems with non-activated controls: If you had a control with
        /// timers pointing on it, you would receive exceptions because the
        /// <c>handle</c> property of the control was still 0 when the object was
        /// attached to the site. So i decided to fire this event just after the
        /// control window has been created.
        /// </summary>
        public event EventHandler ExplorerAttached;

        // Unique ID of the toolbar control
        public string LocalUID = "";

        // status variables
        public bool isAlive = true;
        /// <summary>
        /// Set to true only by the first-install path in ShowToolBar.
        /// </summary>
        public bool isFirstInstall = false;

        // private properties
        private Size _minSize = new Size(-1, -1);
        /// <summary>
        /// -1,-1 is both the field's starting value and the designer default, so the designer does
        /// not serialize an unchanged size.
        /// </summary>
        private Size _maxSize = new Size(-1, -1);
        private Size _integralSize = new Size(-1, -1);
        private string _title;
        private System.ComponentModel.IContainer components = null;

        public ToolbarControl()
            : base()
        {
            // Visual styles must be enabled before any child control is created, so this comes
            // before InitializeComponent.
            Application.EnableVisualStyles();
            // LocalUID is a new value for each instance and is separate from the installation UID
            // stored in the registry.
            LocalUID = Guid.NewGuid().ToString();

            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }


        #region public Properties

        [DefaultValue("")]
        [Browsable(true)]
        public string Title
        {
            get { return _title; }
            set { _title = value; }
        }

        [Browsable(true)]
        [DefaultValue(typeof(Size), "-1,-1")]
        public Size MinSize
        {
            get { return _minSize; }
            set { _minSize = value; }
        }

        [DefaultValue(typeof(Size), "-1,-1")]
        [Browsable(true)]
        public Size MaxSize
        {
            get { return _maxSize; }
            set { _maxSize = value; }
        }

        [Browsable(true)]
        [DefaultValue(typeof(Size), "-1,-1")]
        public Size IntegralSize
        {
            get { return _integralSize; }
            set { _integralSize = value; }
        }

        #endregion //public Properties

        #region implemented Methods and Properties from IDeskBand

        // called by explorer to determine the properties of the deskband window
        // fills in the DESKBANDINFO structure. look in iInterface.cs for more information
        public virtual void GetBandInfo(uint dwBandID, uint dwViewMode, ref DESKBANDINFO dbi)
        {
            // Only fields whose flag is set in dwMask are filled; the host ignores the others.
            if ((dbi.dwMask & DBIM.MINSIZE) != 0)
            {
                dbi.ptMinSize.X = MinSize.Width;
                dbi.ptMinSize.Y = MinSize.Height;
            }

            if ((dbi.dwMask & DBIM.MAXSIZE) != 0)
            {
                dbi.ptMaxSize.X = MaxSize.Width;
                dbi.ptMaxSize.Y = MaxSize.Height;
            }

            if ((dbi.dwMask & DBIM.INTEGRAL) != 0)
            {
                dbi.ptIntegral.X = IntegralSize.Width;
                dbi.ptIntegral.Y = IntegralSize.Height;
            }

            if ((dbi.dwMask & DBIM.TITLE) != 0)
            {
                dbi.wszTitle = Title;
            }

            if ((dbi.dwMask & DBIM.MODEFLAGS) != 0)
            {
                // VARIABLEHEIGHT lets the host resize the band's height in steps of ptIntegral.
                dbi.dwModeFlags = DBIMF.VARIABLEHEIGHT;
            
            }

            // Clearing the flag tells the host to paint its own default background behind the
            // band.
            if ((dbi.dwMask & DBIM.BKCOLOR) != 0)
            {
                //Use the default background color by removing this flag.
                dbi.dwMask &= ~DBIM.BKCOLOR;
            }

            dbi.dwModeFlags |= DBIMF.BREAK;
        }

        // this method gets called anytime the band is shown or hidden
        public virtual void ShowDW(bool fShow)
        {
            if (fShow)
                Show();
            else
                Hide();
        }

        // called when the toolband will be closed, disposes the control
        public virtual void CloseDW(uint dwReserved)
        {
            Dispose(true);
        }

        // normally used to adjust toolband size depending on the amount of space available,
        // but we return without doing anything
        public virtual void ResizeBorderDW(IntPtr prcBorder, object punkToolbarSite, bool fReserved)
        {
            return;
        }

        // IOleWindow::GetWindow returns the handle of the band window
        public virtual void GetWindow(out IntPtr phwnd)
        {
            phwnd = Handle;
        }

        // This method doesn't get called by explorer, so we do nothing
        public virtual void ContextSensitiveHelp(bool fEnterMode) { ; }

        #endregion // IDeskbands

        public bool Offline
        {
            get
            {
                return Explorer.Offline;
            }
        }

        #region implemented methods from IObjectWithSite

        // IObjectWithSite::SetSite is called by the hosting application of this band object
        public virtual void SetSite(object pUnkSite)
        {
            try
            {
                // A site that implements IInputObjectSite goes to the normal attach path; a
                // browser object goes to the first-install path. Any exception, including the one
                // raised under the designer, is swallowed.
                if (pUnkSite is IInputObjectSite)
                {
                    _SetSite(pUnkSite);
                }
                else if (pUnkSite is InternetExplorer)
                {
                    ShowToolBar(pUnkSite);
                }
            }
            catch
            {
                // We will recieve an exception when the VS Designer tries to obtain our site
                // need to see how to differientiate between an instantiation by explorer itself
                // or by the designer
            }
        }

        // keeps the site and attaches the explorer that its service provider hands out
        private void _SetSite(object pUnkSite)
        {
            if (BandObjectSite != null && Marshal.IsComObject(BandObjectSite))
                Marshal.ReleaseComObject(BandObjectSite);
            if (Explorer != null && Marshal.IsComObject(Explorer))
                Marshal.ReleaseComObject(Explorer);

            BandObjectSite = (IInputObjectSite)pUnkSite;

            Guid guid = ExplorerGUIDs.IID_IWebBrowserApp;
            Guid riid = ExplorerGUIDs.IID_IUnknown;
            object w;
            ((_IServiceProvider)BandObjectSite).QueryService(ref guid, ref riid, out w);

            // the browser's COM object needs a typed wrapper; a managed browser is one already
            Explorer = w as WebBrowserClass ?? (WebBrowserClass)Marshal.CreateWrapperOfType(w, typeof(WebBrowserClass));

            // see ExplorerAttached: fired once the control window exists
            if (IsHandleCreated)
                OnExplorerAttached(EventArgs.Empty);
            else
                HandleCreated += delegate { OnExplorerAttached(EventArgs.Empty); };
        }

        // IObjectWithSite::GetSite is called when the band object is created/destroyed.
        // We need to return the pointer of the object that created the band.
        public virtual void GetSite(ref Guid riid, out object ppvSite)
        {
            ppvSite = BandObjectSite;
        }

        #endregion // implemented methods from IObjectWithSite

        #region Implemented Inputobject methods

        public virtual void UIActivateIO(int fActivate, ref MSG Msg)
        {
            if (fActivate != 0)
            {
                Control NextControl = GetNextControl(this, true);

                // With Shift held, activation steps back one control from the first one, so the
                // band is entered from the other direction.
                if (ModifierKeys == Keys.Shift)
                    NextControl = GetNextControl(NextControl, false);

                if (NextControl != null)
                    NextControl.Select();

                Focus();
            }
        }

        public virtual int HasFocusIO()
        {
            // IInputObject.HasFocusIO expects HRESULT-style codes: 0 (S_OK) when this band or one
            // of its children holds focus, 1 (S_FALSE) otherwise.
            return (ContainsFocus) ? 0 : 1;
        }

        public virtual int TranslateAcceleratorIO(ref MSG msg)
        {
            if (msg.message == (int)WinMessages.WM_KEYDOWN)
            {
                // Tab and F6 cycle focus through the band's controls, backwards when Shift is
                // held, wrapping at the ends. Returning 0 marks the key as handled; 1 lets the
                // browser process it.
                if (msg.wParam == (uint)VKeys.VK_TAB || msg.wParam == (uint)VKeys.VK_F6)
                {
                    if (SelectNextControl(ActiveControl, (ModifierKeys != Keys.Shift), true, true, false))
                        return 0;	//S_OK
                }
            }
            return 1; //S_FALSE
        }
        #endregion //implemented Inputobject methods

        #region virtual event raisers

        /// <summary>
        /// fires the <c>ExplorerAttached</c> event
        /// </summary>
        /// <param name="ea">An EventArgs that contains the event data.</param>
        protected virtual void OnExplorerAttached(EventArgs ea)
        {
            if (ExplorerAttached != null)
                ExplorerAttached(this, ea);
        }

        #endregion // virtual event raisers

        #region overridden events from Control class

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            BandObjectSite.OnFocusChangeIS(this, 1);    // 1=this control got focus
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            // Only report the loss when no child control is active, so moving focus between
            // controls inside the band does not tell the site that the band lost focus.
            if (ActiveControl == null)
                BandObjectSite.OnFocusChangeIS(this, 0);    // 0=this control lost the focus
        }

        #endregion // overridden events

        #region public static methods


        /// <summary>
        /// retrive Unique ID of the toolbar.
        /// </summary>
        /// <returns>String</returns>
        public static string GetUID()
        {
            // A missing key gives "", and so does a missing value, because Convert.ToString(null)
            // returns an empty string.
            RegistryKey key = Registry.LocalMachine.OpenSubKey(_ToolbarRegistryPath);
            string sUID = "";
            if (key != null)
            {
                sUID = Convert.ToString(key.GetValue("UID"));
                key.Close();
            }
            return sUID;
        }


        /// <summary>
        /// retrive version of the toolbar.
        /// </summary>
        /// <returns>String</returns>
        public static string GetVersion()
        {
            RegistryKey key = Registry.LocalMachine.OpenSubKey(_ToolbarRegistryPath);

            if (key != null)
            {
                string sVersion = Convert.ToString(key.GetValue("Version"));
                key.Close();
                return sVersion;
            }

            return "";
        }


        /// <summary>
        /// retrive OsVersion.
        /// </summary>
        /// <returns>String</returns>
        public static string GetOsVersion()
        {
            RegistryKey key = Registry.LocalMachine.OpenSubKey(_ToolbarRegistryPath);

            if (key != null)
            {
                string sOsVersion = Convert.ToString(key.GetValue("OsVersion"));
                key.Close();
                return sOsVersion;
            }

            return "";
        }


        /// <summary>
        /// Navigates to given URL
        /// </summary>
        public void NavigateToURL(string pUrl)
        {
            // Passing null for flags, target frame, post data and headers makes this a plain GET
            // in the current window.
            object oNil = null;
            Explorer.Navigate(pUrl, ref oNil, ref oNil, ref oNil, ref oNil);
        }

        /// <summary>
        /// Set User Time ZOne
        /// </summary>
        private void SetTimeZone()
        {
            try
            {
                string sUID = GetUID();
                // An empty UID means the registry key or value is missing, and nothing is sent.
                if (sUID.Length > 0)
                {
                    System.TimeZone currentZone = System.TimeZone.CurrentTimeZone;

                    System.Collections.ArrayList TimeZones = Functions.GetTimeZones();
                    TimeZoneInfo ti = new TimeZoneInfo();
                    foreach (TimeZoneInfo curTimeZone in TimeZones)
                    {
                        // Zones are matched by standard name only. If none matches, ti keeps its
                        // freshly built default, and any failure is caught by the outer handler.
                        if (curTimeZone.StandardName == currentZone.StandardName)
                        {
                            ti = curTimeZone;
                            break;
                        }
                    }

                    // Settings are sent only when the matched zone has a non-empty daylight name.
                    if (ti.DaylightName.Length > 0)
                    {
                        try
                        {
                            Toolbar.Webservice.EvroNo oTool = new Toolbar.Webservice.EvroNo();
                            lorroLin.EvroNo.User oUserData = new lorroLin.EvroNo.User();
                            oUserData.UID = sUID;

                            // The server returns the user record; its ID, not the local UID, links
                            // the setting to the user.
                            oUserData = oTool.ConnectUserUID(sUID, oUserData);

                            lorroLin.EvroNo.UserSetting oSetting = new lorroLin.EvroNo.UserSetting();
                            oSetting.UserID = oUserData.ID;
                            oSetting.MainUser = oUserData;
                            oSetting.KeyID = 0;
                            oSetting.Key = "timezonedisplay";
                            oSetting.UserSettingType = lorroLin.EvroNo.UserSettingType.UserSetting;
                            oSetting.Value = ti.DaylightName;
                            // Each update has its own try, so a failed "timezonedisplay" write
                            // does not stop the "timezone" write.
                            try { oTool.UpdateUserSetting(oSetting); }
                            catch { }

                            try
                            {
                                // The same setting object is reused; only Key and Value change for
                                // the second call.
                                oSetting.MainUser = oUserData;
                                oSetting.Key = "timezone";
                                oSetting.Value = ti.TimeZoneGMT.ToString();
                                oTool.UpdateUserSetting(oSetting);
                            }
                            catch { }
                        }
                        catch { }
                    }


                }
            }
            catch { }
        }

        #endregion // public static methods

        #region public static registry methods

        // private method that shows the toolbar band in the explorer upon first install.
        private void ShowToolBar(object site)
        {
            try
            {
                // The flag is set before anything else, so it is true even if a later step throws.
                isFirstInstall = true;
                SetTimeZone();

                InternetExplorer browser = site as InternetExplorer;
                if (browser == null)
                    return;

                // The "B" format gives the braced string form, e.g. "{2FBF9890-...}", which
                // ShowBrowserBar takes as a bar CLSID.
                object barGuid = new Guid(Constants.ToolbarGUID).ToString("B");
                object barSize = null;
                object showBar = true;
                ((IWebBrowser2)browser).ShowBrowserBar(ref barGuid, ref showBar, ref barSize);

                // try to remove the browser helper object key to disable the Background Process
                try
                {
                    // This removes the browser-helper registration under the same GUID; any
                    // failure, such as a missing key or no access rights, is ignored.
                    Registry.LocalMachine.DeleteSubKey(
                      @"SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\"
                      + @"Browser Helper Objects\{" + Constants.ToolbarGUID + "}");
                }
                catch { }
            }
            catch { }
        }

        [ComRegisterFunction]
        public static void Register(Type t)
        {
            // The "B" format gives a braced GUID, which is the form the CLSID key name and the
            // Toolbar value name use.
            string sGUID = t.GUID.ToString("B");

            // Create branch for component
            // HKEY_CLASSES_ROOT\CLSID\{component GUID}
            RegistryKey keyParent = Registry.ClassesRoot.CreateSubKey(@"CLSID\" + sGUID);
            RegistryKey keyImplCat = keyParent.CreateSubKey(@"Implemented Categories");

            object[] attributes = t.GetCustomAttributes(typeof(BandObjectAttribute), false);

            string sName = t.Name;
            string sHelpText = t.Name;
            BandObjectStyle dwStyle = 0;

            // The attribute is used only when exactly one is present. A null Name or HelpText
            // falls back to the type name, and with no attribute the style stays 0, so no category
            // key is written.
            if (attributes.Length == 1)
            {
                if (((BandObjectAttribute)attributes[0]).Name != null) sName = ((BandObjectAttribute)attributes[0]).Name;
                if (((BandObjectAttribute)attributes[0]).HelpText != null) sHelpText = ((BandObjectAttribute)attributes[0]).HelpText;
                dwStyle = ((BandObjectAttribute)attributes[0]).Style;
            }

            keyParent.SetValue(null, sName);           // Standardwert, BandObject-Name
            keyParent.SetValue("MenuText", sName);     // Menüanzeigename
            keyParent.SetValue("HelpText", sHelpText);     // Menühelptext

            // ICO H Implemented Category
            if (0 != (dwStyle & BandObjectStyle.Horizontal))
                keyImplCat.CreateSubKey("{00021493-0000-0000-C000-000000000046}").Close();

            // ICO V Implemented Category
            if (0 != (dwStyle & BandObjectStyle.Vertical))
                keyImplCat.CreateSubKey("{00021494-0000-0000-C000-000000000046}").Close();

            // ICO Task Bar Implemented Category
            if (0 != (dwStyle & BandObjectStyle.TaskBar))
                keyImplCat.CreateSubKey("{00021492-0000-0000-C000-000000000046}").Close();

            // Writing the GUID under the browser's Toolbar key makes the band load at startup; the
            // value is the display name.
            if (0 != (dwStyle & BandObjectStyle.ExplorerToolbar))
                //Add to bands that will be loaded at startup.
                using (RegistryKey keyToolbar = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\Internet Explorer\Toolbar"))
                    keyToolbar.SetValue(sGUID,sName);

            keyImplCat.Close();
            keyParent.Close();
        }

        // standard implementation that removes some special keys from the registry
        [ComUnregisterFunction]
        public static void Unregister(Type t)
        {
            string sGUID = t.GUID.ToString("B");

            object[] attributes = t.GetCustomAttributes(typeof(BandObjectAttribute), false);
            BandObjectStyle dwStyle = 0;

            if (attributes.Length == 1)
            {
                dwStyle = ((BandObjectAttribute)attributes[0]).Style;
            }

            // DeleteValue with false does not throw when the value is already gone.
            if (0 != (dwStyle & BandObjectStyle.ExplorerToolbar))
                Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\Internet Explorer\Toolbar")
                    .DeleteValue(sGUID, false);

            // Delete the CLSID from Registry
            Registry.ClassesRoot.CreateSubKey("CLSID").DeleteSubKeyTree(sGUID);

        }

        #endregion // public static registry methods

        #region Dispose
        protected override void Dispose(bool disposing)
        {
            // components is null until the designer adds a component that needs it.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ToolbarControl
            // 
            this.BackColor = System.Drawing.Color.Transparent;
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "ToolbarControl";
            this.ResumeLayout(false);
        }
        #endregion // Component Designer Code
        #endregion // Dispose
    }
}
