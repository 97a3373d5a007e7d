/*
 * Base for grouping choices: subclasses turn a curve into a group key, while this class wraps the
 * persisted entity and tracks inclusion. It notifies IGroupingModelCallback when inclusion
 * changes. Long keys default to the short key, and sort order defaults to an ordinal comparison of
 * short keys.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models
{
    public abstract class GroupingChoiceModel
    {
        private readonly IGroupingModelCallback _groupingModelCallback;

        internal GroupingChoiceEntity Entity { get; set; }

        public abstract string GetGroupingKey(ICurveModel curve);

        public GroupingChoiceType ChoiceType => Entity.GroupingChoiceType;

        public bool IsIncluded
        {
            // A disabled choice reads as not included even when its entity flag is set.
            get => IsEnabled && Entity.IsIncluded;
            set
            {
                // Compares against the raw entity flag rather than the enabled-gated getter and
                // notifies the callback only on a real change. Setting true on a disabled choice
                // stores the flag, but the getter still returns false.
                if (Entity.IsIncluded == value)
                {
                    return;
                }

                Entity.IsIncluded = value;
                _groupingModelCallback.IncludedChanged();
            }
        }

        public bool IsEnabled
        {
            get => Entity.IsEnabled;
            set => Entity.IsEnabled = value;
        }

        protected GroupingChoiceModel(GroupingChoiceEntity entity, IGroupingModelCallback groupingModelCallback)
        {
            Entity = entity;
            _groupingModelCallback = groupingModelCallback;
        }

        public virtual string GetLongGroupingKey(ICurveModel curve)
        {
            return GetGroupingKey(curve);
        }

        public virtual int CompareForSort(ICurveModel cm1, ICurveModel cm2)
        {
            return string.Compare(GetGroupingKey(cm1), GetGroupingKey(cm2), StringComparison.Ordinal);
        }
    }
}
