using System.Resources;

namespace Solrato.Platform20.Common.Enumerations
{
	/// <summary>
	/// The severity of a status, from Ok up to Error; Default means no specific level.
	/// </summary>
	public enum StatusLevel
	{
		Ok,
        Information,
		Warning,
		Error,
		Default,

		/// <summary>
		/// Other names callers use for the levels above.
		/// </summary>
		Optimal = Ok,
		Normal = Information,
		Info = Information,
		Alarm = Error,
		Off = Default
	}
}
