/*
 * Builds a composable filter over prediction-model action-history rows, with each criterion
 * pairing one LINQ predicate, fixed in the constructor, with a Selected flag. The Is...Included
 * properties expose those flags, so toggling a property changes the matching criterion object.
 * BuildExpression ORs the event-type criteria into one group and ANDs that group with the enabled,
 * prediction-model, item id, date, identity name and name criteria. Unlike the method-template
 * search, it has no folder-update event and no model-type group, so rows are never filtered by
 * type.
 */
using Solrato.Platform20.DAL.Data.Service.Predicate;
using Solrato.Platform20.DAL.Entity;
using Solrato.Platform20.DAL.Entity.Models;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace Solrato.Platform20.DAL.Data.Service.Predicate
{
    public class ActionHistoryPredictionModelSearchCriteria
    {
        // Filter Criteria
        public BooleanFilterCriteria<ActionHistoryPredictionModel> EnabledCriteria { get; }

        /// <summary>
        /// The predicate is always true, so any effect this criterion has on BuildExpression comes
        /// from how its type treats the Selected flag.
        /// </summary>
        public BooleanFilterCriteria<ActionHistoryPredictionModel> PredictionModelCriteria { get; }
        public BooleanFilterCriteria<ActionHistoryPredictionModel> EventCriteriaCreated { get; }
        public BooleanFilterCriteria<ActionHistoryPredictionModel> EventCriteriaDeleted { get; }
        public BooleanFilterCriteria<ActionHistoryPredictionModel> EventCriteriaUpdateName { get; }
        public BooleanFilterCriteria<ActionHistoryPredictionModel> EventCriteriaUpdateDescription { get; }
        public BooleanFilterCriteria<ActionHistoryPredictionModel> EventCriteriaUpdateDefinition { get; }
        public BooleanFilterCriteria<ActionHistoryPredictionModel> EventCriteriaImported { get; }
        public BooleanFilterCriteria<ActionHistoryPredictionModel> EventCriteriaExported { get; }


        /// <summary>
        /// Matches when the row's PredictionModelId equals the supplied Guid, narrowing results to
        /// one prediction model's history.
        /// </summary>
        public SingleDataPointFilterCriteria<ActionHistoryPredictionModel, Guid> ItemIdCriteria { get; }

        public SingleDataPointFilterCriteria<ActionHistoryPredictionModel, DoubleDate> DateCriteria { get; }
        public SingleDataPointFilterCriteria<ActionHistoryPredictionModel, List<string>> IdentityNameCriteria { get; }
        public SingleDataPointFilterCriteria<ActionHistoryPredictionModel, string> NameCriteria { get; }


        /// <summary>
        /// The criterion properties are get-only, so they are all built here once. Only
        /// EnabledCriteria is explicitly started as selected; the rest keep their type's default
        /// Selected value.
        /// </summary>
        public ActionHistoryPredictionModelSearchCriteria()
        {
            EnabledCriteria = new BooleanFilterCriteria<ActionHistoryPredictionModel>(r => true) { Selected = true };
            PredictionModelCriteria = new BooleanFilterCriteria<ActionHistoryPredictionModel>(r => true);
            ItemIdCriteria = new SingleDataPointFilterCriteria<ActionHistoryPredictionModel, Guid>((r, id) => r.PredictionModelId == id, true);
            // Both sides are truncated to the day before comparing, so From and To are inclusive
            // whole days. A row stamped any time on the To day matches. DbFunctions.TruncateTime
            // is only translated inside an Entity Framework query, so this predicate cannot be run
            // against in-memory objects.
            DateCriteria = new SingleDataPointFilterCriteria<ActionHistoryPredictionModel, DoubleDate>((auditLog, doubleDate) => DbFunctions.TruncateTime(auditLog.Time) >= DbFunctions.TruncateTime(doubleDate.From) && DbFunctions.TruncateTime(auditLog.Time) <= DbFunctions.TruncateTime(doubleDate.To), true);
            // The list Contains call becomes an SQL IN list, so an empty list matches nothing.
            IdentityNameCriteria = new SingleDataPointFilterCriteria<ActionHistoryPredictionModel, List<string>>((auditLog, identityNameList) => identityNameList.Contains(auditLog.IdentityName), true);
            // A substring test on Name: the text "model" matches a row named "Moisture model".
            NameCriteria = new SingleDataPointFilterCriteria<ActionHistoryPredictionModel, string>((auditLog, name) => auditLog.Name.Contains(name), true);
            // Created rows are divided on IsImported between this criterion and
            // EventCriteriaImported, so each Created row belongs to exactly one of the two, and
            // imports can be shown or hidden on their own.
            EventCriteriaCreated = new BooleanFilterCriteria<ActionHistoryPredictionModel>(r => r.EventType == ActionHistoryEventType.Created && !r.IsImported);
            EventCriteriaDeleted = new BooleanFilterCriteria<ActionHistoryPredictionModel>(r => r.EventType == ActionHistoryEventType.Deleted);
            EventCriteriaUpdateName = new BooleanFilterCriteria<ActionHistoryPredictionModel>(r => r.EventType == ActionHistoryEventType.UpdateName);
            EventCriteriaUpdateDescription = new BooleanFilterCriteria<ActionHistoryPredictionModel>(r => r.EventType == ActionHistoryEventType.UpdateDescription);
            EventCriteriaUpdateDefinition = new BooleanFilterCriteria<ActionHistoryPredictionModel>(r => r.EventType == ActionHistoryEventType.UpdateDefinition);
            EventCriteriaImported = new BooleanFilterCriteria<ActionHistoryPredictionModel>(r => r.EventType == ActionHistoryEventType.Created && r.IsImported);
            EventCriteriaExported = new BooleanFilterCriteria<ActionHistoryPredictionModel>(r => r.EventType == ActionHistoryEventType.Exported);
        }

        #region Custom Getter And Setter

        /// <summary>
        /// These properties are pass-throughs to each criterion's Selected flag, so they and the
        /// criterion objects share one state that BuildExpression reads.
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

        public bool IsPredictionModelCriteriaIncluded
        {
            get { return PredictionModelCriteria.Selected; }
            set { PredictionModelCriteria.Selected = value; }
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
        #endregion

        /// <summary>
        /// The result reflects the Selected flags at the moment of the call, so set all toggles
        /// first.
        /// </summary>
        public PredicateExpression<ActionHistoryPredictionModel> BuildExpression()
        {
            // The event criteria are parenthesised because & binds tighter than | in C#. For
            // example, with Created and Exported chosen, a row must be Created-and-not-imported or
            // Exported, and it must also pass each ANDed criterion as its type applies it.
            return EnabledCriteria
                & PredictionModelCriteria
                & (EventCriteriaCreated | EventCriteriaDeleted | EventCriteriaUpdateDescription | EventCriteriaUpdateName
                    | EventCriteriaUpdateDefinition | EventCriteriaImported | EventCriteriaExported)
                & ItemIdCriteria
                & DateCriteria
                & IdentityNameCriteria
                & NameCriteria;
        }
    }
}
