/*
 * Builds the view-model for an input page. On construction it creates one InputBoxViewModel for
 * each entry in the model's InputOptionList, in list order, and exposes them through InputBoxList
 * for binding. The page Type is set to "INPUT".
 */
namespace Solrato.Platform20.Control.ToolDriverPresentation.ViewModels
{
	using System.Collections.ObjectModel;
	using System.ComponentModel.Composition;

	using Solrato.Platform20.Common.Logging;
	using Solrato.Platform20.Control.Interfaces;
	using Solrato.Platform20.Control.ToolDriver.Models;

	public class InputPageViewModel : PageBaseViewModel
	{
		#region Properties
		/// <summary>
		/// Gets Logger
		/// </summary>
		private ILogger Logger { get; }
		#endregion

		#region Field

		private readonly ObservableCollection<InputBoxViewModel> _inputBoxViewModelList;

		#endregion
		#region Constructor
		[ImportingConstructor]
		public InputPageViewModel(InputPage model, IControlSoftware controlSoftware) : base(model, controlSoftware)
		{
			Logger = LogManager.Instance.GetLogger(GetType());
			Logger.Debug($"Entering {nameof(InputPageViewModel)} Constructor");
			 _inputBoxViewModelList = new ObservableCollection<InputBoxViewModel>();
			 Type = "INPUT";
			 // Initialize reads the typed Model, which needs the base constructor to have stored
			 // the page first.
			 Initialize();
			 Logger.Debug($"Exiting {nameof(InputPageViewModel)} Constructor");
		}
		private void Initialize()
		{
			Logger.Debug("Entering Initialize");

			foreach (var input in Model.InputOptionList)
			{
				// Each box gets the shared LogManager instance, so its constructor's null check on
				// the log handler passes.
				var inputBoxViewModel = new InputBoxViewModel(input, LogManager.Instance);
				_inputBoxViewModelList.Add(inputBoxViewModel);
			}

			Logger.Debug("Exiting Initialize");
		}

		#endregion

		#region Public Properties
		/// <summary>
		/// Gets InputPage 
		/// </summary>
		public InputPage Model
		{
			get
			{
				// An "as" cast: the constructor takes an InputPage, but this returns null if
				// base.Model is later replaced with another page type.
				return base.Model as InputPage;
			}
			set
			{
				base.Model = value;
			}
		}

		/// <summary>
		/// Gets the input box List
		/// </summary>
		public ObservableCollection<InputBoxViewModel> InputBoxList { get { return _inputBoxViewModelList; } }


		#endregion
	}
}
