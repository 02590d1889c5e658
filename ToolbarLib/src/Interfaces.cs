/*
 * Declares the COM interfaces a browser band implements for its host, the ones it calls back on
 * that host, and the structs and flag values passed through them. The host hands its site object
 * to SetSite. The host then asks for the band's window and sizes through IDeskBand and forwards
 * focus and keystrokes through IInputObject. In the tests and the example, that site implements
 * IInputObjectSite, which receives the band's focus reports, and _IServiceProvider, which hands
 * out the browser. Every method other than those marked PreserveSig turns a failing HRESULT into
 * an exception.
 */
namespace Interfaces
{
    using System;
    using System.Runtime.InteropServices;

    // The shell's COM interfaces and types that a band object implements and calls.
    // A COM interface that extends another repeats the base's methods first, in vtable order.

    [ComImport, Guid("FC4801A3-2BA9-11CF-A229-00AA003D7352"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IObjectWithSite
    {
        void SetSite([In, MarshalAs(UnmanagedType.IUnknown)] object pUnkSite);
        /// <summary>
        /// riid names the interface the caller wants, and the site comes back as a plain IUnknown.
        /// </summary>
        void GetSite(ref Guid riid, [MarshalAs(UnmanagedType.IUnknown)] out object ppvSite);
    }

    [ComImport, Guid("00000114-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IOleWindow
    {
        /// <summary>
        /// Hands back the band's window handle, which the host uses to place the band.
        /// </summary>
        void GetWindow(out IntPtr phwnd);
        void ContextSensitiveHelp([In] bool fEnterMode);
    }

    [ComImport, Guid("012DD920-7B26-11D0-8CA9-00A0C92DBFE8"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IDockingWindow
    {
        void GetWindow(out IntPtr phwnd);
        void ContextSensitiveHelp([In] bool fEnterMode);

        void ShowDW([In] bool fShow);
        void CloseDW([In] uint dwReserved);
        /// <summary>
        /// prcBorder stays a raw pointer to a RECT, since no RECT struct is declared here.
        /// </summary>
        void ResizeBorderDW(IntPtr prcBorder, [In, MarshalAs(UnmanagedType.IUnknown)] object punkToolbarSite, bool fReserved);
    }

    [ComImport, Guid("EB0FE172-1A3A-11D0-89B3-00A0C90A90AC"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IDeskBand
    {
        void GetWindow(out IntPtr phwnd);
        void ContextSensitiveHelp([In] bool fEnterMode);

        void ShowDW([In] bool fShow);
        void CloseDW([In] uint dwReserved);
        void ResizeBorderDW(IntPtr prcBorder, [In, MarshalAs(UnmanagedType.IUnknown)] object punkToolbarSite, bool fReserved);

        /// <summary>
        /// pdbi goes both ways: the band reads dwMask to see which fields to fill, writes them, and
        /// in the tests clears any requested bit it does not serve, such as BKCOLOR.
        /// </summary>
        void GetBandInfo(uint dwBandID, uint dwViewMode, ref DESKBANDINFO pdbi);
    }

    [ComImport, Guid("68284FAA-6A48-11D0-8C78-00C04FD918B4"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IInputObject
    {
        /// <summary>
        /// A nonzero fActivate asks the band to take the focus.
        /// </summary>
        void UIActivateIO(int fActivate, ref MSG msg);

        /// <summary>
        /// PreserveSig keeps the HRESULT as the return value, so 0 (S_OK) means the focus is inside
        /// the band and 1 (S_FALSE) means it is not, with no exception for either.
        /// </summary>
        [PreserveSig]
        int HasFocusIO();

        /// <summary>
        /// Returns 0 when the band used the key and 1 when the host should handle it; in the tests
        /// a Tab keydown gives 0, while an 'A' keydown or a Tab keyup gives 1.
        /// </summary>
        [PreserveSig]
        int TranslateAcceleratorIO(ref MSG msg);
    }

    [ComImport, Guid("F1DB8392-7331-11D0-8C99-00A0C92DBFE8"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IInputObjectSite
    {
        /// <summary>
        /// fSetFocus is nonzero when the band gained the focus and 0 when it lost it.
        /// </summary>
        [PreserveSig]
        int OnFocusChangeIS([MarshalAs(UnmanagedType.IUnknown)] object punkObj, int fSetFocus);
    }

    // COM's IServiceProvider, named apart from System.IServiceProvider.
    [ComImport, Guid("6D5140C1-7436-11CE-8034-00AA006009FA"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface _IServiceProvider
    {
        /// <summary>
        /// guidService names the service and riid the interface wanted from it.
        /// </summary>
        void QueryService(ref Guid guidService, ref Guid riid, [MarshalAs(UnmanagedType.IUnknown)] out object ppvObject);
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct POINT
    {
        public int X;
        public int Y;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct DESKBANDINFO
    {
        public DBIM dwMask;
        public POINT ptMinSize;
        public POINT ptMaxSize;
        public POINT ptIntegral;
        public POINT ptActual;
        /// <summary>
        /// With CharSet.Unicode, ByValTStr marshals the title inline as 256 UTF-16 characters,
        /// matching the native fixed array, rather than as a pointer.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string wszTitle;
        public DBIMF dwModeFlags;
        public int crBkgnd;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct MSG
    {
        public IntPtr hwnd;
        public uint message;
        public uint wParam;
        public int lParam;
        public uint time;
        public POINT pt;
    }

    /// <summary>
    /// Each bit asks for one DESKBANDINFO field, so DESKBANDINFO's host combines them, for example
    /// MINSIZE | TITLE = 0x0011.
    /// </summary>
    [Flags]
    public enum DBIM : uint
    {
        MINSIZE = 0x0001,
        MAXSIZE = 0x0002,
        INTEGRAL = 0x0004,
        TITLE = 0x0010,
        MODEFLAGS = 0x0020,
        BKCOLOR = 0x0040,
    }

    [Flags]
    public enum DBIMF : uint
    {
        /// <summary>
        /// VARIABLEHEIGHT lets the host resize the band in steps of ptIntegral, and BREAK starts
        /// the band on a new row.
        /// </summary>
        VARIABLEHEIGHT = 0x0008,
        BREAK = 0x0100,
    }

    public enum WinMessages
    {
        /// <summary>
        /// The tests pass only keydowns as Tab presses, and 0x0101, the keyup, is left to the host.
        /// </summary>
        WM_KEYDOWN = 0x0100,
    }

    public enum VKeys
    {
        VK_TAB = 0x09,
        VK_F6 = 0x75,
    }
}
