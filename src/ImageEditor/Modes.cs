using System.Windows.Forms;
using Imaging.SDK;
using ImageUtilities;
using ImageViewer;
using MyDialogs;
using ImageEditor.StandardDialogs;
using ImageColorPicker;
using LangCtrl;

namespace ImageEditor
{
	// Editor Modi
	/// <summary>
	/// Modes in which the editor can be opened.
	/// </summary>
	public enum ImageEditorModes
	{
		Standard,
		ImagePoolEdit,
		EyeCatcher
	}
	
	/// <summary>
	/// Selects which help is used, or none.
	/// </summary>
	public enum HelpModes
	{
		None,
		Seldaria,
		ZENLATO,
		Standalone
	}
}
