/*
 * Pairs the general CurveSubtractionModel with the epitope-binning blank injection selection.
 * Blank, cycle and mode settings, the subtracted-curve list and the subtraction-curve check are
 * all forwarded to the wrapped model, so this class keeps no subtraction state beyond its two
 * references. CreateDefaultEntity builds the stored counterpart by pairing a default
 * curve-subtraction entity with a blank-injection entity the caller supplies.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EpitopeBinning.CurveSubtraction;
using Solrato.Platform20.Evaluation.EvaluationManagement.BlankSubtraction;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveSubtraction.Models;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.CurveSubtraction
{
    public class EpitopeBinningCurveSubtractionModel
    {
        public CurveSubtractionModel CurveSubtractionModel { get; }

        public BlankSubtractionModel BlankSubtractionModel
        {
            get { return CurveSubtractionModel.BlankSubtractionModel; }
        }

        public CycleSubtractionModel CycleSubtractionModel
        {
            get { return CurveSubtractionModel.CycleSubtractionModel; }
        }

        public BlankInjectionSelectionModel BlankInjectionSelection { get; }

        public EpitopeBinningCurveSubtractionModel(CurveSubtractionModel curveSubtractionModel, BlankInjectionSelectionModel blankInjectionSelection)
        {
            CurveSubtractionModel = curveSubtractionModel;
            BlankInjectionSelection = blankInjectionSelection;
        }

        /// <summary>
        /// The blank injection entity is stored as passed; no default is created for it here.
        /// </summary>
        public static EpitopeBinningCurveSubtractionEntity CreateDefaultEntity(BlankInjectionEntity blankInjectionEntity)
        {
            return new EpitopeBinningCurveSubtractionEntity
            {
                CurveSubtraction = CurveSubtractionModel.CreateDefaultEntity(),
                BlankInjection = blankInjectionEntity
            };
        }

        public CurveSubtractionMode CurveSubtractionMode
        {
            get { return CurveSubtractionModel.CurveSubtractionMode; }
            // Setting the mode writes through to the wrapped model, so any reaction to the change
            // happens there.
            set { CurveSubtractionModel.CurveSubtractionMode = value; }
        }

        public BlankSubtractionSettings BlankSubtractionSettings
        {
            get { return CurveSubtractionModel.BlankSubtractionSettings; }
        }

        public List<SubtractionCurveModel> GetSubtractedCurves(IEnumerable<ICurveModel> curves)
        {
            return CurveSubtractionModel.GetSubtractedCurves(curves);
        }

        /// <summary>
        /// Clearing and producing subtracted curves both act on the wrapped model's state, so
        /// callers get the same results whether they use this class or CurveSubtractionModel
        /// directly.
        /// </summary>
        public void ClearSubtractedCurves()
        {
            CurveSubtractionModel.ClearSubtractedCurves();
        }

        public bool IsSubtractionCurve(ICurveModel curve)
        {
            return CurveSubtractionModel.IsSubtractionCurve(curve);
        }
    }
}
