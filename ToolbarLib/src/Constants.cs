/*
 * Holds compile-time string constants for the toolbar's display name, help text, GUID and full
 * assembly name.
 */
namespace ToolbarLib
{
	internal class Constants
	{
		public const string ToolbarName			= "drateNex Toolbar";
		public const string ToolbarHelpText		= "drateNex Toolbar Help";
		public const string ToolbarGUID			= "2FBF9890-6C46-4a4a-A910-C05BCEEA7FD4";
		public const string Assembly			= "Toolbar.drateNex, Version=1.0.0.0, Culture=neutral, PublicKeyToken=f3b379568ad35c28";

	}
}
