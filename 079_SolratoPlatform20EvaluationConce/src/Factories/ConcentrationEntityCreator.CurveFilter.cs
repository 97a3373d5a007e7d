using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Enums;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments;

namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Factories
{
    public static partial class ConcentrationEntityCreator
    {
        /// <summary>
        /// Calibration, sample and channel normalization cycles are preselected, as the concentration
        /// analysis sorts its points by these step purposes; every control type stays included.
        /// </summary>
        private static CurveFilterEntity CreateCurveFilterEntity(
            ICurveFilterDataProvider curveFilterDataProvider,
            InjectionAssignmentsProvider injectionAssignmentsProvider)
        {
            var purposeSelections = new[] { StepPurposeTypeDal.Calibration, StepPurposeTypeDal.Analysis, StepPurposeTypeDal.ChannelNormalization }
                .Select(n => new CurveFilterSectionItemEnumKeyEntity(n));

            return CurveFilterModel.CreateDefaultEntity(curveFilterDataProvider, injectionAssignmentsProvider, purposeSelections,
                Enumerable.Empty<CurveFilterSectionItemEnumKeyEntity>());
        }
    }
}
