/*
 * Holds the filter settings for querying ActionHistorySignaturesConfig rows and turns them into
 * one predicate. The constructor creates each criterion once, and the Is... properties flip their
 * Selected flags. BuildExpression then joins all five criteria with the & operator that the
 * criteria types define. A caller therefore sets flags and filter values first and builds the
 * expression last.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Solrato.Platform20.DAL.Data.Service.Predicate
{
    public class ActionHistorySignaturesConfigSearchCriteria
    {
        public ActionHistorySignaturesConfigSearchCriteria()
        {
            // EnabledCriteria is the only criterion marked selected here. Its predicate accepts
            // every row, as do those of SignaturesConfigCriteria and EventCriteriaUpdated, so
            // these three add no row condition of their own.
            EnabledCriteria = new BooleanFilterCriteria<Entity.Models.ActionHistorySignaturesConfig>(r => true, false) { Selected = true };
            SignaturesConfigCriteria = new BooleanFilterCriteria<Entity.Models.ActionHistorySignaturesConfig>(r => true, false);
            // TruncateTime drops the time of day on both sides, so the range is inclusive by whole
            // days. For example, From 3rd 14:00 and To 5th 09:00 match a row stamped 3rd 08:00 or
            // 5th 23:59.
            DateCriteria = new SingleDataPointFilterCriteria<Entity.Models.ActionHistorySignaturesConfig, DoubleDate>((auditLog, doubleDate) => (System.Data.Entity.DbFunctions.TruncateTime(auditLog.Time) >= System.Data.Entity.DbFunctions.TruncateTime(doubleDate.From)) && (System.Data.Entity.DbFunctions.TruncateTime(auditLog.Time) <= System.Data.Entity.DbFunctions.TruncateTime(doubleDate.To)), true);
            // Contains is a membership test against the list, so an empty list matches no row when
            // this criterion applies.
            IdentityNameCriteria = new SingleDataPointFilterCriteria<Entity.Models.ActionHistorySignaturesConfig, List<String>>((auditLog, identityNameList) => identityNameList.Contains(auditLog.IdentityName), true);
            EventCriteriaUpdated = new BooleanFilterCriteria<Entity.Models.ActionHistorySignaturesConfig>(r => true, false);
        }

        public BooleanFilterCriteria<Entity.Models.ActionHistorySignaturesConfig> EnabledCriteria { get; }
        public BooleanFilterCriteria<Entity.Models.ActionHistorySignaturesConfig> SignaturesConfigCriteria { get; }
        public BooleanFilterCriteria<Entity.Models.ActionHistorySignaturesConfig> EventCriteriaUpdated { get; }
        public SingleDataPointFilterCriteria<Entity.Models.ActionHistorySignaturesConfig, DoubleDate> DateCriteria { get; }
        public SingleDataPointFilterCriteria<Entity.Models.ActionHistorySignaturesConfig, List<String>> IdentityNameCriteria { get; }

        /// <summary>
        /// Each Is... property passes straight through to the Selected flag of one criterion, which
        /// gives callers a plain bool per filter.
        /// </summary>
        public bool IsEventCriteriaUpdatedIncluded
        {
            get => EventCriteriaUpdated.Selected;
            set => EventCriteriaUpdated.Selected = value;
        }

        public bool IsEnabled
        {
            get => EnabledCriteria.Selected;
            set => EnabledCriteria.Selected = value;
        }

        public bool IsUserDefinedCriteriaIncluded
        {
            get => SignaturesConfigCriteria.Selected;
            set => SignaturesConfigCriteria.Selected = value;
        }

        public bool IsDateCriteriaIncluded
        {
            get => DateCriteria.Selected;
            set => DateCriteria.Selected = value;
        }

        public bool IsIdentityNameCriteriaIncluded
        {
            get => IdentityNameCriteria.Selected;
            set => IdentityNameCriteria.Selected = value;
        }

        /// <summary>
        /// Every criterion is joined with &amp;, so a row must pass each one that takes part.
        /// Whether an unselected criterion takes part is decided by the criteria types.
        /// </summary>
        public PredicateExpression<Entity.Models.ActionHistorySignaturesConfig> BuildExpression()
        {
            return EnabledCriteria
                   & SignaturesConfigCriteria
                   & EventCriteriaUpdated
                   & DateCriteria
                   & IdentityNameCriteria;
        }
    }
}
