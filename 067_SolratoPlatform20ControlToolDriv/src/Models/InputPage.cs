using System.Collections.Generic;

namespace Solrato.Platform20.Control.ToolDriver.Models
{
/// <summary>
/// Input box for entering numbers or strings
/// </summary>
public class InputPage : PageBase
{
	public InputPage()
	{
		ToolPageType = "INPUT";
		InputOptionList = new List<InputBox>();
	}

	public List<InputBox> InputOptionList { get; }
	public string? Experiment { get; set; }

#pragma warning disable CA1062
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "0#")]
	public override bool Verify(out string errorMessage)
	{
		var errorList = new List<string>();
		var pass = true;

		foreach (var inputBox in InputOptionList)
		{
			// Empty or null is reported as mandatory before the pattern or length checks run, so
			// those checks only ever see a non-empty value.
			if (string.IsNullOrEmpty(inputBox.Value))
			{
				pass = false;
				errorList.Add(inputBox.Title + " is mandatory.");
			}
			else if (!ValidateRegex(inputBox))
			{
				pass = false;
				errorList.Add(inputBox.Title + " " + inputBox.ValueErrorMessage);
			}
			else if (inputBox.Value.Length > 50)
			{
				pass = false;
				errorList.Add(string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0} length cannot exceed {1}.", inputBox.Title, 50));
			}
		}

		errorMessage = string.Join("\n", errorList);

		return pass;
	}

	private static bool ValidateRegex(InputBox inputBox)
	{
		// A box with no ValueType, or with a type that is not a regex, passes.
		if (inputBox.ValueType is null || !inputBox.ValueType.StartsWith("regex:", System.StringComparison.OrdinalIgnoreCase))
		{
			return true;
		}

		// Text after "regex:" is the pattern, e.g. "regex: [A-Z]{3}" gives "[A-Z]{3}".
		var pattern = inputBox.ValueType.Substring("regex:".Length).Trim();
		var value = inputBox.Value?.Trim() ?? "";
		// The trimmed value is written back to the box, so a passing value is stored without
		// surrounding spaces.
		inputBox.Value = value;
		// Anchoring with ^ and $ makes the pattern match the whole value rather than any part of
		// it; the match ignores case.
		var regex = new System.Text.RegularExpressions.Regex("^(?:" + pattern + ")$", System.Text.RegularExpressions.RegexOptions.Singleline | System.Text.RegularExpressions.RegexOptions.IgnoreCase);
		return regex.IsMatch(value);
	}
#pragma warning restore CA1062
}

/// <summary>
/// Text box for entering number or string
/// </summary>
public class InputBox
{
	/// <summary>
	/// Title that is shown next to the input box
	/// </summary>
	public string? Title { get; set; }

	/// <summary>
	/// Current value in the input box
	/// </summary>
	public string? Value { get; set; }

	/// <summary>
	/// Key in value.xml that will accept the value
	/// </summary>
	public string? ValueKey { get; set; }

	/// <summary>
	/// RegEx pattern, if string is expected
	/// </summary>
	public string? ValueType { get; set; }

	/// <summary>
	/// Error message to be shown if value is not correct
	/// </summary>
	public string? ValueErrorMessage { get; set; }

	/// <summary>
	/// The value is stored here for the UI; Verify does not use it.
	/// </summary>
	public int NumericValueMaxLength { get; set; }

	/// <summary>
	/// Is input type of custum. If not of custom type then default is DoubleUpDown
	/// </summary>
	public string? InputType { get; set; }

	/// <summary>
	/// A type counts as numeric unless it is "string" or starts with "regex:", so any other
	/// non-null text, e.g. "double", is numeric.
	/// </summary>
	public bool IsNumerical => ValueType is not null
		&& !string.Equals(ValueType, "string", System.StringComparison.OrdinalIgnoreCase)
		&& !ValueType.StartsWith("regex:", System.StringComparison.OrdinalIgnoreCase);

	/// <summary>
	/// Unit for the input value
	/// </summary>
	public string? Unit { get; set; }
}
}
