namespace Solrato.Platform20.Control.ToolDriverPresentation.ViewModels
{
	using System;
	using System.ComponentModel.Composition;
	using System.Diagnostics;
	using System.Linq.Expressions;

	using Solrato.Platform20.Common.Logging;
	using Solrato.Platform20.Common.ViewModels;
	using Solrato.Platform20.Control.ToolDriver.Models;

	/// <summary>
	/// Class RadioButtonViewModel for option in radio button list
	/// </summary>
	public class RadioButtonViewModel : ValidatingViewModel
	{
		#region Field

		private readonly ILogger _logger;
		/// <summary>
		/// Null until Initialize runs, and every option property reads it directly. Reading a
		/// property earlier throws.
		/// </summary>
		private RadioButton _radioButtonOption;

		#endregion

		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="RadioButtonViewModel"/> class. 
		/// </summary>
		[ImportingConstructor]
		public RadioButtonViewModel()
		{
			_logger = LogManager.Instance.GetLogger(GetType());
			_logger.Debug($"Entering {nameof(RadioButtonViewModel)} Constructor");
			_logger.Debug("Entering Constructor");
		}

		#endregion

		#region Public Properties
		/// <summary>
		/// Exposed so the page can reach the button's ExperimentList for run-time prediction.
		/// </summary>
		public RadioButton RadioButtonOption
		{
			get
			{
				return _radioButtonOption;
			}
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Must run before the view-model is bound. A null argument throws ArgumentNullException.
		/// </summary>
		public void Initialize(RadioButton radioButton)
		{
			_logger.Debug("Entering Initialize");
			if (radioButton is null)
			{
				throw new ArgumentNullException(nameof(radioButton));
			}

			_radioButtonOption = radioButton;

			_logger.Debug("Exiting Initialize");
		}
		#endregion

		#region Option Properties

		/// <summary>
		/// Gets or sets help text for the R_-button.
		/// </summary>

		public string HelpText
		{
			[DebuggerStepThrough]
			get
			{
				return _radioButtonOption.HelpText;
			}
			[DebuggerStepThrough]
			set
			{
				_radioButtonOption.HelpText = value;
				RaisePropertyChanged(() => HelpText);
			}
		}

		/// <summary>
		/// Gets or sets tooltip for the R_-button.
		/// </summary>

		public string Tooltip
		{
			[DebuggerStepThrough]
			get
			{
				return _radioButtonOption.Tooltip;
			}
			[DebuggerStepThrough]
			set
			{
				_radioButtonOption.Tooltip = value;
				RaisePropertyChanged(() => Tooltip);
			}
		}

		/// <summary>
		/// Gets or sets the title for the R_-button.
		/// </summary>
		public string Title
		{
			[DebuggerStepThrough]
			get
			{
				return _radioButtonOption.Title;
			}
			[DebuggerStepThrough]
			set
			{
				_radioButtonOption.Title = value;
				RaisePropertyChanged(() => Title);
			}
		}

		/// <summary>
		/// True only when the option is checked and HelpText is not null or empty.
		/// </summary>
		public bool SelectedItemTextVisible
		{
			get
			{
				return Checked && String.IsNullOrEmpty(HelpText) is false;
			}
		}

		/// <summary>
		/// Gets or sets if R button is default.
		/// </summary>

		public bool IsDefault
		{
			[DebuggerStepThrough]
			get
			{
				return _radioButtonOption.IsDefault;
			}
			[DebuggerStepThrough]
			set
			{
				_radioButtonOption.IsDefault = value;
				RaisePropertyChanged(() => IsDefault);
			}
		}

		public bool Checked
		{
			[DebuggerStepThrough]
			get
			{
				return _radioButtonOption.Checked;
			}
			[DebuggerStepThrough]
			set
			{
				// There is no equality guard, so every assignment writes to the model and raises
				// both notifications.
				_radioButtonOption.Checked = value;
				RaisePropertyChanged(() => Checked);
				// Raised with Checked so the view re-reads whether the help text is shown.
				RaisePropertyChanged(() => SelectedItemTextVisible);
			}
		}

		#endregion
	}
}
