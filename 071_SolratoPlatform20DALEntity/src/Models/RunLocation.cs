namespace Solrato.Platform20.DAL.Entity.Models
{
	/// <summary>
	/// Location in RunTemplate
	/// </summary>
	public enum RunLocation : byte
	{
		/// <summary>
		/// Run instruction at beginning of RunTemplate
		/// </summary>
		StartOfRun,
		/// <summary>
		/// Run instruction inside cycle
		/// </summary>
		DuringCycle,
		/// <summary>
		/// Run instruction after cycle
		/// </summary>
		AfterCycle
	}
}
