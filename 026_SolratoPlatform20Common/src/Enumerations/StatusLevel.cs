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
		Default
	}
}
