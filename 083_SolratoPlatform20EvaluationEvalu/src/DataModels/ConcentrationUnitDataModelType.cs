/*
 * Lists concentration units together with None, Unit and Percent. Values are implicit, so None is
 * 0, uM is 1 and Percent is 12, and inserting or reordering members shifts every later number.
 */
using System.Diagnostics.CodeAnalysis;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    public enum ConcentrationUnitDataModelType
    {
        None,
        uM,
        /// <summary>
        /// The CA1707 suppressions let these unit names keep their underscores without a
        /// code-analysis warning.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores")]
        ug_per_ml,
        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores")]
        g_per_l,
        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores")]
        ng_per_ml,
        mM,
        nM,
        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores")]
        mg_per_ml,
        M,
        pM,
        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores")]
        pg_per_ml,
        Unit,
        Percent,
    }
}
