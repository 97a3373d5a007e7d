/*
 * Declares a single parameterless callback that asks its implementer to update buffer runtime
 * estimates.
 */
using Solrato.Platform20.Common.AssayManagement;

namespace Solrato.Platform20.Control.ToolDriverPresentation.ViewModels
{
    public interface IUpdateBufferRuntimeEstimatesCallback
    {
        #region Public Methods

        void UpdateBufferRuntimeEstimates();

        #endregion
    }
}
