/*
 * Builds a query filter over ActionHistoryEvaluation records from eighteen criteria objects, each
 * pairing a predicate with a Selected flag. The constructor sets up every predicate, and the
 * Is...Included properties read and write the flags. BuildExpression combines the criteria into
 * one PredicateExpression. It joins independent conditions with & and groups two sets of
 * alternatives with |: nine event-type tests and three evaluation-type tests. Callers set the
 * flags, then call BuildExpression.
 */
namespace Solrato.Platform20.DAL.Data.Service.Predicate
{
    using Solrato.Platform20.DAL.Entity.Models;
    using System;
    using System.Collections.Generic;
    using System.Data.Entity;

    public class ActionHistoryEvaluationSearchCriteria
    {
        public BooleanFilterCriteria<ActionHistoryEvaluation> EnabledCriteria { get; }

        public BooleanFilterCriteria<ActionHistoryEvaluation> EvaluationCriteria { get; }

        public BooleanFilterCriteria<ActionHistoryEvaluation> EventCriteriaCreated { get; }

        public BooleanFilterCriteria<ActionHistoryEvaluation> EventCriteriaDeleted { get; }

        public BooleanFilterCriteria<ActionHistoryEvaluation> EventCriteriaUpdateName { get; }

        public BooleanFilterCriteria<ActionHistoryEvaluation> EventCriteriaUpdateDescription { get; }

        public BooleanFilterCriteria<ActionHistoryEvaluation> EventCriteriaUpdateFolder { get; }

        public BooleanFilterCriteria<ActionHistoryEvaluation> EventCriteriaUpdateDefinition { get; }

        public BooleanFilterCriteria<ActionHistoryEvaluation> EventCriteriaImported { get; }

        public BooleanFilterCriteria<ActionHistoryEvaluation> EventCriteriaSignature { get; }

        public BooleanFilterCriteria<ActionHistoryEvaluation> EventCriteriaExported { get; }

        public BooleanFilterCriteria<ActionHistoryEvaluation> TypeRegulatedEvaluationCriteria { get; }

        public BooleanFilterCriteria<ActionHistoryEvaluation> TypeNormalEvaluationCriteria { get; }

        public BooleanFilterCriteria<ActionHistoryEvaluation> TypeServiceEvaluationCriteria { get; }

        public SingleDataPointFilterCriteria<ActionHistoryEvaluation, Guid> ItemIdCriteria { get; }

        public SingleDataPointFilterCriteria<ActionHistoryEvaluation, DoubleDate> DateCriteria { get; }

        public SingleDataPointFilterCriteria<ActionHistoryEvaluation, List<string>> IdentityNameCriteria { get; }

        public SingleDataPointFilterCriteria<ActionHistoryEvaluation, string> NameCriteria { get; }

        /// <summary>
        /// Constructor for the <see cref="ActionHistoryEvaluationSearchCriteria"/>.
        /// </summary>
        public ActionHistoryEvaluationSearchCriteria()
        {
            // Only EnabledCriteria starts with Selected set to true. Its predicate and
            // EvaluationCriteria's both accept every record, so neither narrows results by
            // content.
            EnabledCriteria = new BooleanFilterCriteria<ActionHistoryEvaluation>(r => true)
            {
                Selected = true
            };

            EvaluationCriteria = new BooleanFilterCriteria<ActionHistoryEvaluation>(r => true);

            ItemIdCriteria = new SingleDataPointFilterCriteria<ActionHistoryEvaluation, Guid>(
                (r, id) => r.EvaluationId == id, true);

            // TruncateTime cuts both sides to the day, so the range covers whole days from From to
            // To inclusive. A record at 23:59 on the To day matches. DbFunctions works only inside
            // a query that Entity Framework translates to SQL.
            DateCriteria = new SingleDataPointFilterCriteria<ActionHistoryEvaluation, DoubleDate>(
                (auditLog, doubleDate) =>
                    DbFunctions.TruncateTime(auditLog.Time) >= DbFunctions.TruncateTime(doubleDate.From)
                    && DbFunctions.TruncateTime(auditLog.Time) <= DbFunctions.TruncateTime(doubleDate.To), true);

            // Keeps records whose IdentityName is in the list; an empty list matches no record.
            IdentityNameCriteria = new SingleDataPointFilterCriteria<ActionHistoryEvaluation, List<string>>(
                (auditLog, identityNameList) => identityNameList.Contains(auditLog.IdentityName), true);

            // Substring match on the record's Name, not an equality test.
            NameCriteria = new SingleDataPointFilterCriteria<ActionHistoryEvaluation, string>(
                (auditLog, name) => auditLog.Name.Contains(name), true);

            // Created and Imported both test the EventType value 1 and split on IsImported. A
            // record with that value therefore matches exactly one of the two, and removing the
            // IsImported test here would make imported records match both.
            EventCriteriaCreated = new BooleanFilterCriteria<ActionHistoryEvaluation>(
                r => (int)r.EventType == 1 && !r.IsImported);

            // These predicates each compare the EventType cast to int with one fixed value. A
            // record whose value is none of the eight tested here matches no event criterion.
            EventCriteriaDeleted = new BooleanFilterCriteria<ActionHistoryEvaluation>(
                r => (int)r.EventType == 2);

            EventCriteriaUpdateName = new BooleanFilterCriteria<ActionHistoryEvaluation>(
                r => (int)r.EventType == 3);

            EventCriteriaUpdateDescription = new BooleanFilterCriteria<ActionHistoryEvaluation>(
                r => (int)r.EventType == 4);

            EventCriteriaUpdateFolder = new BooleanFilterCriteria<ActionHistoryEvaluation>(
                r => (int)r.EventType == 5);

            EventCriteriaUpdateDefinition = new BooleanFilterCriteria<ActionHistoryEvaluation>(
                r => (int)r.EventType == 6);

            // Counterpart of EventCriteriaCreated for the same EventType value; only imported
            // records pass.
            EventCriteriaImported = new BooleanFilterCriteria<ActionHistoryEvaluation>(
                r => (int)r.EventType == 1 && r.IsImported);

            EventCriteriaExported = new BooleanFilterCriteria<ActionHistoryEvaluation>(
                r => (int)r.EventType == 8);

            EventCriteriaSignature = new BooleanFilterCriteria<ActionHistoryEvaluation>(
                r => (int)r.EventType == 7);

            // The three type criteria are mutually exclusive and cover every flag combination.
            // With IsGxpMode true, only Regulated matches. With IsGxpMode false,
            // IsServiceModeRequired picks Service when true and Normal when false. Each record
            // therefore falls into exactly one type.
            TypeRegulatedEvaluationCriteria = new BooleanFilterCriteria<ActionHistoryEvaluation>(
                r => r.IsGxpMode);

            // For normal evaluations exclude regulated and service evaluations
            TypeNormalEvaluationCriteria = new BooleanFilterCriteria<ActionHistoryEvaluation>(
                r => !r.IsGxpMode && !r.IsServiceModeRequired);

            // For service evaluations exclude regulated evaluations
            TypeServiceEvaluationCriteria = new BooleanFilterCriteria<ActionHistoryEvaluation>(
                r => !r.IsGxpMode && r.IsServiceModeRequired);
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

        public bool IsTypeNormalEvaluationCriteriaIncluded
        {
            get => TypeNormalEvaluationCriteria.Selected;
            set => TypeNormalEvaluationCriteria.Selected = value;
        }

        public bool IsTypeServiceEvaluationCriteriaIncluded
        {
            get => TypeServiceEvaluationCriteria.Selected;
            set => TypeServiceEvaluationCriteria.Selected = value;
        }

        public bool IsTypeRegulatedEvaluationCriteriaIncluded
        {
            get => TypeRegulatedEvaluationCriteria.Selected;
            set => TypeRegulatedEvaluationCriteria.Selected = value;
        }

        public bool IsEventCriteriaImportedIncluded
        {
            get => EventCriteriaImported.Selected;
            set => EventCriteriaImported.Selected = value;
        }

        public bool IsEventCriteriaExportedIncluded
        {
            get => EventCriteriaExported.Selected;
            set => EventCriteriaExported.Selected = value;
        }

        public bool IsEventCriteriaSignatureIncluded
        {
            get => EventCriteriaSignature.Selected;
            set => EventCriteriaSignature.Selected = value;
        }

        public bool IsEventCriteriaUpdateDefinitionIncluded
        {
            get => EventCriteriaUpdateDefinition.Selected;
            set => EventCriteriaUpdateDefinition.Selected = value;
        }

        public bool IsEventCriteriaUpdateFolderIncluded
        {
            get => EventCriteriaUpdateFolder.Selected;
            set => EventCriteriaUpdateFolder.Selected = value;
        }

        public bool IsEventCriteriaUpdateDescriptionIncluded
        {
            get => EventCriteriaUpdateDescription.Selected;
            set => EventCriteriaUpdateDescription.Selected = value;
        }

        public bool IsEventCriteriaUpdateNameIncluded
        {
            get => EventCriteriaUpdateName.Selected;
            set => EventCriteriaUpdateName.Selected = value;
        }

        public bool IsEventCriteriaDeletedIncluded
        {
            get => EventCriteriaDeleted.Selected;
            set => EventCriteriaDeleted.Selected = value;
        }

        public bool IsEventCriteriaCreatedIncluded
        {
            get => EventCriteriaCreated.Selected;
            set => EventCriteriaCreated.Selected = value;
        }

        public bool IsEvaluationCriteriaIncluded
        {
            get => EvaluationCriteria.Selected;
            set => EvaluationCriteria.Selected = value;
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

        public bool IsNameCriteriaIncluded
        {
            get => NameCriteria.Selected;
            set => NameCriteria.Selected = value;
        }

        /// <summary>
        /// The parentheses are required: &amp; binds tighter than | in C#, so without them the
        /// event and type alternatives would combine with their neighbouring &amp; terms instead of
        /// forming two groups. A record must pass EnabledCriteria, EvaluationCriteria, the item,
        /// date, identity and name criteria, at least one event criterion and at least one type
        /// criterion. How unselected criteria take part in &amp; and | is up to the operators on
        /// the criteria types.
        /// </summary>
        public PredicateExpression<ActionHistoryEvaluation> BuildExpression()
        {
            return EnabledCriteria
                   & EvaluationCriteria
                   & (EventCriteriaCreated
                       | EventCriteriaDeleted
                       | EventCriteriaUpdateDescription
                       | EventCriteriaUpdateFolder
                       | EventCriteriaUpdateName
                       | EventCriteriaUpdateDefinition
                       | EventCriteriaImported
                       | EventCriteriaSignature
                       | EventCriteriaExported)
                   & ItemIdCriteria
                   & DateCriteria
                   & IdentityNameCriteria
                   & NameCriteria
                   & (TypeNormalEvaluationCriteria
                       | TypeRegulatedEvaluationCriteria
                       | TypeServiceEvaluationCriteria);
        }
    }
}
