// Stand-in for Internet Explorer's interop assembly SHDocVw, for machines without the browser.
// It holds only the members that ToolbarLib calls, and keeps what it is asked so that a caller
// (the example, a test) can see it.
namespace SHDocVw
{
    public interface IWebBrowser2
    {
        bool Offline { get; set; }

        void Navigate(string URL, ref object Flags, ref object TargetFrameName, ref object PostData, ref object Headers);

        void ShowBrowserBar(ref object pvaClsid, ref object pvarShow, ref object pvarSize);
    }

    public interface InternetExplorer : IWebBrowser2
    {
    }

    public class WebBrowserClass : InternetExplorer
    {
        public bool Offline { get; set; }

        // The URL that the browser was last asked to open.
        public string LocationURL { get; private set; }

        // The CLSID of the bar that the browser shows, null when none is shown.
        public string BrowserBar { get; private set; }

        public void Navigate(string URL, ref object Flags, ref object TargetFrameName, ref object PostData, ref object Headers)
        {
            LocationURL = URL;
        }

        public void ShowBrowserBar(ref object pvaClsid, ref object pvarShow, ref object pvarSize)
        {
            BrowserBar = true.Equals(pvarShow) ? (string)pvaClsid : null;
        }
    }
}
