/*
 * Groups the EC50 result models that share one curve group and keeps their settings entity in step
 * with them. Update first prepares the normalization change, then runs the base update, then
 * refreshes each result model and rebuilds the entity's result list from them. In restricted
 * normalization the set of curves is taken directly from the result models instead of the base
 * class.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.CurveAnalysis;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.Expressions;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.EC50
{
    public class Ec50GroupModel : CurveAnalysisGroupModelBase
    {
        public Ec50GroupModel(Ec50GroupEntity entity, List<CurveAnalysisResultModelBase> resultModels, RelativePotencyType relativePotencyType, ICurveGroupModel curveGroupModel, CurveAnalysisMissingData missingData) : base(relativePotencyType, curveGroupModel, missingData, resultModels)
        {
            Entity = entity;
        }

        public Ec50GroupEntity Entity { get; }

        public static Ec50GroupEntity CreateDefaultEntity()
        {
            return new Ec50GroupEntity();
        }

        public override string Name => Entity.Name;

        public IEnumerable<Ec50ResultModel> Ec50ResultModels => ResultModels.Cast<Ec50ResultModel>();

        /// <summary>
        /// The min/max limits are computed first and then passed through the median-limit
        /// calculation.
        /// </summary>
        protected override LimitRange CalculateMinMaxLimit()
        {
            return CalculateMedianLimits(CalculateMinMaxLimits());
        }

        /// <summary>
        /// Result models are updated with the NormalizationMode left by the base update, not with
        /// the argument. Entity.Results is replaced by a new list, so after every Update it holds
        /// exactly one entity per current result model, in order.
        /// </summary>
        public override void Update(NormalizationType normalize, RelativePotencyType relativePotencyType)
        {
            PrepeareNormalizationModeChange(normalize);
            base.Update(normalize, relativePotencyType);
            Entity.Results = new List<Ec50ResultModelEntity>();
            foreach (var resultModel in Ec50ResultModels)
            {
                resultModel.Update(NormalizationMode, relativePotencyType);
                Entity.Results.Add(resultModel.Entity);
            }
        }

        public override List<CurveAnalysisCurveModelBase> AllUniqueCurveModels
        {
            get
            {
                if (NormalizationMode != NormalizationType.Restricted) return base.AllUniqueCurveModels;

                // In restricted mode the list holds valid control curves first and then valid
                // sample curves. No de-duplication is done here, so a curve returned by several
                // result models appears once for each of them.
                if (!ResultModels.Any())
                {
                    return new List<CurveAnalysisCurveModelBase>();
                }
                var result = new List<CurveAnalysisCurveModelBase>();
                result.AddRange(ResultModels.Select(r => r.ControlCurve).Where(c => c.IsValid));
                result.AddRange(ResultModels.Select(r => r.SampleCurve).Where(c => c.IsValid));
                return result;
            }
        }
    }
}
