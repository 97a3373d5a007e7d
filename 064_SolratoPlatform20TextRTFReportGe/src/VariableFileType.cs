namespace Solrato.Platform20.Text.RTFReportGenerator
{
	/// <summary>
	/// Enum values describing variable file type.
	/// </summary>
	public enum VariableFileType
	{
		/// <summary>
		/// Hierarchical ';' separated results as xml
		/// </summary>
		HierarchicalResultsAsXml = 0,

        /// <summary>
		/// Biarep compatible ini file.
		/// </summary>
		BelvitraRepCompatibleVariableIniFile = 1,
	}
}
