/*
 * Callback contract that reports whether the next ready command may start, a run's method
 * template, whether aborting is enabled and the countdown pause state.
 */
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.InteractiveRunBusiness
{
	public interface IInteractiveRunInstrumentCallRouterCallback
	{
		void WaitForNextReadyCommandToStart(bool success);
		void UpdateMethodTemplateDefinition(Run run);
		void AbortRunEnabledChanged(bool isAbortRunEnabled);
		void ProgressCountdownChanged(bool isPaused);
	}
}
