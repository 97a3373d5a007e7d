/*
 * Builds a query filter over ActionHistoryAllowedClientVersion records from six criteria objects,
 * each pairing a predicate with a Selected flag. The constructor sets up every predicate, the
 * Is...Included properties read and write those flags, and BuildExpression joins all six criteria
 * with & into one PredicateExpression. Callers set the flags first and then call BuildExpression.
 */
namespace Solrato.Platform20.DAL.Data.Service.Predicate
{
    using Solrato.Platform20.DAL.Entity.Models;
    using System;
    using System.Collections.Generic;
    using System.Data.Entity;

    public class ActionHistoryAllowedClientVersionSearchCriteria
    {
        public BooleanFilterCriteria<ActionHistoryAllowedClientVersion> EnabledCriteria { get; }

        public BooleanFilterCriteria<ActionHistoryAllowedClientVersion> AllowedClientVersionCriteria { get; }

        public BooleanFilterCriteria<ActionHistoryAllowedClientVersion> DummyEventTypeCreatedCriteria { get; }

        public SingleDataPointFilterCriteria<ActionHistoryAllowedClientVersion, Guid> ItemIdCriteria { get; }

        public SingleDataPointFilterCriteria<ActionHistoryAllowedClientVersion, DoubleDate> DateCriteria { get; }

        public SingleDataPointFilterCriteria<ActionHistoryAllowedClientVersion, List<string>> IdentityNameCriteria { get; }

        /// <summary>
        /// Constructor for the <see cref="ActionHistoryAllowedClientVersionSearchCriteria"/>.
        /// </summary>
        public ActionHistoryAllowedClientVersionSearchCriteria()
        {
            // EnabledCriteria is the only criterion here that starts with Selected set to true.
            // Its predicate, like those of the other two boolean criteria, accepts every record,
            // so none of the three narrows results by record content.
            EnabledCriteria = new BooleanFilterCriteria<ActionHistoryAllowedClientVersion>(r => true)
            {
                Selected = true
            };

            AllowedClientVersionCriteria = new BooleanFilterCriteria<ActionHistoryAllowedClientVersion>(r => true);

            DummyEventTypeCreatedCriteria = new BooleanFilterCriteria<ActionHistoryAllowedClientVersion>(r => true);

            ItemIdCriteria = new SingleDataPointFilterCriteria<ActionHistoryAllowedClientVersion, Guid>(
                (r, id) => r.AllowedClientVersionId == id, true);

            // TruncateTime cuts both sides to the day, so the range includes whole days and
            // ignores the time parts of From and To. For example, a record at 23:59 on the To day
            // still matches. DbFunctions works only inside a query that Entity Framework
            // translates to SQL.
            DateCriteria = new SingleDataPointFilterCriteria<ActionHistoryAllowedClientVersion, DoubleDate>(
                (auditLog, doubleDate) =>
                    DbFunctions.TruncateTime(auditLog.Time) >= DbFunctions.TruncateTime(doubleDate.From)
                    && DbFunctions.TruncateTime(auditLog.Time) <= DbFunctions.TruncateTime(doubleDate.To), true);

            // Keeps records whose IdentityName is in the list; an empty list matches no record.
            IdentityNameCriteria = new SingleDataPointFilterCriteria<ActionHistoryAllowedClientVersion, List<string>>(
                (auditLog, identityNameList) => identityNameList.Contains(auditLog.IdentityName), true);
        }

        /// <summary>
        /// Each Is...Included property is a view over one criterion's Selected flag, so setting
        /// either one changes the same state.
        /// </summary>
        public bool IsEnabled
        {
            get => EnabledCriteria.Selected;
            set => EnabledCriteria.Selected = value;
        }

        public bool IsDummyEventTypeCreatedCriteriaIncluded
        {
            get => DummyEventTypeCreatedCriteria.Selected;
            set => DummyEventTypeCreatedCriteria.Selected = value;
        }
        public bool IsAllowedClientVersionCriteriaIncluded
        {
            get => AllowedClientVersionCriteria.Selected;
            set => AllowedClientVersionCriteria.Selected = value;
        }

        public bool IsItemIdCriteriaIncluded
        {
            get => ItemIdCriteria.Selected;
            set => ItemIdCriteria.Selected = value;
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
        /// Every criterion is joined with &amp;, so a record must pass all six; how an unselected
        /// criterion takes part is up to the &amp; operator on the criteria types.
        /// </summary>
        public PredicateExpression<ActionHistoryAllowedClientVersion> BuildExpression()
        {
            return EnabledCriteria
                   & AllowedClientVersionCriteria
                   & DummyEventTypeCreatedCriteria
                   & ItemIdCriteria
                   & DateCriteria
                   & IdentityNameCriteria;
        }
    }
}
