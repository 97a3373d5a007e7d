/*
 * Builds the plot's default curve filter by turning fixed step-purpose and control-type enum
 * values into filter section items and handing them, with the two providers, to the curve filter
 * model's default-entity factory.
 */
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Enums;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models
{
    public static partial class PlotEntityCreator
    {
        /// <summary>
        /// The default plot filter keeps the analysis steps, with samples and all kinds of controls,
        /// since the boundaries and adjustments read the controls.
        /// </summary>
        private static CurveFilterEntity CreateDefaultCurveFilterEntity(ICurveFilterDataProvider curveFilterDataProvider, InjectionAssignmentsProvider injectionAssignmentsProvider)
        {
            // Each enum value becomes one section item; both sequences stay lazy, so the items are
            // created only when the factory enumerates them.
            var purposeSelections = new[] { StepPurposeTypeDal.Analysis }.Select(n => new CurveFilterSectionItemEnumKeyEntity(n));
            var controlTypeSelections = new[] { ControlTypeDal.None, ControlTypeDal.PositiveControl, ControlTypeDal.NegativeControl, ControlTypeDal.BlankControl }
                .Select(n => new CurveFilterSectionItemEnumKeyEntity(n));
            // Building the entity itself, from whatever the providers supply, is left to the
            // factory.
            return CurveFilterModel.CreateDefaultEntity(curveFilterDataProvider, injectionAssignmentsProvider, purposeSelections, controlTypeSelections);
        }
    }
}
