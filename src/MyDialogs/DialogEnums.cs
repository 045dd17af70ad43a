namespace MyDialogs
{
	// Schaltflächen des Bestätigungsdialogs
	public enum ButtonSets
	{
		/// <summary>
		/// Buttons shown by the confirmation dialog.
		/// </summary>
		YesNo,
		OkCancel
	}
	
	// Symbole des Bestätigungsdialogs
	public enum ConfirmIcons
	{
		/// <summary>
		/// Icons the confirmation dialog can show.
		/// </summary>
		Warnung,
		Info,
		Question,
		Error,
		None,
		ÎnfoText
	}
}
