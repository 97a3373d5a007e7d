using System;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels
{
	/// <summary>
	/// Content of a step in the queue; it must be disposed when the step is removed or replaced.
	/// </summary>
	public interface IStepQueueItemContentViewModel : IDisposable
	{
		string Name { get; set; }

		string Comment1 { get; }

		string Comment2 { get; }

		string Description { get; }

		IStepItemContentViewModelCallback StepContentItemViewModelCallback { get; set; }

		bool HasErrors { get; }

		/// <summary>
		/// Settable so the queue can lock the content once compliance restrictions apply.
		/// </summary>
		bool IsGxPLocked { get; set; }

		bool IsTemperatureStep { get; }

		void StepItemSelected(object sender);

		/// <summary>
		/// Update UsedFlowCells
		/// </summary>
		void UpdateUsedFlowCells();

		/// <summary>
		/// Workaround: we have to remove the CycleInLigandPerpetualTableLogicProvider, else it is still in the handlerlist, when the stepContentViewModel gets disposed (in SendStimulusStep).
		/// </summary>
		void DisposeCycleInLigandTableLogicProvider();

		/// <summary>
		/// Asks the content to raise its error state again when related data changed outside it.
		/// </summary>
		void TriggerHasErrorUpdate();
	}
}
