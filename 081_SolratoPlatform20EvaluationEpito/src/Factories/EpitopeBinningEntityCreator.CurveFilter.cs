/*
 * Builds the default epitope binning curve filter by handing the curve filter data, the injection
 * assignment providers, and the step purposes and control types to preselect to
 * CurveFilterModel.CreateDefaultEntity.
 */
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Enums;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.InjectionAssignments;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Factories
{
    public static partial class EpitopeBinningEntityCreator
    {
        /// <summary>
        /// The default curve filter keeps analysis steps and curves that are no control.
        /// </summary>
        private static CurveFilterEntity CreateCurveFilterEntity(ICurveFilterDataProvider curveFilterDataProvider,
            EpitopeBinningInjectionAssignmentsProvider injectionAssignmentsProvider)
        {
            // Select is lazy, so the selection keys are only created when CreateDefaultEntity
            // enumerates them.
            var purposeSelections = new[] { StepPurposeTypeDal.Analysis }.Select(p => new CurveFilterSectionItemEnumKeyEntity(p));
            // Unlike the concentration filter, which passes no control types, this filter names
            // ControlTypeDal.None as its only control type selection.
            var controlTypeSelections = new[] { ControlTypeDal.None }.Select(c => new CurveFilterSectionItemEnumKeyEntity(c));
            return CurveFilterModel.CreateDefaultEntity(curveFilterDataProvider, injectionAssignmentsProvider, purposeSelections, controlTypeSelections);
        }
    }
}
