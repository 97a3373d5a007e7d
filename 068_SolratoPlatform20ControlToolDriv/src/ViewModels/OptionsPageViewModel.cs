/*
 * Builds the view-model for a single-choice option list. On construction it wraps each OptionItem
 * in an OptionViewModel, checks a default option when none is checked, and points SelectedItem at
 * the checked one. Setting SelectedItem checks that option and unchecks the others, updates the
 * buffer runtime estimates, and tells the Callback, if one is set, about a non-null selection.
 * Returning to this step reapplies the selection from the options' Checked flags.
 */
namespace Solrato.Platform20.Control.ToolDriverPresentation.ViewModels
{
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.ComponentModel.Composition;
	using System.Diagnostics.CodeAnalysis;
	using System.Linq;

	using Solrato.Platform20.Common.Logging;
	using Solrato.Platform20.Control.Interfaces;
	using Solrato.Platform20.Control.ToolDriver.Models;


	/// <summary>
	/// Class OptionsPageViewModel
	/// </summary>
	public class OptionsPageViewModel : PageBaseViewModel
	{

		#region Field

		private OptionViewModel _selectedItem;
		private readonly ObservableCollection<OptionViewModel> _optionsList;

		#endregion

		#region Callback
		public ISelectedOptionCallback Callback
		{
			get;
			set;
		}
		#endregion Callback
		#region Properties
		/// <summary>
		/// Gets logger
		/// </summary>
		private ILogger Logger { get; }
		#endregion
		#region Constructor
		[ImportingConstructor]
		public OptionsPageViewModel(OptionsPage model, IControlSoftware controlSoftware) : base(model, controlSoftware)
		{
			Logger = LogManager.Instance.GetLogger(GetType());
			Logger.Debug($"Entering {nameof(OptionsPageViewModel)} Constructor");
			_optionsList = new ObservableCollection<OptionViewModel>();
			Type = "OPTIONLIST";
			Initialize();
			Logger.Debug($"Exiting {nameof(OptionsPageViewModel)} Constructor");
		}

		#endregion

		/// <summary>
		/// Reselects from the Checked flags when the user steps back here. This refreshes runtime
		/// estimates again and may call the Callback.
		/// </summary>
		public override void PreviousStepSelected()
		{
			base.PreviousStepSelected();
			SetDefaultSelection();
		}
		#region Public Properties
		/// <summary>
		/// Gets OptionPage 
		/// </summary>
		public OptionsPage Model
		{
			get
			{
				return base.Model as OptionsPage;
			}
			set
			{
				base.Model = value;
			}
		}

		/// <summary>
		/// Gets or sets the selected item
		/// </summary>
		public OptionViewModel SelectedItem
		{
			get
			{
				return _selectedItem;
			}
			set
			{
				// A null value leaves every Checked flag as it was and only clears the selection.
				if (value != null)
				{
					foreach (var option in _optionsList)
					{
						if (option == value)
						{
							option.Checked = true;
						}
						else
						{
							option.Checked = false;
						}
					}
				}

				_selectedItem = value;
				// Runs on every set, null included, before the change notice.
				UpdateBufferRuntimeEstimates();
				RaisePropertyChanged(() => SelectedItem);

				// The Callback hears only of non-null selections, after the change notice.
				if (Callback is null)
				{
					return;
				}

				if (_selectedItem is null)
				{
					return;
				}


				Callback.SelectedOptionChanged(this);

			}
		}

		/// <summary>
		/// Gets the option List
		/// </summary>
		public ObservableCollection<OptionViewModel> OptionsList { get { return _optionsList; } }

		/// <summary>
		/// The same object as SelectedItem.
		/// </summary>
		public OptionViewModel CheckedOption { get { return SelectedItem; } }

		#endregion

		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Currency beyond our control")]
		private void Initialize()
		{
			Logger.Debug("Entering Initialize");

			foreach (var option in Model.OptionList)
			{
				var newOption = new OptionViewModel();
				newOption.Initialize(option);
				_optionsList.Add(newOption);
			}

			// Options already checked in the model take precedence over IsDefault. Only when none
			// is checked does the first IsDefault option get checked. With neither, SelectedItem
			// stays null.
			if (_optionsList.Any(x =>x.Checked is true) == false)
			{
				var firstDefault = _optionsList.FirstOrDefault(x => x.IsDefault is true);
				if (firstDefault is not null)
				{
					firstDefault.Checked = true;
				}
			}

			// Callback cannot be set before the constructor returns, so no callback fires during
			// this first selection.
			SetDefaultSelection();

			Logger.Debug("Exiting Initialize");
		}

		private void SetDefaultSelection()
		{
			// The first checked option is selected, and the setter unchecks the others, so later
			// options fail the Checked test. For example, with options 2 and 4 checked, only 2
			// ends up checked and selected.
			foreach (var option in _optionsList)
			{
				if (option.Checked)
				{
					SelectedItem = option;
				}
			}
		}
	}
}
