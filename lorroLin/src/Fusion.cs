/*
 * Declares the entry points in fusion.dll and the COM interfaces they hand out, used to list
 * assemblies in the global assembly cache and the install references that keep each one there.
 * CreateAssemblyNameObject with CANOF_PARSE_DISPLAY_NAME turns a display name string into an
 * IAssemblyName. That name then filters CreateAssemblyEnum, with GAC, or
 * CreateInstallReferenceEnum. Their enumerators hand out one IAssemblyName or
 * IInstallReferenceItem per call, and GetReference points to a FUSION_INSTALL_REFERENCE, laid out
 * here as InstallReference.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace lorroLin
{
    // Declarations of the global assembly cache's API in fusion.dll.
    [ComVisible(false)]
    internal static class Utils
    {
        /// <summary>
        /// Returns the HRESULT as an int, 0 on success, rather than throwing.
        /// </summary>
        [DllImport("fusion.dll")]
        internal static extern int CreateAssemblyNameObject(out IAssemblyName ppAssemblyNameObj,
            [MarshalAs(UnmanagedType.LPWStr)] string szAssemblyName,
            CreateAssemblyNameObjectFlags flags, IntPtr pvReserved);

        [DllImport("fusion.dll")]
        internal static extern int CreateAssemblyEnum(out IAssemblyEnum pEnum, IntPtr pUnkReserved,
            IAssemblyName pName, AssemblyCacheFlags flags, IntPtr pvReserved);

        [DllImport("fusion.dll")]
        internal static extern int CreateInstallReferenceEnum(out IInstallReferenceEnum ppRefEnum,
            IAssemblyName pName, uint dwFlags, IntPtr pvReserved);
    }

    // Slots are declared in vtable order up to the last one that is called.
    [ComImport, Guid("CD193BC0-B4BC-11d2-9833-00C04FC31D2E"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IAssemblyName
    {
        [PreserveSig]
        int SetProperty(uint PropertyId, IntPtr pvProperty, uint cbProperty);

        [PreserveSig]
        int GetProperty(uint PropertyId, IntPtr pvProperty, ref uint pcbProperty);

        [PreserveSig]
        int Finalize();

        /// <summary>
        /// pccDisplayName passes in the buffer size in characters and comes back with the length
        /// used; when the buffer is too small, the call fails and reports the size needed there.
        /// </summary>
        [PreserveSig]
        int GetDisplayName([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder szDisplayName,
            ref uint pccDisplayName, uint dwDisplayFlags);
    }

    [ComImport, Guid("21B8916C-F28E-11D2-A473-00C04F8EF448"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IAssemblyEnum
    {
        /// <summary>
        /// Returns 0 while it hands out an assembly and 1 (S_FALSE) once the enumeration is
        /// exhausted.
        /// </summary>
        [PreserveSig]
        int GetNextAssembly(IntPtr pvReserved, out IAssemblyName ppName, uint dwFlags);
    }

    [ComImport, Guid("56B1A988-7C0C-4AA2-8639-C3EB5A90226F"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IInstallReferenceEnum
    {
        [PreserveSig]
        int GetNextInstallReferenceItem(out IInstallReferenceItem ppRefItem, uint dwFlags, IntPtr pvReserved);
    }

    [ComImport, Guid("582DAC66-E678-449F-ABA6-6FAAEC8A9394"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IInstallReferenceItem
    {
        /// <summary>
        /// ppRefData points to a FUSION_INSTALL_REFERENCE in the InstallReference layout.
        /// </summary>
        [PreserveSig]
        int GetReference(out IntPtr ppRefData, uint dwFlags, IntPtr pvReserved);
    }

    internal enum CreateAssemblyNameObjectFlags
    {
        CANOF_PARSE_DISPLAY_NAME = 0x1,
    }

    internal enum AssemblyCacheFlags
    {
        GAC = 0x2,
    }

    // Constants rather than an enum: GetFullName combines them into the uint that GetDisplayName takes.
    internal static class CreateAssemblyNameDisplayFlags
    {
        /// <summary>
        /// Bits to OR together: VERSION | CULTURE | PUBLIC_KEY_TOKEN = 0x7 asks for the name with
        /// Version, Culture and PublicKeyToken.
        /// </summary>
        public const uint ASM_DISPLAYF_VERSION = 0x1;
        public const uint ASM_DISPLAYF_CULTURE = 0x2;
        public const uint ASM_DISPLAYF_PUBLIC_KEY_TOKEN = 0x4;
        public const uint ASM_DISPLAYF_FULL = 0xA7;
    }

    // An install reference of an assembly, in the layout of FUSION_INSTALL_REFERENCE.
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public class InstallReference
    {
        /// <summary>
        /// The native struct starts with its own byte size, and cbSize holds it.
        /// </summary>
        int cbSize;
        int flags;
        Guid guidScheme;
        [MarshalAs(UnmanagedType.LPWStr)]
        string identifier;
        [MarshalAs(UnmanagedType.LPWStr)]
        string description;

        public InstallReference(Guid guid, string id, string data)
        {
            // Marshal.SizeOf counts the two strings as pointers: 4 + 4 + 16 + 4 + 4 = 32 bytes in
            // a 32-bit process, and 4 + 4 + 16 + 8 + 8 = 40 in a 64-bit one.
            cbSize = Marshal.SizeOf(typeof(InstallReference));
            flags = 0;
            guidScheme = guid;
            identifier = id;
            description = data;
        }

        /// <summary>
        /// The scheme GUID tells how Identifier and Description are to be read.
        /// </summary>
        public Guid GuidScheme { get { return guidScheme; } }

        public string Identifier { get { return identifier; } }

        public string Description { get { return description; } }
    }
}
