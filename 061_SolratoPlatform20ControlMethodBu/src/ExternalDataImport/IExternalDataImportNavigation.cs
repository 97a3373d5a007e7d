/*
 * Lets the data import screen call back to its host: clear the current step's cycles, ask a yes/no
 * auto-populate question, read the flask content, and close with or without new cycles.
 */
using System.Collections.Generic;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.Positioning;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.ExternalDataImport
{
	public interface IExternalDataImportNavigation
	{
		void RemoveAllCyclesInCurrentStep();
		bool AskUserTooFewPositionsAvailableChangeToAutoPopulate();
		PositioningVial CurrentCustomReagentFlaskContent { get; }
		void CloseAfterImport(List<CycleInstance> newCycles, PositioningVial customReagentFlaskContent, object sender);
		void CloseDataImport(object sender);
	}
}
