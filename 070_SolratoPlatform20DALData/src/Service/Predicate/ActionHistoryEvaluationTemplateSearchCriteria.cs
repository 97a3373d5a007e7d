/*
 * Holds a set of switchable filters over evaluation-template action-history rows and combines them
 * into one PredicateExpression for a query. Each filter pairs a predicate on
 * ActionHistoryEvaluationTemplate with a Selected flag. The Is...Included properties read and
 * write those flags, so callers set plain booleans and then call BuildExpression. BuildExpression
 * joins the eight event-type filters with | into one group, then joins that group with & to the
 * enabling, template, item, date, user and name filters. The date filter uses EF6 DbFunctions, so
 * the result is meant for a LINQ to Entities query rather than in-memory evaluation.
 */
using Solrato.Platform20.DAL.Entity.Models;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace Solrato.Platform20.DAL.Data.Service.Predicate
{
    public class ActionHistoryEvaluationTemplateSearchCriteria
    {
        /// <summary>
        /// Its predicate matches every row, and its Selected flag starts as true; IsEnabled reads
        /// and writes that flag.
        /// </summary>
        public BooleanFilterCriteria<ActionHistoryEvaluationTemplate> EnabledCriteria { get; } =
            new BooleanFilterCriteria<ActionHistoryEvaluationTemplate>(r => true)
            {
                Selected = true
            };

        /// <summary>
        /// Matches every row; only its Selected flag, exposed as
        /// IsEvaluationTemplateCriteriaIncluded, differs between searches.
        /// </summary>
        public BooleanFilterCriteria<ActionHistoryEvaluationTemplate> EvaluationTemplateCriteria { get; } =
            new BooleanFilterCriteria<ActionHistoryEvaluationTemplate>(r => true);

        /// <summary>
        /// Created rows are split by IsImported: this filter takes the non-imported ones and
        /// EventCriteriaImported takes the rest, so a Created row never matches both.
        /// </summary>
        public BooleanFilterCriteria<ActionHistoryEvaluationTemplate> EventCriteriaCreated { get; } =
            new BooleanFilterCriteria<ActionHistoryEvaluationTemplate>(r => r.EventType == ActionHistoryEventType.Created && !r.IsImported, false);

        public BooleanFilterCriteria<ActionHistoryEvaluationTemplate> EventCriteriaDeleted { get; } =
            new BooleanFilterCriteria<ActionHistoryEvaluationTemplate>(r => r.EventType == ActionHistoryEventType.Deleted, false);

        public BooleanFilterCriteria<ActionHistoryEvaluationTemplate> EventCriteriaUpdateName { get; } =
            new BooleanFilterCriteria<ActionHistoryEvaluationTemplate>(r => r.EventType == ActionHistoryEventType.UpdateName, false);

        public BooleanFilterCriteria<ActionHistoryEvaluationTemplate> EventCriteriaUpdateDescription { get; } =
            new BooleanFilterCriteria<ActionHistoryEvaluationTemplate>(r => r.EventType == ActionHistoryEventType.UpdateDescription, false);

        public BooleanFilterCriteria<ActionHistoryEvaluationTemplate> EventCriteriaUpdateFolder { get; } =
            new BooleanFilterCriteria<ActionHistoryEvaluationTemplate>(r => r.EventType == ActionHistoryEventType.UpdateFolder, false);

        public BooleanFilterCriteria<ActionHistoryEvaluationTemplate> EventCriteriaUpdateDefinition { get; } =
            new BooleanFilterCriteria<ActionHistoryEvaluationTemplate>(r => r.EventType == ActionHistoryEventType.UpdateDefinition, false);

        /// <summary>
        /// Uses the same event type as EventCriteriaCreated but keeps only imported rows; with both
        /// selected, every Created row is covered.
        /// </summary>
        public BooleanFilterCriteria<ActionHistoryEvaluationTemplate> EventCriteriaImported { get; } =
            new BooleanFilterCriteria<ActionHistoryEvaluationTemplate>(r => r.EventType == ActionHistoryEventType.Created && r.IsImported, false);

        public BooleanFilterCriteria<ActionHistoryEvaluationTemplate> EventCriteriaExported { get; } =
            new BooleanFilterCriteria<ActionHistoryEvaluationTemplate>(r => r.EventType == ActionHistoryEventType.Exported, false);

        /// <summary>
        /// Matches the history rows of one template by comparing the given Guid with
        /// EvaluationTemplateId.
        /// </summary>
        public SingleDataPointFilterCriteria<ActionHistoryEvaluationTemplate, Guid> ItemIdCriteria { get; } =
            new SingleDataPointFilterCriteria<ActionHistoryEvaluationTemplate, Guid>((r, id) => r.EvaluationTemplateId == id, true);

        /// <summary>
        /// TruncateTime drops the time of day on both sides, so the range is inclusive by calendar
        /// day. For example, with From 3 Jan 10:00 and To 5 Jan 08:00, rows at 3 Jan 09:00 and 5
        /// Jan 20:00 both match. DbFunctions works only inside a LINQ to Entities query and throws
        /// NotSupportedException if evaluated in memory.
        /// </summary>
        public SingleDataPointFilterCriteria<ActionHistoryEvaluationTemplate, DoubleDate> DateCriteria { get; } =
            new SingleDataPointFilterCriteria<ActionHistoryEvaluationTemplate, DoubleDate>(
                (auditLog, doubleDate) =>
                    DbFunctions.TruncateTime(auditLog.Time) >= DbFunctions.TruncateTime(doubleDate.From) && DbFunctions.TruncateTime(auditLog.Time) <= DbFunctions.TruncateTime(doubleDate.To), true);

        /// <summary>
        /// Matches rows whose IdentityName is one of the listed names, and an empty list matches no
        /// row; EF6 turns List.Contains into an SQL IN list.
        /// </summary>
        public SingleDataPointFilterCriteria<ActionHistoryEvaluationTemplate, List<string>> IdentityNameCriteria { get; } =
            new SingleDataPointFilterCriteria<ActionHistoryEvaluationTemplate, List<string>>((auditLog, identityNameList) =>
                identityNameList.Contains(auditLog.IdentityName), true);

        /// <summary>
        /// Substring test on the row's Name; EF6 translates string.Contains into a LIKE '%name%'
        /// condition.
        /// </summary>
        public SingleDataPointFilterCriteria<ActionHistoryEvaluationTemplate, string> NameCriteria { get; } =
            new SingleDataPointFilterCriteria<ActionHistoryEvaluationTemplate, string>((auditLog, name) => auditLog.Name.Contains(name), true);


        /// <summary>
        /// Each Is... property below only forwards to the Selected flag of one criteria object, so
        /// setting the property and setting Selected directly have the same effect.
        /// </summary>
        public bool IsEnabled
        {
            get { return EnabledCriteria.Selected; }
            set { EnabledCriteria.Selected = value; }
        }

        public bool IsEventCriteriaImportedIncluded
        {
            get { return EventCriteriaImported.Selected; }
            set { EventCriteriaImported.Selected = value; }
        }

        public bool IsEventCriteriaExportedIncluded
        {
            get { return EventCriteriaExported.Selected; }
            set { EventCriteriaExported.Selected = value; }
        }

        public bool IsEventCriteriaUpdateDefinitionIncluded
        {
            get { return EventCriteriaUpdateDefinition.Selected; }
            set { EventCriteriaUpdateDefinition.Selected = value; }
        }

        public bool IsEventCriteriaUpdateFolderIncluded
        {
            get { return EventCriteriaUpdateFolder.Selected; }
            set { EventCriteriaUpdateFolder.Selected = value; }
        }

        public bool IsEventCriteriaUpdateDescriptionIncluded
        {
            get { return EventCriteriaUpdateDescription.Selected; }
            set { EventCriteriaUpdateDescription.Selected = value; }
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

        public bool IsEvaluationTemplateCriteriaIncluded
        {
            get { return EvaluationTemplateCriteria.Selected; }
            set { EvaluationTemplateCriteria.Selected = value; }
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
        /// C# gives &amp; higher precedence than |, so the parentheses keep the eight event filters
        /// as one operand. Without them, Enabled and EvaluationTemplate would bind only to Created,
        /// and ItemId, Date, IdentityName and Name would bind only to Exported. As written, a row
        /// must pass each &amp;-joined term and at least one event filter, subject to how the
        /// criteria types treat their Selected flags.
        /// </summary>
        public PredicateExpression<ActionHistoryEvaluationTemplate> BuildExpression()
        {
            return EnabledCriteria
                   & EvaluationTemplateCriteria
                   & (EventCriteriaCreated | EventCriteriaDeleted | EventCriteriaUpdateDescription | EventCriteriaUpdateFolder | EventCriteriaUpdateName | EventCriteriaUpdateDefinition | EventCriteriaImported | EventCriteriaExported)
                   & ItemIdCriteria
                   & DateCriteria
                   & IdentityNameCriteria
                   & NameCriteria;
        }
    }
}
