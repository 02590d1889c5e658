namespace ToolbarLib
{
    using System.Runtime.InteropServices;

    // The toolbar band that the browser creates.
    [ComVisible(true)]
    [Guid(Constants.ToolbarGUID)]
    [BandObject(Constants.ToolbarName, BandObjectStyle.Horizontal | BandObjectStyle.ExplorerToolbar, HelpText = Constants.ToolbarHelpText)]
    public class DrateNexToolbar : ToolbarControl
    {
    }
}
