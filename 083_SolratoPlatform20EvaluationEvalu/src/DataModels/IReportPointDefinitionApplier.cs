/*
 * Applies report point definitions to a sequence of curve data models.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    public interface IReportPointDefinitionApplier
    {
        void ApplyReportPointDefinitions(IEnumerable<ICurveDataModel> curves);
    }
}
