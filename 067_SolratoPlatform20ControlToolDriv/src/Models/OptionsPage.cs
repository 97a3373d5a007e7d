/*
 * Describes a page typed OPTIONLIST holding option items, each with title, help text, default and
 * checked flags and a sequence string.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Control.ToolDriver.Models
{
/// <summary>
/// options page for choices
/// </summary>
public class OptionsPage : PageBase
{
	public OptionsPage()
	{
		ToolPageType = "OPTIONLIST";
		OptionList = new List<OptionItem>();
	}

	/// <summary>
	/// Get-only, so callers fill the list made in the constructor.
	/// </summary>
	public List<OptionItem> OptionList { get; }
}

/// <summary>
/// Option
/// </summary>
public class OptionItem
{
	public string? Title { get; set; }
	public string? HelpText { get; set; }
	public bool IsDefault { get; set; }
	public bool Checked { get; set; }
	public string? Sequence { get; set; }
}
}
