/*
 * Wraps the global assembly cache enumerators in two pull-style classes. AssemblyCacheEnum parses
 * an optional display name into an IAssemblyName filter and opens a GAC enumerator through Utils.
 * Each GetNextAssembly call then returns one formatted full name, until it returns null.
 * AssemblyCacheInstallReferenceEnum does the same for the install references of one assembly,
 * copying each native reference into an InstallReference object. Negative HRESULTs become managed
 * exceptions through Marshal.ThrowExceptionForHR, except the one that marks the end of the
 * reference list.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace lorroLin
{
    [ComVisible(false)]
    public class AssemblyCacheEnum
    {
        IAssemblyEnum m_AssemblyEnum = null;
        /// <summary>
        /// Set once the enumerator yields a null name, so later calls return null without calling
        /// the COM enumerator again.
        /// </summary>
        bool done = false;
        public AssemblyCacheEnum(string assemblyName)
        {
            IAssemblyName fusionAsmName = null;
            int hr = 0;
            // A null name leaves fusionAsmName null and hr at 0, so the enumerator is created with
            // no name filter.
            if (assemblyName != null)
            {
                hr = Utils.CreateAssemblyNameObject(out fusionAsmName, assemblyName,
                    CreateAssemblyNameObjectFlags.CANOF_PARSE_DISPLAY_NAME, IntPtr.Zero);
            }

            if (hr >= 0)
            {
                hr = Utils.CreateAssemblyEnum(out m_AssemblyEnum, IntPtr.Zero,
                    fusionAsmName, AssemblyCacheFlags.GAC, IntPtr.Zero);
            }
            // Covers a failure from either step, because the enumerator is only created when
            // parsing succeeded.
            if (hr < 0)
            {
                // Throw an exception if we could not instantiate an 
                // AssemblyEnum object.
                Marshal.ThrowExceptionForHR(hr);
            }
        }

        public string GetNextAssembly()
        {
            int hr = 0;
            IAssemblyName asmName = null;

            if (done) return null;

            // A negative hr throws, while a success with a null name marks the end of the
            // sequence.
            hr = m_AssemblyEnum.GetNextAssembly(IntPtr.Zero, out asmName, 0);
            if (hr < 0)
            {

                // Throw an exception if we cannot get the next assembly.
                Marshal.ThrowExceptionForHR(hr);
            }

            if (asmName != null)
            {
                return GetFullName(asmName);
            }
            else
            {
                done = true;
                return null;
            }
        }



        #region private methods
        private string GetFullName(IAssemblyName fusionAsmName)
        {
            StringBuilder sb = new StringBuilder(1024);
            // GetDisplayName receives the buffer capacity in size, which is passed by ref.
            uint size = (uint)sb.Capacity;

            int hr = fusionAsmName.GetDisplayName(sb, ref size,
                CreateAssemblyNameDisplayFlags.ASM_DISPLAYF_VERSION |
                CreateAssemblyNameDisplayFlags.ASM_DISPLAYF_CULTURE |
                CreateAssemblyNameDisplayFlags.ASM_DISPLAYF_PUBLIC_KEY_TOKEN |
                CreateAssemblyNameDisplayFlags.ASM_DISPLAYF_FULL);
            if (hr < 0)
            {
                Marshal.ThrowExceptionForHR(hr);
            }
            return sb.ToString();
        }
        #endregion 
    }
    public class AssemblyCacheInstallReferenceEnum
    {
        IInstallReferenceEnum refEnum;

        public AssemblyCacheInstallReferenceEnum(string assemblyName)
        {
            IAssemblyName fusionAsmName = null;
            // Unlike AssemblyCacheEnum, a null assemblyName is passed straight to the parser
            // rather than skipped.
            int hr = Utils.CreateAssemblyNameObject(out fusionAsmName, assemblyName,
                CreateAssemblyNameObjectFlags.CANOF_PARSE_DISPLAY_NAME, IntPtr.Zero);

            if (hr >= 0)
            {
                hr = Utils.CreateInstallReferenceEnum(out refEnum, fusionAsmName, 0, IntPtr.Zero);
            }
            if (hr < 0)
            {
                Marshal.ThrowExceptionForHR(hr);
            }
        }
        public InstallReference GetNextReference()
        {
            IInstallReferenceItem installRef;
            // Get next install reference.
            int hr = refEnum.GetNextInstallReferenceItem(out installRef, 0, IntPtr.Zero);
            // This HRESULT is tested before the generic failure check and ends the enumeration
            // with null, so callers loop until they get null.
            if (hr == unchecked((int)0x80070103))
            {
                return null;
            }
            if (hr < 0)
            {
                Marshal.ThrowExceptionForHR(hr);
            }

            // The placeholder values are overwritten by PtrToStructure below, which requires
            // InstallReference to have a layout matching the native data.
            InstallReference insRef = new InstallReference(Guid.Empty, 
                string.Empty, string.Empty);
            IntPtr refData;
            hr = installRef.GetReference(out refData, 0, IntPtr.Zero);
            if (hr < 0)
            {
                Marshal.ThrowExceptionForHR(hr);
            }

            Marshal.PtrToStructure(refData, insRef);
            return insRef;
        }
    }
}
