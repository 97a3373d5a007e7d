/*
 * Three states for which limit changed last: none, low or high.
 */
namespace Solrato.Platform20.Common.ActionHistory.ViewModels
{
	public enum LastChangedLimit
	{
		None,
		Low,
		High
	}
}
