namespace MyDialogs
{
	// Schaltflächen des Bestätigungsdialogs
	/// <summary>
	/// Buttons shown by the confirmation dialog.
	/// </summary>
	public enum ButtonSets
	{
		YesNo,
		OkCancel
	}
	
	// Symbole des Bestätigungsdialogs
	/// <summary>
	/// Icons the confirmation dialog can show.
	/// </summary>
	public enum ConfirmIcons
	{
		Warnung,
		Info,
		Question,
		Error,
		None,
		ÎnfoText
	}
}
