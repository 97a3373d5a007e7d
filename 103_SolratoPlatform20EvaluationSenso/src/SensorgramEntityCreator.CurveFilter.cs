/*
 * Creates the default curve filter entity for the sensorgram entity creator. It hands the two
 * providers to CurveFilterModel.CreateDefaultEntity, together with two empty key sequences.
 */
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments;

namespace Solrato.Platform20.Evaluation.SensorgramBusiness.Models
{
    public static partial class SensorgramEntityCreator
    {
        /// <summary>
        /// The sensorgram overview preselects no step purpose and no control type, so every cycle
        /// stays included.
        /// </summary>
        private static CurveFilterEntity CreateDefaultCurveFilterEntity(
            ICurveFilterDataProvider curveFilterDataProvider,
            InjectionAssignmentsProvider injectionAssignmentsProvider)
        {
            // Both preselection arguments are fresh empty sequences. Passing keys here instead
            // would hand the factory a preselection for the default filter.
            return CurveFilterModel.CreateDefaultEntity(curveFilterDataProvider, injectionAssignmentsProvider,
                Enumerable.Empty<CurveFilterSectionItemKeyEntity>(), Enumerable.Empty<CurveFilterSectionItemKeyEntity>());
        }
    }
}
