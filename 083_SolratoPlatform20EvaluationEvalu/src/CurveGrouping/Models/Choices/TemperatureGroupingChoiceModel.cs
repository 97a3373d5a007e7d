/*
 * Groups and sorts curves by the temperature recorded in each curve's origin, which may be absent.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using System;
using System.Globalization;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models.Choices
{
    public class TemperatureGroupingChoiceModel : GroupingChoiceModel
    {
        public TemperatureGroupingChoiceModel(GroupingChoiceEntity entity, IGroupingModelCallback groupingModelCallback)
            : base(entity, groupingModelCallback)
        {
        }

        public static GroupingChoiceEntity CreateDefaultEntity()
        {
            // Only the choice type is set. Temperature reads no injection, so it needs no
            // inclusion flag or injection grouping type.
            var entity = new GroupingChoiceEntity { GroupingChoiceType = GroupingChoiceType.TemperatureGroupingChoice };
            return entity;
        }

        public override string GetGroupingKey(ICurveModel curve)
        {
            // Unlike the other choices, a null curve gives N/A instead of throwing. A missing
            // temperature becomes NaN and is keyed "NaN", apart from N/A. Invariant culture keeps
            // the text the same on every machine, so 25.5 is always keyed "25.5" and never "25,5".
            return curve != null ? curve.CurveOrigin.Temperature.GetValueOrDefault(float.NaN).ToString(CultureInfo.InvariantCulture) : "N/A";
        }

        public override int CompareForSort(ICurveModel cm1, ICurveModel cm2)
        {
            // A missing temperature compares as NaN, which float.CompareTo sorts below all
            // numbers. There is no null check, so both curves must be non-null.
            return cm1.CurveOrigin.Temperature.GetValueOrDefault(float.NaN).CompareTo(cm2.CurveOrigin.Temperature.GetValueOrDefault(float.NaN));
        }
    }
}
