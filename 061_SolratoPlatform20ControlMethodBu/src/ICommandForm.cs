using System;
using Solrato.Platform20.Control.Common.Components.Microplate;
using Solrato.Platform20.Control.MethodBuilderModel.CommandInterfaces;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels
{
	/// <summary>
	/// A form is disposable, so whoever creates it must dispose it to release its subscriptions.
	/// </summary>
	public interface ICommandForm : IDisposable
	{
		/// <summary>
		/// Notifies that a control sample type has been selected.
		/// </summary>
		event EventHandler OnControlSampleTypeSelected;

		Guid CommandId { get; }

		IPositioningGroupModel PositioningGroup { get; }

		WellColor CommandColor { get; }

		void RefreshCommandColor();

		void UpdateControls();

		void UpdateConcentrationUnit();

		/// <summary>
		/// Takes the provider that is passed along by the typed flow-path refreshable in
		/// CommandFormUpdaters.
		/// </summary>
		void RefreshFlowPath(FlowPathProvider flowPathProvider);

		/// <summary>
		/// On LifeCycleCommands CustomVariable SetValue CustomVariables can be assigned.
		/// </summary>
		void UpdateCustomVariables();
	}
}
