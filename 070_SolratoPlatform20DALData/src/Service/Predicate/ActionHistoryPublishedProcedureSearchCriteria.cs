/*
 * Collects the filters for searching action history records of published procedures and merges
 * them into one predicate expression for an Entity Framework query. The constructor builds each
 * criterion from a lambda over the record. The Is...Included properties switch each criterion
 * through its Selected flag. BuildExpression joins them with & and |, putting the two event-type
 * filters in one OR group. Callers set the flags, and any values the data-point criteria need,
 * before calling BuildExpression.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Service.Predicate
{
    public class ActionHistoryPublishedProcedureSearchCriteria
    {
        public BooleanFilterCriteria<ActionHistoryPublishedProcedure> EnabledCriteria { get; }
        public BooleanFilterCriteria<ActionHistoryPublishedProcedure> PublishedProcedureCriteria { get; }
        public BooleanFilterCriteria<ActionHistoryPublishedProcedure> EventCriteriaCreated { get; }
        public BooleanFilterCriteria<ActionHistoryPublishedProcedure> EventCriteriaSignature { get; }
        public SingleDataPointFilterCriteria<ActionHistoryPublishedProcedure, Guid> ItemIdCriteria { get; }
        public SingleDataPointFilterCriteria<ActionHistoryPublishedProcedure, DoubleDate> DateCriteria { get; }
        public SingleDataPointFilterCriteria<ActionHistoryPublishedProcedure, List<string>> IdentityNameCriteria { get; }
        public SingleDataPointFilterCriteria<ActionHistoryPublishedProcedure, string> NameCriteria { get; }


        public ActionHistoryPublishedProcedureSearchCriteria()
        {
            // The predicate always returns true, so this criterion removes no record by itself. It
            // is the only criterion given an explicit Selected value here, starting as true.
            EnabledCriteria = new BooleanFilterCriteria<ActionHistoryPublishedProcedure>(r => true, false)
            {
                Selected = true
            };

            // Also an always-true predicate, so applying it keeps every record.
            PublishedProcedureCriteria = new BooleanFilterCriteria<ActionHistoryPublishedProcedure>(r => true, false);

            // Matches records whose PublishedProcedureId equals the supplied Guid.
            ItemIdCriteria = new SingleDataPointFilterCriteria<ActionHistoryPublishedProcedure, Guid>((r, id) => r.PublishedProcedureId == id);

            // Both sides go through DbFunctions.TruncateTime, so whole days are compared and both
            // ends are inclusive. With From and To on the same day, a record timed 23:59 that day
            // still matches. TruncateTime only works inside a query that Entity Framework
            // translates to SQL.
            DateCriteria = new SingleDataPointFilterCriteria<ActionHistoryPublishedProcedure, DoubleDate>((auditLog, doubleDate) =>
                                                                                           DbFunctions.TruncateTime(auditLog.Time) >= DbFunctions.TruncateTime(doubleDate.From) &&
                                                                                           DbFunctions.TruncateTime(auditLog.Time) <= DbFunctions.TruncateTime(doubleDate.To));

            // Keeps records whose IdentityName appears in the supplied list; an empty list matches
            // no record.
            IdentityNameCriteria = new SingleDataPointFilterCriteria<ActionHistoryPublishedProcedure, List<string>>((auditLog, identityNameList) => identityNameList.Contains(auditLog.IdentityName));

            // Substring match: the name "abc" matches a record named "xabcx".
            NameCriteria = new SingleDataPointFilterCriteria<ActionHistoryPublishedProcedure, string>((auditLog, name) =>auditLog.Name.Contains(name));

            // This criterion and the Signature one below are joined by | in BuildExpression, so a
            // record passes that group with either event type.
            EventCriteriaCreated = new BooleanFilterCriteria<ActionHistoryPublishedProcedure>(r => r.EventType == ActionHistoryEventType.Created);

            EventCriteriaSignature = new BooleanFilterCriteria<ActionHistoryPublishedProcedure>(r => r.EventType == ActionHistoryEventType.Signature);
        }

        /// <summary>
        /// Each Is... property reads and writes the Selected flag of one criterion and holds no
        /// state of its own.
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return EnabledCriteria.Selected;
            }
            set
            {
                EnabledCriteria.Selected = value;
            }
        }

        public bool IsPublishedProcedureCriteriaIncluded
        {
            get
            {
                return PublishedProcedureCriteria.Selected;
            }
            set
            {
                PublishedProcedureCriteria.Selected = value;
            }
        }
        public bool IsEventCriteriaCreatedIncluded
        {
            get
            {
                return EventCriteriaCreated.Selected;
            }
            set
            {
                EventCriteriaCreated.Selected = value;
            }
        }

        public bool IsEventCriteriaSignatureIncluded
        {
            get
            {
                return EventCriteriaSignature.Selected;
            }
            set
            {
                EventCriteriaSignature.Selected = value;
            }
        }

        public bool IsItemIdCriteriaIncluded
        {
            get
            {
                return ItemIdCriteria.Selected;
            }
            set
            {
                ItemIdCriteria.Selected = value;
            }
        }

        public bool IsDateCriteriaIncluded
        {
            get
            {
                return DateCriteria.Selected;
            }
            set
            {
                DateCriteria.Selected = value;
            }
        }

        public bool IsIdentityNameCriteriaIncluded
        {
            get
            {
                return IdentityNameCriteria.Selected;
            }
            set
            {
                IdentityNameCriteria.Selected = value;
            }
        }

        public bool IsNameCriteriaIncluded
        {
            get
            {
                return NameCriteria.Selected;
            }
            set
            {
                NameCriteria.Selected = value;
            }
        }

        /// <summary>
        /// The event criteria need their parentheses because &amp; binds tighter than | in C#.
        /// Without them, the expression would become (Enabled &amp; Published &amp; Created) |
        /// (Signature &amp; ItemId &amp; Date &amp; IdentityName &amp; Name). The Signature branch
        /// would then skip the enabled and published filters.
        /// </summary>
        public PredicateExpression<ActionHistoryPublishedProcedure> BuildExpression()
        {
            return EnabledCriteria &
                PublishedProcedureCriteria &
                (EventCriteriaCreated | EventCriteriaSignature) &
                ItemIdCriteria &
                DateCriteria &
                IdentityNameCriteria &
                NameCriteria;
        }
    }
}
