/*
 * Number row option: None, the default value of the enum, or AllowScientific for
 * scientific-notation input.
 */
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;

namespace Solrato.Platform20.Control.InteractiveRunPresentation.ViewModels.Table
{
	public enum NumberRowHint
	{
		None,
		AllowScientific
	}
}
