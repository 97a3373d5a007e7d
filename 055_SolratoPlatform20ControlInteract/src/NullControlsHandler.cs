/*
 * A do-nothing IControlsHandler. Control changes and refreshes are ignored, every name reports
 * MethodRunInjectionControlType.None, and the GxP-published-mode and locked-step checks always
 * report false.
 */
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;

namespace Solrato.Platform20.Control.InteractiveRunBusiness
{
	internal class NullControlsHandler : IControlsHandler
	{
		public void ChangeControl(string name, MethodRunInjectionControlType injectionControlType)
		{
		}

		public MethodRunInjectionControlType ControlTypeFor(string name)
		{
			return MethodRunInjectionControlType.None;
		}

		public bool IsGxpPublishedMode()
		{
			return false;
		}

		public void RefreshControls()
		{
		}

		public bool IsSolutionInLockedStep(string value)
		{
			return false;
		}
	}
}
