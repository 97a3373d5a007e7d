/*
 * Builds a composable filter over method-template action-history rows from criteria that can each
 * be switched on or off. Each criterion pairs one LINQ predicate, fixed in the constructor, with a
 * Selected flag. The Is...Included properties read and write those flags, so a caller can toggle a
 * filter through either the property or the criterion object. BuildExpression ORs the event-type
 * criteria into one group and the method-template-type criteria into another, then ANDs both
 * groups with the remaining criteria. The date test uses Entity Framework query functions, so the
 * result is meant to run as a database query.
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
    public class ActionHistoryMethodTemplateSearchCriteria
    {
        // Filter Criteria
        public BooleanFilterCriteria<ActionHistoryMethodTemplate> EnabledCriteria { get; }
        /// <summary>
        /// Its predicate accepts every row, so any effect it has on BuildExpression comes only from
        /// how the criterion type treats its Selected flag.
        /// </summary>
        public BooleanFilterCriteria<ActionHistoryMethodTemplate> MethodTemplateCriteria { get; }
        public BooleanFilterCriteria<ActionHistoryMethodTemplate> EventCriteriaCreated { get; }
        public BooleanFilterCriteria<ActionHistoryMethodTemplate> EventCriteriaDeleted { get; }
        public BooleanFilterCriteria<ActionHistoryMethodTemplate> EventCriteriaUpdateName { get; }
        public BooleanFilterCriteria<ActionHistoryMethodTemplate> EventCriteriaUpdateDescription { get; }
        public BooleanFilterCriteria<ActionHistoryMethodTemplate> EventCriteriaUpdateFolder { get; }
        public BooleanFilterCriteria<ActionHistoryMethodTemplate> EventCriteriaUpdateDefinition { get; }
        public BooleanFilterCriteria<ActionHistoryMethodTemplate> EventCriteriaImported { get; }
        public BooleanFilterCriteria<ActionHistoryMethodTemplate> EventCriteriaExported { get; }
        public BooleanFilterCriteria<ActionHistoryMethodTemplate> TypeMdlCriteria { get; }
        public BooleanFilterCriteria<ActionHistoryMethodTemplate> TypeImmobilizationCriteria { get; }
        public BooleanFilterCriteria<ActionHistoryMethodTemplate> TypeMethodBuilderCriteria { get; }
        /// <summary>
        /// Compares the row's MethodTemplateId with the supplied Guid, narrowing the history to one
        /// template.
        /// </summary>
        public SingleDataPointFilterCriteria<ActionHistoryMethodTemplate, Guid> ItemIdCriteria { get; }
        public SingleDataPointFilterCriteria<ActionHistoryMethodTemplate, DoubleDate> DateCriteria { get; }
        public SingleDataPointFilterCriteria<ActionHistoryMethodTemplate, List<string>> IdentityNameCriteria { get; }
        public SingleDataPointFilterCriteria<ActionHistoryMethodTemplate, string> NameCriteria { get; }

        /// <summary>
        /// Every criterion property is get-only, so each criterion is created once here and later
        /// changes go through its mutable members, such as Selected. EnabledCriteria is the only
        /// one explicitly started as selected; the others keep whatever Selected default their type
        /// gives them.
        /// </summary>
        public ActionHistoryMethodTemplateSearchCriteria()
        {
            EnabledCriteria = new BooleanFilterCriteria<ActionHistoryMethodTemplate>(r => true) { Selected = true };
            MethodTemplateCriteria = new BooleanFilterCriteria<ActionHistoryMethodTemplate>(r => true);
            ItemIdCriteria = new SingleDataPointFilterCriteria<ActionHistoryMethodTemplate, Guid>((r, id) => r.MethodTemplateId == id, true);
            // The row time and both bounds are cut to midnight before comparing, so the range is
            // inclusive by whole day. A row logged late in the evening on the To day still
            // matches, and From equal to To selects that single day. TruncateTime is an Entity
            // Framework canonical function that is translated to SQL, so this predicate works only
            // inside a LINQ to Entities query.
            DateCriteria = new SingleDataPointFilterCriteria<ActionHistoryMethodTemplate, DoubleDate>((auditLog, doubleDate) => DbFunctions.TruncateTime(auditLog.Time) >= DbFunctions.TruncateTime(doubleDate.From) && DbFunctions.TruncateTime(auditLog.Time) <= DbFunctions.TruncateTime(doubleDate.To), true);
            // Matches when the row's IdentityName is one of the supplied names. Entity Framework
            // turns this into an IN list, so an empty list matches no row.
            IdentityNameCriteria = new SingleDataPointFilterCriteria<ActionHistoryMethodTemplate, List<string>>((auditLog, identityNameList) => identityNameList.Contains(auditLog.IdentityName), true);
            // This is a substring test, not an exact match: the search text "buffer" matches a row
            // named "pH buffer".
            NameCriteria = new SingleDataPointFilterCriteria<ActionHistoryMethodTemplate, string>((auditLog, name) => auditLog.Name.Contains(name), true);
            // Created events are split on IsImported: this criterion takes the non-imported ones
            // and EventCriteriaImported takes the imported ones. A Created row therefore falls
            // into exactly one of the two, and switching off imports does not hide native
            // creations.
            EventCriteriaCreated = new BooleanFilterCriteria<ActionHistoryMethodTemplate>(r => r.EventType == ActionHistoryEventType.Created && !r.IsImported);
            EventCriteriaDeleted = new BooleanFilterCriteria<ActionHistoryMethodTemplate>(r => r.EventType == ActionHistoryEventType.Deleted);
            EventCriteriaUpdateName = new BooleanFilterCriteria<ActionHistoryMethodTemplate>(r => r.EventType == ActionHistoryEventType.UpdateName);
            EventCriteriaUpdateDescription = new BooleanFilterCriteria<ActionHistoryMethodTemplate>(r => r.EventType == ActionHistoryEventType.UpdateDescription);
            EventCriteriaUpdateFolder = new BooleanFilterCriteria<ActionHistoryMethodTemplate>(r => r.EventType == ActionHistoryEventType.UpdateFolder);
            EventCriteriaUpdateDefinition = new BooleanFilterCriteria<ActionHistoryMethodTemplate>(r => r.EventType == ActionHistoryEventType.UpdateDefinition);
            EventCriteriaImported = new BooleanFilterCriteria<ActionHistoryMethodTemplate>(r => r.EventType == ActionHistoryEventType.Created && r.IsImported);
            EventCriteriaExported = new BooleanFilterCriteria<ActionHistoryMethodTemplate>(r => r.EventType == ActionHistoryEventType.Exported);
            // The three type criteria cover Mdl, Immobilization and MethodRun.
            // BuildExpression ORs them, so a row of any other type is matched by none of them.
            TypeMdlCriteria = new BooleanFilterCriteria<ActionHistoryMethodTemplate>(r => r.MethodTemplateType == MethodTemplateType.Mdl);
            TypeImmobilizationCriteria = new BooleanFilterCriteria<ActionHistoryMethodTemplate>(r => r.MethodTemplateType == MethodTemplateType.Immobilization);
            TypeMethodBuilderCriteria = new BooleanFilterCriteria<ActionHistoryMethodTemplate>(r => r.MethodTemplateType == MethodTemplateType.MethodRun);
        }

        #region Custom Getter And Setter

        /// <summary>
        /// Each Is... property in this region passes straight through to one criterion's Selected
        /// flag. It shares that state with the public criterion property, so a change made through
        /// either shows up in the next BuildExpression call.
        /// </summary>
        public bool IsEnabled
        {
            get { return EnabledCriteria.Selected; }
            set { EnabledCriteria.Selected = value; }
        }
        /// <summary>
        /// This property controls the criterion whose predicate tests MethodTemplateType.MethodRun.
        /// </summary>
        public bool IsTypeMethodBuilderCriteriaIncluded
        {
            get { return TypeMethodBuilderCriteria.Selected; }
            set { TypeMethodBuilderCriteria.Selected = value; }
        }
        public bool IsTypeImmobilizationCriteriaIncluded
        {
            get { return TypeImmobilizationCriteria.Selected; }
            set { TypeImmobilizationCriteria.Selected = value; }
        }
        public bool IsTypeMdlCriteriaIncluded
        {
            get { return TypeMdlCriteria.Selected; }
            set { TypeMdlCriteria.Selected = value; }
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

        public bool IsMethodTemplateCriteriaIncluded
        {
            get { return MethodTemplateCriteria.Selected; }
            set { MethodTemplateCriteria.Selected = value; }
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
        /// Composes the predicate from the criteria as they stand when it is called, so set the
        /// toggles before calling it.
        /// </summary>
        public PredicateExpression<ActionHistoryMethodTemplate> BuildExpression()
        {
            // In C#, & binds tighter than |, so without the parentheses A & B | C would group as
            // (A & B) | C. With them, each OR group is evaluated first and then ANDed with the
            // rest. For example, with Deleted and UpdateName chosen and only Mdl in the type
            // group, a row must be Deleted or UpdateName, and also of type Mdl, and also pass the
            // other ANDed criteria as their types apply them.
            return EnabledCriteria
                & MethodTemplateCriteria
                & (EventCriteriaCreated | EventCriteriaDeleted | EventCriteriaUpdateDescription | EventCriteriaUpdateFolder | EventCriteriaUpdateName
                    | EventCriteriaUpdateDefinition | EventCriteriaImported | EventCriteriaExported)
                & ItemIdCriteria
                & DateCriteria
                & IdentityNameCriteria
                & NameCriteria
                & (TypeImmobilizationCriteria | TypeMethodBuilderCriteria | TypeMdlCriteria);
        }
    }
}
