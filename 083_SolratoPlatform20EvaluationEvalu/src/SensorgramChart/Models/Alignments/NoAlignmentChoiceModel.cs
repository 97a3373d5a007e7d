/*
 * Alignment choice that applies no alignment. It offers no detail choices, has no selection and
 * ignores attempts to set one, and shifts every curve by zero on both axes. Because it has nothing
 * to apply, it reports that its alignments fit every curve set, including an empty one.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using JetBrains.Annotations;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.SensorgramChart.Alignments;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Alignments
{
    public class NoAlignmentChoiceModel : AlignmentModel
    {
        public NoAlignmentChoiceModel([NotNull]AlignmentEntity entity)
            : base(entity)
        {
        }

        /// <summary>
        /// A fresh empty list is returned on each read.
        /// </summary>
        public override ReadOnlyCollection<AlignmentDetailModel> AlignmentDetailModels => new List<AlignmentDetailModel>().AsReadOnly();

        public override AlignmentDetailModel SelectedAlignmentDetail
        {
            get { return null; }
            set { }
        }

        public override void UpdateSelectedDetail()
        {
        }

        public override void UpdateChoices()
        {
        }

        public override void Initialize()
        {
        }

        /// <summary>
        /// A zero offset on either axis leaves the curve where it is, whatever curve is passed.
        /// </summary>
        public override float GetXAlignment([NotNull]ICurveModel curveModel)
        {
            return 0;
        }

        public override float GetYAlignment([NotNull]ICurveModel curveModel)
        {
            return 0;
        }

        public override void TrySetDetails(AlignmentDetailModel details)
        {
        }

        public override bool CanXAlignmentsBeAppliedToAllCurves(IEnumerable<ICurveModel> curves)
        {
            return true;
        }

        public override bool CanYAlignmentsBeAppliedToAllCurves(IEnumerable<ICurveModel> curves)
        {
            return true;
        }
    }
}
