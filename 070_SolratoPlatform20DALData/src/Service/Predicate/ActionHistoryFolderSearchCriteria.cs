/*
 * Collects switchable filters over folder action-history rows and combines them into one
 * PredicateExpression for an EF6 query. Each filter pairs a predicate on ActionHistoryFolder with
 * a Selected flag, which the Is...Included properties forward to. BuildExpression joins the four
 * event-type filters with | and joins the published and normal folder filters with | as a second
 * group. It then joins both groups with & to the enabling, folder, item, date, user and name
 * filters.
 */
using Solrato.Platform20.DAL.Entity.Models;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace Solrato.Platform20.DAL.Data.Service.Predicate
{
    public class ActionHistoryFolderSearchCriteria
    {
        /// <summary>
        /// Its predicate matches every row, and its Selected flag starts as true; IsEnabled reads
        /// and writes that flag.
        /// </summary>
        public BooleanFilterCriteria<ActionHistoryFolder> EnabledCriteria { get; } =
            new BooleanFilterCriteria<ActionHistoryFolder>(r => true)
            {
                Selected = true
            };
        /// <summary>
        /// Matches every row; IsFolderCriteriaIncluded toggles its Selected flag.
        /// </summary>
        public BooleanFilterCriteria<ActionHistoryFolder> FolderCriteria { get; } =
           new BooleanFilterCriteria<ActionHistoryFolder>(r => true);
        /// <summary>
        /// PublishedFolderCriteria and NormalFolderCriteria test opposite values of IsPublished, so
        /// each row meets exactly one of them. BuildExpression joins them with |, so selecting both
        /// spans all folders.
        /// </summary>
        public BooleanFilterCriteria<ActionHistoryFolder> PublishedFolderCriteria { get; } =
           new BooleanFilterCriteria<ActionHistoryFolder>(r => r.IsPublished, false);
        public BooleanFilterCriteria<ActionHistoryFolder> NormalFolderCriteria { get; } =
           new BooleanFilterCriteria<ActionHistoryFolder>(r => !r.IsPublished, false);
        /// <summary>
        /// Unlike the evaluation-template criteria, Created here ignores any import flag, and there
        /// are no imported, exported or description filters.
        /// </summary>
        public BooleanFilterCriteria<ActionHistoryFolder> EventCriteriaCreated { get; } =
            new BooleanFilterCriteria<ActionHistoryFolder>(r => r.EventType == ActionHistoryEventType.Created, false);

        public BooleanFilterCriteria<ActionHistoryFolder> EventCriteriaDeleted { get; } =
            new BooleanFilterCriteria<ActionHistoryFolder>(r => r.EventType == ActionHistoryEventType.Deleted, false);

        public BooleanFilterCriteria<ActionHistoryFolder> EventCriteriaUpdateName { get; } =
            new BooleanFilterCriteria<ActionHistoryFolder>(r => r.EventType == ActionHistoryEventType.UpdateName, false);

        public BooleanFilterCriteria<ActionHistoryFolder> EventCriteriaUpdateFolder { get; } =
            new BooleanFilterCriteria<ActionHistoryFolder>(r => r.EventType == ActionHistoryEventType.UpdateFolder, false);

        /// <summary>
        /// Matches the history rows of one folder by comparing the given Guid with FolderId.
        /// </summary>
        public SingleDataPointFilterCriteria<ActionHistoryFolder, Guid> ItemIdCriteria { get; } =
            new SingleDataPointFilterCriteria<ActionHistoryFolder, Guid>((r, id) => r.FolderId == id, true);

        /// <summary>
        /// Compares calendar days only, with both ends inclusive: a row at 5 Jan 20:00 passes when
        /// To is 5 Jan 00:00. TruncateTime works only when LINQ to Entities translates the
        /// predicate.
        /// </summary>
        public SingleDataPointFilterCriteria<ActionHistoryFolder, DoubleDate> DateCriteria { get; } =
            new SingleDataPointFilterCriteria<ActionHistoryFolder, DoubleDate>(
                (auditLog, doubleDate) =>
                    DbFunctions.TruncateTime(auditLog.Time) >= DbFunctions.TruncateTime(doubleDate.From) && DbFunctions.TruncateTime(auditLog.Time) <= DbFunctions.TruncateTime(doubleDate.To), true);

        /// <summary>
        /// An empty name list matches no row; EF6 sends List.Contains to SQL as an IN list.
        /// </summary>
        public SingleDataPointFilterCriteria<ActionHistoryFolder, List<string>> IdentityNameCriteria { get; } =
            new SingleDataPointFilterCriteria<ActionHistoryFolder, List<string>>((auditLog, identityNameList) =>
                identityNameList.Contains(auditLog.IdentityName), true);

        /// <summary>
        /// Substring test on Name, which EF6 translates into a LIKE condition.
        /// </summary>
        public SingleDataPointFilterCriteria<ActionHistoryFolder, string> NameCriteria { get; } =
            new SingleDataPointFilterCriteria<ActionHistoryFolder, string>((auditLog, name) => auditLog.Name.Contains(name), true);


        /// <summary>
        /// These properties hold no state of their own; each forwards to one criteria object's
        /// Selected flag.
        /// </summary>
        public bool IsEnabled
        {
            get { return EnabledCriteria.Selected; }
            set { EnabledCriteria.Selected = value; }
        }

        public bool IsEventCriteriaUpdateFolderIncluded
        {
            get { return EventCriteriaUpdateFolder.Selected; }
            set { EventCriteriaUpdateFolder.Selected = value; }
        }

        public bool IsEventCriteriaUpdateNameIncluded
        {
            get { return EventCriteriaUpdateName.Selected; }
            set { EventCriteriaUpdateName.Selected = value; }
        }

        public bool IsEventCriteriaDeletedIncluded
        {
            get { return EventCriteriaDeleted.Selected; }
            set { EventCriteriaDeleted.Selected = value; }
        }

        public bool IsEventCriteriaCreatedIncluded
        {
            get { return EventCriteriaCreated.Selected; }
            set { EventCriteriaCreated.Selected = value; }
        }

        public bool IsFolderCriteriaIncluded
        {
            get { return FolderCriteria.Selected; }
            set { FolderCriteria.Selected = value; }
        }

        public bool IsPublishedFolderCriteriaIncluded
        {
            get { return PublishedFolderCriteria.Selected; }
            set { PublishedFolderCriteria.Selected = value; }
        }

        public bool IsNormalFolderCriteriaIncluded
        {
            get { return NormalFolderCriteria.Selected; }
            set { NormalFolderCriteria.Selected = value; }
        }

        public bool IsItemIdCriteriaIncluded
        {
            get { return ItemIdCriteria.Selected; }
            set { ItemIdCriteria.Selected = value; }
        }

        public bool IsDateCriteriaIncluded
        {
            get { return DateCriteria.Selected; }
            set { DateCriteria.Selected = value; }
        }

        public bool IsIdentityNameCriteriaIncluded
        {
            get { return IdentityNameCriteria.Selected; }
            set { IdentityNameCriteria.Selected = value; }
        }

        public bool IsNameCriteriaIncluded
        {
            get { return NameCriteria.Selected; }
            set { NameCriteria.Selected = value; }
        }

        /// <summary>
        /// Both parenthesised groups are needed because &amp; binds tighter than | in C#. Without
        /// them, Enabled and FolderCriteria would attach only to Created, and NormalFolderCriteria
        /// only to UpdateName. PublishedFolderCriteria and the later &amp; terms would then form a
        /// separate alternative.
        /// </summary>
        public PredicateExpression<ActionHistoryFolder> BuildExpression()
        {
            return EnabledCriteria
                   & FolderCriteria
                   & (EventCriteriaCreated | EventCriteriaDeleted | EventCriteriaUpdateFolder | EventCriteriaUpdateName)
                   & (NormalFolderCriteria | PublishedFolderCriteria)
                   & ItemIdCriteria
                   & DateCriteria
                   & IdentityNameCriteria
                   & NameCriteria;
        }
    }
}
