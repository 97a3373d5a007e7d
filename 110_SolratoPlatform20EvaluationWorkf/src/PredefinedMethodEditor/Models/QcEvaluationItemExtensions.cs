/*
 * Gives each QC evaluation item a display name from a fixed lookup table, for example "QC -
 * Baseline" for QcBaseline.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.Workflow.PredefinedMethodEditor.Models
{
    /// <summary>
    /// Converter for <see cref="QcEvaluationItem"/> to <see cref="string"/>.
    /// </summary>
    public static class QcEvaluationItemExtensions
    {
        #region Properties

        /// <summary>
        /// Has one entry for each of the seven items listed in KnownEvaluationItems. A new enum
        /// member needs an entry here too, or ToName fails for it.
        /// </summary>
        private static readonly Dictionary<QcEvaluationItem, string> QcEvaluationItemNames = new Dictionary<QcEvaluationItem, string>
        {
            { QcEvaluationItem.QcSensorgram, "QC - Sensorgram" },
            { QcEvaluationItem.QcBaseline, "QC - Baseline" },
            { QcEvaluationItem.QcCaptureBaseline, "QC - Capture baseline" },
            { QcEvaluationItem.QcCaptureLevel, "QC - Capture level" },
            { QcEvaluationItem.QcBindingToReference, "QC - Binding to reference" },
            { QcEvaluationItem.QcCarryOverControl, "QC - Carry over control" },
            { QcEvaluationItem.QcControlBinding, "QC - Control binding" }
        };

        #endregion

        #region Public methods

        /// <summary>
        /// Method for converting <see cref="QcEvaluationItem"/> to <see cref="string"/>
        /// </summary>
        /// <param name="qcEvaluationItem">QcEvaluationItem</param>
        /// <returns>QcEvaluationItem converted to <see cref="string"/></returns>
        public static string ToName(this QcEvaluationItem qcEvaluationItem)
        {
            // Uses the dictionary indexer, so a value without an entry throws KeyNotFoundException
            // instead of returning null or a fallback name.
            return QcEvaluationItemNames[qcEvaluationItem];
        }

        #endregion
    }
}
