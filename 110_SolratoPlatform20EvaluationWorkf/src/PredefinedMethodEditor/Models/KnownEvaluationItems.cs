using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.Workflow.PredefinedMethodEditor.Models
{
    /// <summary>
    /// Class containing all known evaluation items.
    /// </summary>
    public static class KnownEvaluationItems
    {
        #region Properties
        /// <summary>
        /// List of ordered qc evaluation items
        /// </summary>
        public static IEnumerable<QcEvaluationItem> OrderedQcEvaluationItems => new List<QcEvaluationItem>
        {
            QcEvaluationItem.QcSensorgram,
            QcEvaluationItem.QcBaseline,
            QcEvaluationItem.QcCaptureBaseline,
            QcEvaluationItem.QcCaptureLevel,
            QcEvaluationItem.QcBindingToReference,
            QcEvaluationItem.QcCarryOverControl,
            QcEvaluationItem.QcControlBinding,
        };

        #endregion
    }
}
