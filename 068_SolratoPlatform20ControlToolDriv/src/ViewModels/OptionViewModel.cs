/*
 * Wraps one OptionItem in an option list. Every property reads and writes the wrapped item
 * directly and raises a change notice after each set, without comparing old and new values.
 * Initialize must be called with an item before any property is read, because the constructor
 * leaves the item unset. Setting Checked also announces SelectedItemTextVisible, which is computed
 * from it.
 */
namespace Solrato.Platform20.Control.ToolDriverPresentation.ViewModels
{
	using System;
	using System.ComponentModel.Composition;
	using System.Diagnostics;
	using System.Linq.Expressions;

	using Solrato.Platform20.Common.Logging;
	using Solrato.Platform20.Common.PropertyChangedSupport;
	using Solrato.Platform20.Control.ToolDriver.Models;

	public class OptionViewModel : PropertyChangedNotifier
	{
		#region Private Member
		private readonly ILogger _logger;
		private OptionItem _optionItem;
		public OptionItem OptionItem
		{
			get
			{
				return _optionItem;
			}
		}
		#endregion

		#region Constructor
		[ImportingConstructor]
		public OptionViewModel()
		{
			_logger = LogManager.Instance.GetLogger(GetType());
			_logger.Debug($"Entering {nameof(OptionViewModel)} Constructor");
			_logger.Debug($"Exiting {nameof(OptionViewModel)} Constructor");

		}
		#endregion

		#region Public Properties
		public string HelpText
		{
			get
			{
				return _optionItem.HelpText;
			}
			set
			{
				_optionItem.HelpText = value;
				RaisePropertyChanged(() => HelpText);
			}
		}


		public bool SelectedItemTextVisible
		{
			get
			{
				// True only when the option is checked and HelpText is not null or empty.
				return Checked && String.IsNullOrEmpty(HelpText) is false;
			}
		}

		public string Title
		{
			get
			{
				return _optionItem.Title;
			}
			set
			{
				_optionItem.Title = value;
				RaisePropertyChanged(() => Title);
			}
		}

		public bool IsDefault
		{
			[DebuggerStepThrough]
			get
			{
				return _optionItem.IsDefault;
			}
			[DebuggerStepThrough]
			set
			{
				_optionItem.IsDefault = value;
				RaisePropertyChanged(() => IsDefault);
			}
		}

		public bool Checked
		{
			[DebuggerStepThrough]
			get
			{
				return _optionItem.Checked;
			}
			[DebuggerStepThrough]
			set
			{
				_optionItem.Checked = value;
				RaisePropertyChanged(() => Checked);
				// SelectedItemTextVisible depends on Checked, so a bound help-text line shows or
				// hides as the option is checked or unchecked.
				RaisePropertyChanged(() => SelectedItemTextVisible);
			}
		}

		public string Sequence
		{
			get
			{
				return _optionItem.Sequence;
			}
			set
			{
				_optionItem.Sequence = value;
				RaisePropertyChanged(() => Sequence);
			}
		}
		#endregion

		#region Public Methods
		public void Initialize(OptionItem optionItem)
		{
			_logger.Debug("Entering Initialize");
			// Rejecting null here means that, after a successful call, every property reads a
			// non-null item.
			if (optionItem is null)
			{
				throw new ArgumentNullException(nameof(optionItem));
			}

			_optionItem = optionItem;

			_logger.Debug("Exiting Initialize");
		}
		#endregion
	}
}
