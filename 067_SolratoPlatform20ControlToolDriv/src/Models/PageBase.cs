using System;
using System.Collections.Generic;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.ToolDriver.Services;

namespace Solrato.Platform20.Control.ToolDriver.Models
{
/// <summary>
/// Base class for UI elements
/// </summary>
public abstract class PageBase
{
	/// <summary>
	/// Backing field so the setter can pass the value on to the predictor.
	/// </summary>
	private BufferPosition _bufferPosition;

	/// <summary>
	/// Constructor. Initializes properties.
	/// </summary>
	protected PageBase() => ExperimentList = new List<Experiment>();

	/// <summary>
	/// Page ref for internal programming, no need to be visible on the page.
	/// </summary>
	public string? Name { get; set; }

	/// <summary>
	/// Title of the Page.
	/// </summary>
	public string? Title { get; set; }

	/// <summary>
	/// Explanation of the Page in Help style
	/// </summary>
	public string? Text { get; set; }

	/// <summary>
	/// The request id that was given from State machine. Used to give feedback!
	/// </summary>
	public Guid RequestId { get; set; }

	/// <summary>
	/// When set, it receives every later BufferPosition assignment.
	/// </summary>
	public ToolRuntimePredictor? RuntimePredictor { get; set; }

	public bool UserConfirmationBeforeClose { get; set; }

	/// <summary>
	/// Type of Page for Automation system, shall match one of Input, Options, RadioButton, Run and Text
	/// </summary>
	public string? ToolPageType { get; set; }

	/// <summary>
	/// ExperimentList attached to this page.
	/// </summary>
	public List<Experiment> ExperimentList { get; }

	/// <summary>
	/// set this to true if the UI wants to allow user to select a sample buffer position.
	/// </summary>
	public bool SupportBufferSelection { get; set; }

	/// <summary>
	/// set this to true if the UI does NOT want automatic priming from buffer bottle.
	/// </summary>
	public bool DoNotAutomaticallyPrimeBuffer { get; set; }

	/// <summary>
	/// the position of the buffer if selected
	/// </summary>
	public BufferPosition BufferPosition
	{
		// Returns the stored value even if the predictor has since been replaced.
		get => _bufferPosition;
		set
		{
			// The predictor is updated before the field; a predictor assigned later does not
			// receive positions set earlier.
			if (RuntimePredictor is not null)
			{
				RuntimePredictor.UseBufferPosition = value;
			}

			_bufferPosition = value;
		}
	}

	/// <summary>
	/// the position that the instrument will be moved to after the tool run
	/// </summary>
	public virtual BufferPosition FinalBufferPosition { get; set; }

	/// <summary>
	/// true if user has selected the final buffer position
	/// </summary>
	public bool IsFinalBufferPositionDefined { get; set; }

	/// <summary>
	/// Special rules for page validation
	/// </summary>
#pragma warning disable CA1062 // Validate arguments of public methods
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "0#")]
	public virtual bool Verify(out string errorMessage)
	{
		// Pages without their own rules always pass with an empty message.
		errorMessage = "";
		return true;
	}
#pragma warning restore CA1062 // Validate arguments of public methods
}
}
