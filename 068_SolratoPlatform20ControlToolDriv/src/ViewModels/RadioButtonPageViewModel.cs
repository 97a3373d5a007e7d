/*
 * Builds the view-model for a radio-button list. On construction it wraps each RadioButton model
 * in a RadioButtonViewModel, checks a default when none is checked, and selects the checked one.
 * Selecting a button checks it and unchecks the rest. When the model has a RuntimePredictor, the
 * selected button's experiments are added to the step-time totals and every other button's are
 * removed, keyed by page name plus experiment name. InitializePage and PreviousStepSelected
 * reapply the selection. Dispose disposes the button view-models and empties the list.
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
	/// Class RadioButtonPageViewModel
	/// </summary>
	public class RadioButtonPageViewModel : PageBaseViewModel
	{
		#region Field

		private RadioButtonViewModel _selectedItem;
		private readonly ObservableCollection<RadioButtonViewModel> _radioButtonList;
		/// <summary>
		/// Guards Dispose(bool) so the child clean-up runs only once.
		/// </summary>
		private bool _disposed;
		#endregion

		#region Properties
		/// <summary>
		/// Gets logger
		/// </summary>
		private ILogger Logger { get; }
		#endregion

		#region Constructor
		[ImportingConstructor]
		public RadioButtonPageViewModel(RadioButtonPage model, IControlSoftware controlSoftware) : base(model, controlSoftware)
		{
			Logger = LogManager.Instance.GetLogger(GetType());
			Logger.Debug($"Entering {nameof(RadioButtonPageViewModel)} Constructor");
			_radioButtonList = new ObservableCollection<RadioButtonViewModel>();
			Type = "RADIOBUTTONLIST";
			Initialize();
			Logger.Debug($"Exiting {nameof(RadioButtonPageViewModel)} Constructor");
		}

		#endregion
		#region Public Properties
		/// <summary>
		/// Gets RadioButtonPage 
		/// </summary>
		public RadioButtonPage Model
		{
			get
			{
				return base.Model as RadioButtonPage;
			}
			set
			{
				base.Model = value;
			}
		}

		/// <summary>
		/// Gets or sets the selected item
		/// </summary>
		public RadioButtonViewModel SelectedItem
		{
			get
			{
				return _selectedItem;
			}
			set
			{
				// Setting the current item again returns at once, so the experiment bookkeeping
				// and estimate refresh are not repeated.
				if (_selectedItem == value)
				{
					return;
				}

				if (value != null)
				{
					foreach (var option in _radioButtonList)
					{
						if (option == value)
						{
							option.Checked = true;

							// Keys are Model.Name + experiment.Name; for example, page "Wash" with
							// experiment "Rinse" gives "WashRinse". Removal below uses the same
							// key.
							foreach (var experiment in option.RadioButtonOption.ExperimentList)
							{
								if (Model.RuntimePredictor is not null)
								{
									Model.RuntimePredictor.TimeOfAllSteps.AddExperiment(Model.Name + experiment.Name, experiment.Time);
								}
							}
						}
						else
						{
							// Unselected buttons lose their experiments, so switching from A to B
							// leaves only B's times in the totals.
							option.Checked = false;

							foreach (var experiment in option.RadioButtonOption.ExperimentList)
							{
								if (Model.RuntimePredictor is not null)
								{
									Model.RuntimePredictor.TimeOfAllSteps.RemoveExperiment(Model.Name + experiment.Name);
								}
							}
						}
					}
				}

				_selectedItem = value;

				// Clearing the selection leaves Checked flags and experiment entries untouched and
				// raises no notice or estimate refresh.
				if (value is null)
				{
					return;
				}

				UpdateBufferRuntimeEstimates();
				RaisePropertyChanged(() => SelectedItem);
			}
		}
		/// <summary>
		/// Gets the radio button List
		/// </summary>
		public ObservableCollection<RadioButtonViewModel> RadioButtonList { get { return _radioButtonList; } }

		public RadioButtonViewModel CheckedOption { get { return SelectedItem; } }

		#endregion

		#region Helper Methods
		/// <summary>
		/// With an unchanged selection, the setter's early return makes this step-back do no
		/// further work.
		/// </summary>
		public override void PreviousStepSelected()
		{
			base.PreviousStepSelected();
			SetDefaultSelection();
		}

		public override void InitializePage()
		{
			base.InitializePage();
			SetDefaultSelection();
			// Called explicitly because SetDefaultSelection usually re-sets the already selected
			// item, which returns early without refreshing the estimates.
			UpdateBufferRuntimeEstimates();
		}
		#endregion

		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Acceptable, reviewed")]
		private void Initialize()
		{
			Logger.Debug("Entering Initialize");

			foreach (var radioButton in Model.RadioButtonList)
			{
				var newRadioButton = new RadioButtonViewModel();
				newRadioButton.Initialize(radioButton);
				RadioButtonList.Add(newRadioButton);
			}

			// Buttons checked in the model take precedence; otherwise the first IsDefault button
			// is checked. With neither, nothing is selected.
			if (_radioButtonList.Any(x => x.Checked is true) == false)
			{
				var firstDefault =
				_radioButtonList.FirstOrDefault(x => x.IsDefault is true);

				if (firstDefault is not null)
				{
					firstDefault.Checked = true;
				}
			}

			SetDefaultSelection();

			Logger.Debug("Exiting Initialize");
		}

		private void SetDefaultSelection()
		{
			// The first checked button is selected and the setter unchecks the rest, so later
			// buttons fail the Checked test. For example, with buttons 1 and 3 checked, only 1
			// ends up selected.
			foreach (var option in _radioButtonList)
			{
				if (option.Checked)
				{
					SelectedItem = option;
				}
			}
		}

		private void ClearRadioButtonViewModels()
		{
			// A null or empty list needs no clean-up.
			if (RadioButtonList is null || RadioButtonList.Count is 0)
			{
				return;
			}

			foreach (var radioButtonVm in RadioButtonList)
			{
				radioButtonVm.Dispose();
			}

			// The list is cleared after disposing, so it holds no disposed view-models.
			RadioButtonList.Clear();
		}

		protected override void Dispose(bool disposing)
		{
			if (_disposed is false)
			{
				if (disposing)
				{
					ClearRadioButtonViewModels();
				}

				_disposed = true;
			}

			// The base Dispose runs on every call, not only the first.
			base.Dispose(disposing);
		}
	}
}
