/*
 * Describes a page typed RADIOBUTTONLIST holding radio buttons, each with title, help text,
 * tooltip, default and checked flags and its own experiment list, separate from the page-level
 * list inherited from PageBase.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Control.ToolDriver.Models
{
/// <summary>
/// List of RadioButtons
/// </summary>
public class RadioButtonPage : PageBase
{
	public RadioButtonPage()
	{
		ToolPageType = "RADIOBUTTONLIST";
		RadioButtonList = new List<RadioButton>();
	}

	public List<RadioButton> RadioButtonList { get; }

	public bool FirstExperiment { get; set; }

	public bool LastExperiment { get; set; }
}

/// <summary>
/// RadioButton
/// </summary>
public class RadioButton
{
	/// <summary>
	/// Each button starts with an empty experiment list of its own.
	/// </summary>
	public RadioButton() => ExperimentList = new List<Experiment>();

	public string? Title { get; set; }
	public string? HelpText { get; set; }
	public bool IsDefault { get; set; }
	public bool Checked { get; set; }

	public List<Experiment> ExperimentList { get; }

	/// <summary>
	/// Option specific tooltip.
	/// </summary>
	public string? Tooltip { get; set; }
}
}
