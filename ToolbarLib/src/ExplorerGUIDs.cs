/*
 * Exposes two COM interface IDs as static Guids; the protected constructor leaves only the static
 * fields usable.
 */
namespace ToolbarLib
{
    using System;

    internal abstract class ExplorerGUIDs
    {
        protected ExplorerGUIDs()
        {
        }

        public static readonly Guid IID_IWebBrowserApp = new Guid("{0002DF05-0000-0000-C000-000000000046}");
        public static readonly Guid IID_IUnknown = new Guid("{00000000-0000-0000-C000-000000000046}");
    }
}
