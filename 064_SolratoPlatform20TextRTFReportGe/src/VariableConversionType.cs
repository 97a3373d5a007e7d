namespace Solrato.Platform20.Text.RTFReportGenerator
{
	/// <summary>
	/// Enum values describing variable conversion type.
	/// </summary>
	internal enum VariableConversionType
	{
		/// <summary>
		/// Leave variable as is.
		/// </summary>
		Leave = 0,
		/// <summary>
		/// Convert variable to double if possible, otherwise leave it as is.
		/// </summary>
		Convert = 1,
	}
}
