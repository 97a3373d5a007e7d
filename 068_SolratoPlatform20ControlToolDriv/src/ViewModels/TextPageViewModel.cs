using System.ComponentModel.Composition;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.ToolDriver.Models;

namespace Solrato.Platform20.Control.ToolDriverPresentation.ViewModels
{
	/// <summary>
	/// Wizard View-Model of the Text Page
	/// </summary>
	public class TextPageViewModel : PageBaseViewModel
	{
		#region Properties / Attributes

		public TextPage Model
		{
			get { return base.Model as TextPage; }
			set { base.Model = value; }
		}

		private ILogger Logger { get; }
		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="TextPageViewModel" /> class.
		/// </summary>
		/// <param name="model">The model of the page.</param>
		/// <param name="controlSoftware">Interface to the control software.</param>
		[ImportingConstructor]
		public TextPageViewModel(TextPage model, IControlSoftware controlSoftware)
			: base(model, controlSoftware)
		{
			// A logger per concrete type, so log lines show the derived class when one exists.
			Logger = LogManager.Instance.GetLogger(GetType());
			Logger.Debug("Entering TextPageViewModel Constructor");
			// The page type key for this view model.
			Type = "TEXT";
			Logger.Debug("Exiting TextPageViewModel Constructor");
		}
		#endregion

		/// <summary>
		/// Initialization of Page
		/// </summary>
		public override void InitializePage()
		{
			base.InitializePage();
			// Runs after base initialization, which prepares the page state the estimates may use.
			UpdateBufferRuntimeEstimates();
		}
	}
}
