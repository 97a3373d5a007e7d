namespace Solrato.Platform20.Text.RTFReportGenerator
{
	/// <summary>
	/// Enum values describing wanted font type in resulting variable file.
	/// </summary>
	internal enum VariableFormatFontType
	{
		/// <summary>
		/// Forced fixed width font.
		/// </summary>
		Fixed = 0,

		/// <summary>
		/// Forced variable width font.
		/// </summary>
		Variable = 1,

		/// <summary>
		/// Font is selected dynamically when inserting into the variable to match the header numbers.
		/// </summary>
		Best = 2,
	}
}
