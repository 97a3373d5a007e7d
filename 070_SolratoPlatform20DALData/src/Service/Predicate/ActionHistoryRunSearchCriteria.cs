/*
 * Builds one filter expression over ActionHistoryRun audit records from about forty separately
 * switchable criteria. The constructor fixes each criterion's predicate once, and the
 * Is...Included properties only flip each criterion's Selected flag afterwards. BuildExpression
 * joins the criteria with the & and | operators of BooleanFilterCriteria and
 * SingleDataPointFilterCriteria. Criteria of one kind (event kinds, run types, chip matching) are
 * ORed into a group, and the groups and single-value filters are ANDed. The predicates use
 * DbFunctions and navigation properties, so the result is meant to run inside an Entity Framework
 * query rather than over objects in memory.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Service.Predicate
{
  /// <summary>
  /// Each criterion pairs a fixed predicate with a Selected flag. Criteria that take a value, such
  /// as a date range, list or name, get it through the SingleDataPointFilterCriteria object exposed
  /// by the matching property.
  /// </summary>
  public class ActionHistoryRunSearchCriteria
  {
    /// <summary>
    /// Its predicate is always true, so it matches every record and serves as the first operand of
    /// the AND chain in BuildExpression.
    /// </summary>
    public BooleanFilterCriteria<ActionHistoryRun> RunCriteria { get; }

    /// <summary>
    /// Event-kind criteria; BuildExpression ORs them, so a record passes the event group if it
    /// matches any one of them.
    /// </summary>
    public BooleanFilterCriteria<ActionHistoryRun> EventCriteriaCreated { get; }
    public BooleanFilterCriteria<ActionHistoryRun> EventCriteriaDeleted { get; }
    public BooleanFilterCriteria<ActionHistoryRun> EventCriteriaUpdateName { get; }
    public BooleanFilterCriteria<ActionHistoryRun> EventCriteriaUpdateDescription { get; }
    public BooleanFilterCriteria<ActionHistoryRun> EventCriteriaUpdateFolder { get; }
    public BooleanFilterCriteria<ActionHistoryRun> EventCriteriaImported { get; }
    public BooleanFilterCriteria<ActionHistoryRun> EventCriteriaExported { get; }
    /// <summary>
    /// Run-type criteria, also ORed as one group in BuildExpression. Their predicates can overlap,
    /// so one record may match several of them.
    /// </summary>
    public BooleanFilterCriteria<ActionHistoryRun> TypeAnalysisRunCriteria { get; }
    public BooleanFilterCriteria<ActionHistoryRun> TypeImmobilizationCriteria { get; }
    public BooleanFilterCriteria<ActionHistoryRun> TypeRegulatedCriteria { get; }
    public BooleanFilterCriteria<ActionHistoryRun> TypeMDLCriteria { get; }
    public BooleanFilterCriteria<ActionHistoryRun> TypeInteractiveRunCriteria { get; }
    public BooleanFilterCriteria<ActionHistoryRun> TypeToolDesorbCriteria { get; }
    public BooleanFilterCriteria<ActionHistoryRun> TypeToolSanitizeCriteria { get; }
    public BooleanFilterCriteria<ActionHistoryRun> TypeToolSystemCheckCriteria { get; }
    public BooleanFilterCriteria<ActionHistoryRun> TypeToolNormalizeCriteria { get; }
    public BooleanFilterCriteria<ActionHistoryRun> TypeToolShutdownCriteria { get; }
    public BooleanFilterCriteria<ActionHistoryRun> TypeToolWaitCriteria { get; }
    public BooleanFilterCriteria<ActionHistoryRun> TypeToolBufferSelectorCriteria { get; }
    public BooleanFilterCriteria<ActionHistoryRun> TypeToolImmobilizationCheckPointCriteria { get; }
    public BooleanFilterCriteria<ActionHistoryRun> TypeToolChangeSolutionsCriteria { get; }
    public BooleanFilterCriteria<ActionHistoryRun> TypeToolChangeChipCriteria { get; }
    public BooleanFilterCriteria<ActionHistoryRun> TypeToolSetSampleCompartmentTemperatureCriteria { get; }
    public BooleanFilterCriteria<ActionHistoryRun> TypeToolSetAnalysisTemperatureCriteria { get; }
    public BooleanFilterCriteria<ActionHistoryRun> TypeToolServiceCriteria { get; }
    /// <summary>
    /// Matches the single run whose RunId equals the supplied Guid.
    /// </summary>
    public SingleDataPointFilterCriteria<ActionHistoryRun, Guid> ItemIdCriteria { get; }
    /// <summary>
    /// Compares on calendar days only, so both ends of the DoubleDate range are inclusive for the
    /// whole day.
    /// </summary>
    public SingleDataPointFilterCriteria<ActionHistoryRun, DoubleDate> DateCriteria { get; }
    /// <summary>
    /// List-valued criteria match when the record's value is in the supplied list; an empty list
    /// matches no record.
    /// </summary>
    public SingleDataPointFilterCriteria<ActionHistoryRun, List<string>> IdentityNameCriteria { get; }
    public SingleDataPointFilterCriteria<ActionHistoryRun, List<int>> InstrumentIdCriteria { get; }
    public SingleDataPointFilterCriteria<ActionHistoryRun, List<Guid>> ChipIdCriteria { get; }
    /// <summary>
    /// Substring match on Name with the supplied text.
    /// </summary>
    public SingleDataPointFilterCriteria<ActionHistoryRun, string> NameCriteria { get; }
    public BooleanFilterCriteria<ActionHistoryRun> HasNameCriteria { get; }
    /// <summary>
    /// ORed with ChipIdCriteria in BuildExpression, so records with no chip can be kept alongside
    /// records whose chip is in the list.
    /// </summary>
    public BooleanFilterCriteria<ActionHistoryRun> EmptyChipIdCriteria { get; }

    public ActionHistoryRunSearchCriteria()
    {
      // The predicate ignores its record and returns true, so this criterion never rejects
      // anything.
      RunCriteria = new BooleanFilterCriteria<ActionHistoryRun>(r => true, false);
      ItemIdCriteria = new SingleDataPointFilterCriteria<ActionHistoryRun, Guid>((r, id) => r.RunId == id);
      // TruncateTime drops the time of day on both sides. For example, a record at 23:59 on the To
      // day still passes, because only the dates are compared. DbFunctions calls only translate
      // inside an Entity Framework query.
      DateCriteria = new SingleDataPointFilterCriteria<ActionHistoryRun, DoubleDate>((auditLog, doubleDate) => DbFunctions.TruncateTime(auditLog.Time) >= DbFunctions.TruncateTime(doubleDate.From) && DbFunctions.TruncateTime(auditLog.Time) <= DbFunctions.TruncateTime(doubleDate.To));
      // List Contains over a captured list is the form Entity Framework turns into a SQL IN test.
      IdentityNameCriteria = new SingleDataPointFilterCriteria<ActionHistoryRun, List<string>>((auditLog, identityNameList) => identityNameList.Contains(auditLog.IdentityName));
      // Reaches the instrument through ActivityHistory, so the match depends on those navigation
      // properties being populated in the query.
      InstrumentIdCriteria = new SingleDataPointFilterCriteria<ActionHistoryRun, List<int>>((auditLog, instrumentIdList) => instrumentIdList.Contains(auditLog.ActivityHistory.Instrument.InstrumentId));
      // Dock and undock runs are checked against NewChip, and every other application against
      // Chip. This must stay in step with EmptyChipIdCriteria, which makes the same choice.
      ChipIdCriteria = new SingleDataPointFilterCriteria<ActionHistoryRun, List<Guid>>(
        (auditLog, chipIdList) =>
          auditLog.ActivityHistory.RunType.Application == "UndockChip" || auditLog.ActivityHistory.RunType.Application == "DockChip"
          ? chipIdList.Contains(auditLog.ActivityHistory.NewChip.ChipId)
          : chipIdList.Contains(auditLog.ActivityHistory.Chip.ChipId));
      // The cast to Guid? lets ChipId be compared with null, which happens when the chosen Chip or
      // NewChip relation has no row. This criterion uses the same Application test as
      // ChipIdCriteria to choose between NewChip and Chip.
      EmptyChipIdCriteria = new BooleanFilterCriteria<ActionHistoryRun>(r => r.ActivityHistory.RunType.Application == "UndockChip" || r.ActivityHistory.RunType.Application == "DockChip" ? (Guid?) r.ActivityHistory.NewChip.ChipId == null : (Guid?) r.ActivityHistory.Chip.ChipId == null, false);
      // Contains makes this a partial match: searching for "cal" finds a record named "Calibration
      // run". A null Name does not match.
      NameCriteria = new SingleDataPointFilterCriteria<ActionHistoryRun, string>((auditLog, name) => auditLog.Name.Contains(name));
      // Only this criterion passes true as the second constructor argument; all the others here
      // pass false.
      HasNameCriteria = new BooleanFilterCriteria<ActionHistoryRun>(r => r.Name != null, true);

      // Both enum sides are cast to int before comparing. A Created event splits on IsImported: a
      // non-imported one matches only this criterion, and an imported one matches only
      // EventCriteriaImported.
      EventCriteriaCreated = new BooleanFilterCriteria<ActionHistoryRun>(r => (int) r.EventType == (int) ActionHistoryEventType.Created && !r.IsImported, false);
      EventCriteriaDeleted = new BooleanFilterCriteria<ActionHistoryRun>(r => (int) r.EventType == (int) ActionHistoryEventType.Deleted, false);
      EventCriteriaUpdateName = new BooleanFilterCriteria<ActionHistoryRun>(r => (int) r.EventType == (int) ActionHistoryEventType.UpdateName, false);
      EventCriteriaUpdateDescription = new BooleanFilterCriteria<ActionHistoryRun>(r => (int) r.EventType == (int) ActionHistoryEventType.UpdateDescription, false);
      EventCriteriaUpdateFolder = new BooleanFilterCriteria<ActionHistoryRun>(r => (int) r.EventType == (int) ActionHistoryEventType.UpdateFolder, false);
      // Same EventType as EventCriteriaCreated, told apart only by IsImported being true.
      EventCriteriaImported = new BooleanFilterCriteria<ActionHistoryRun>(r => (int) r.EventType == (int) ActionHistoryEventType.Created && r.IsImported, false);
      EventCriteriaExported = new BooleanFilterCriteria<ActionHistoryRun>(r => (int) r.EventType == (int) ActionHistoryEventType.Exported, false);

      // The first four application criteria require IsGxpMode to be false. A GxP MethodBuilder run
      // therefore matches TypeRegulatedCriteria instead of this one.
      TypeAnalysisRunCriteria = new BooleanFilterCriteria<ActionHistoryRun>(r => r.IsGxpMode == false && r.ActivityHistory.RunType.Application == "MethodBuilder", false);
      TypeImmobilizationCriteria = new BooleanFilterCriteria<ActionHistoryRun>(r => r.IsGxpMode == false && r.ActivityHistory.RunType.Application == "Immobilization", false);
      TypeMDLCriteria = new BooleanFilterCriteria<ActionHistoryRun>(r => r.IsGxpMode == false && r.ActivityHistory.RunType.Application == "Mdl", false);
      TypeInteractiveRunCriteria =
        new BooleanFilterCriteria<ActionHistoryRun>(r => r.IsGxpMode == false && r.ActivityHistory.RunType.Application == "InteractiveRun", false);
      // Matches on IsGxpMode alone, whatever the application. The tool criteria below do not test
      // IsGxpMode, so a GxP tool run can match both this criterion and a tool criterion.
      TypeRegulatedCriteria = new BooleanFilterCriteria<ActionHistoryRun>(r => r.IsGxpMode, false);
      // Desorb, Sanitize and SystemCheck accept either of two TypeOfRun codes and need
      // ServiceModeRequired to be false. With it true, the run falls to TypeToolServiceCriteria.
      TypeToolDesorbCriteria = new BooleanFilterCriteria<ActionHistoryRun>(s => (s.ActivityHistory.RunType.Application == "ToolDriver" && (s.ActivityHistory.RunType.TypeOfRun == "Desorb112" || s.ActivityHistory.RunType.TypeOfRun == "Desorb114") && s.ActivityHistory.RunType.ServiceModeRequired == false), false);
      TypeToolSanitizeCriteria = new BooleanFilterCriteria<ActionHistoryRun>(s => (s.ActivityHistory.RunType.Application == "ToolDriver" && (s.ActivityHistory.RunType.TypeOfRun == "Sanitize112" || s.ActivityHistory.RunType.TypeOfRun == "Sanitize114") && s.ActivityHistory.RunType.ServiceModeRequired == false), false);
      TypeToolSystemCheckCriteria = new BooleanFilterCriteria<ActionHistoryRun>(s => (s.ActivityHistory.RunType.Application == "ToolDriver" && (s.ActivityHistory.RunType.TypeOfRun == "SystemCheck112" || s.ActivityHistory.RunType.TypeOfRun == "SystemCheck114") && s.ActivityHistory.RunType.ServiceModeRequired == false), false);
      // Normalize, Shutdown, Wait, BufferConfig and ChangeAll do not test ServiceModeRequired. A
      // service-mode run of one of these also matches TypeToolServiceCriteria, which does no harm
      // inside the OR group.
      TypeToolNormalizeCriteria = new BooleanFilterCriteria<ActionHistoryRun>(s => (s.ActivityHistory.RunType.Application == "ToolDriver" && s.ActivityHistory.RunType.TypeOfRun == "Normalize"), false);
      TypeToolShutdownCriteria = new BooleanFilterCriteria<ActionHistoryRun>(s => (s.ActivityHistory.RunType.Application == "ToolDriver" && (s.ActivityHistory.RunType.TypeOfRun == "Shutdown112" || s.ActivityHistory.RunType.TypeOfRun == "Shutdown114")), false);
      // The only criterion that accepts the Griffin application. It takes any TypeOfRun as long as
      // ServiceModeRequired is true.
      TypeToolServiceCriteria = new BooleanFilterCriteria<ActionHistoryRun>(s => ((s.ActivityHistory.RunType.Application == "ToolDriver" || s.ActivityHistory.RunType.Application == "Griffin") && s.ActivityHistory.RunType.ServiceModeRequired), false);
      TypeToolWaitCriteria = new BooleanFilterCriteria<ActionHistoryRun>(s => (s.ActivityHistory.RunType.Application == "ToolDriver" && s.ActivityHistory.RunType.TypeOfRun == "Wait"), false);
      TypeToolBufferSelectorCriteria = new BooleanFilterCriteria<ActionHistoryRun>(s => (s.ActivityHistory.RunType.Application == "ToolDriver" && s.ActivityHistory.RunType.TypeOfRun == "BufferConfig"), false);
      // These criteria test only Application, unlike the ToolDriver criteria, which also test
      // TypeOfRun.
      TypeToolImmobilizationCheckPointCriteria = new BooleanFilterCriteria<ActionHistoryRun>(s => (s.ActivityHistory.RunType.Application == "ImmobilizationCheckpoint"), false);
      TypeToolChangeSolutionsCriteria = new BooleanFilterCriteria<ActionHistoryRun>(s => (s.ActivityHistory.RunType.Application == "ToolDriver" && (s.ActivityHistory.RunType.TypeOfRun == "ChangeAll112" || s.ActivityHistory.RunType.TypeOfRun == "ChangeAll114")), false);
      // Uses the same dock and undock test that decides between NewChip and Chip in the chip
      // criteria.
      TypeToolChangeChipCriteria = new BooleanFilterCriteria<ActionHistoryRun>(s => (s.ActivityHistory.RunType.Application == "UndockChip" || s.ActivityHistory.RunType.Application == "DockChip"), false);
      TypeToolSetSampleCompartmentTemperatureCriteria = new BooleanFilterCriteria<ActionHistoryRun>(s => (s.ActivityHistory.RunType.Application == "SetTrayTemperature"), false);
      TypeToolSetAnalysisTemperatureCriteria = new BooleanFilterCriteria<ActionHistoryRun>(s => (s.ActivityHistory.RunType.Application == "SetAnalysisTemperature"), false);
    }

    /// <summary>
    /// Each Is...Included property reads and writes the Selected flag of its criterion object
    /// directly and keeps no state of its own. Toggling one before BuildExpression changes how that
    /// criterion takes part in the result.
    /// </summary>
    public bool IsTypeToolSetAnalysisTemperatureCriteriaIncluded
    {
      get => TypeToolSetAnalysisTemperatureCriteria.Selected;
      set => TypeToolSetAnalysisTemperatureCriteria.Selected = value;
    }

    public bool IsTypeToolSetSampleCompartmentTemperatureCriteriaIncluded
    {
      get => TypeToolSetSampleCompartmentTemperatureCriteria.Selected;
      set => TypeToolSetSampleCompartmentTemperatureCriteria.Selected = value;
    }

    public bool IsTypeToolChangeChipCriteriaIncluded
    {
      get => TypeToolChangeChipCriteria.Selected;
      set => TypeToolChangeChipCriteria.Selected = value;
    }

    public bool IsTypeToolChangeSolutionsCriteriaIncluded
    {
      get => TypeToolChangeSolutionsCriteria.Selected;
      set => TypeToolChangeSolutionsCriteria.Selected = value;
    }

    public bool IsTypeToolImmobilizationCheckPointCriteriaIncluded
    {
      get => TypeToolImmobilizationCheckPointCriteria.Selected;
      set => TypeToolImmobilizationCheckPointCriteria.Selected = value;
    }

    public bool IsTypeToolBufferSelectorCriteriaIncluded
    {
      get => TypeToolBufferSelectorCriteria.Selected;
      set => TypeToolBufferSelectorCriteria.Selected = value;
    }

    public bool IsTypeToolWaitCriteriaIncluded
    {
      get => TypeToolWaitCriteria.Selected;
      set => TypeToolWaitCriteria.Selected = value;
    }

    public bool IsTypeToolServiceCriteriaIncluded
    {
      get => TypeToolServiceCriteria.Selected;
      set => TypeToolServiceCriteria.Selected = value;
    }

    public bool IsTypeToolShutdownCriteriaIncluded
    {
      get => TypeToolShutdownCriteria.Selected;
      set => TypeToolShutdownCriteria.Selected = value;
    }

    public bool IsTypeToolNormalizeCriteriaIncluded
    {
      get => TypeToolNormalizeCriteria.Selected;
      set => TypeToolNormalizeCriteria.Selected = value;
    }

    public bool IsTypeToolSystemCheckCriteriaIncluded
    {
      get => TypeToolSystemCheckCriteria.Selected;
      set => TypeToolSystemCheckCriteria.Selected = value;
    }

    public bool IsTypeToolSanitizeCriteriaIncluded
    {
      get => TypeToolSanitizeCriteria.Selected;
      set => TypeToolSanitizeCriteria.Selected = value;
    }

    public bool IsTypeToolDesorbCriteriaIncluded
    {
      get => TypeToolDesorbCriteria.Selected;
      set => TypeToolDesorbCriteria.Selected = value;
    }

    public bool IsTypeRegulatedCriteriaIncluded
    {
      get => TypeRegulatedCriteria.Selected;
      set => TypeRegulatedCriteria.Selected = value;
    }

    public bool IsTypeMDLCriteriaIncluded
    {
      get => TypeMDLCriteria.Selected;
      set => TypeMDLCriteria.Selected = value;
    }

    public bool IsTypeInteractiveRunCriteriaIncluded
    {
      get => TypeInteractiveRunCriteria.Selected;
      set => TypeInteractiveRunCriteria.Selected = value;
    }

    public bool IsTypeImmobilizationCriteriaIncluded
    {
      get => TypeImmobilizationCriteria.Selected;
      set => TypeImmobilizationCriteria.Selected = value;
    }

    public bool IsTypeAnalysisRunCriteriaIncluded
    {
      get => TypeAnalysisRunCriteria.Selected;
      set => TypeAnalysisRunCriteria.Selected = value;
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

    /// <summary>
    /// RunCriteria's predicate is always true, so its Selected flag changes the result only through
    /// what the combining operators do with unselected criteria.
    /// </summary>
    public bool IsRunCriteriaIncluded
    {
      get => RunCriteria.Selected;
      set => RunCriteria.Selected = value;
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

    public bool IsInstrumentIdCriteriaIncluded
    {
      get => InstrumentIdCriteria.Selected;
      set => InstrumentIdCriteria.Selected = value;
    }

    public bool IsChipIdCriteriaIncluded
    {
      get => ChipIdCriteria.Selected;
      set => ChipIdCriteria.Selected = value;
    }

    public bool IsNameCriteriaIncluded
    {
      get => NameCriteria.Selected;
      set => NameCriteria.Selected = value;
    }

    public bool IsHasNameCriteriaIncluded
    {
      get => HasNameCriteria.Selected;
      set => HasNameCriteria.Selected = value;
    }

    public bool IsEmptyChipIdCriteriaIncluded
    {
      get => EmptyChipIdCriteria.Selected;
      set => EmptyChipIdCriteria.Selected = value;
    }

    /// <summary>
    /// Builds a new expression from the current flags and values on each call, so set the
    /// Is...Included properties and the criterion values before calling it.
    /// </summary>
    public PredicateExpression<ActionHistoryRun> BuildExpression()
    {
      // C# gives & higher precedence than |, so the parentheses are required. Without them, a
      // chain such as A & B | C would group as (A & B) | C, and one event or type criterion could
      // bypass every other filter. Structure: RunCriteria AND any event kind AND ItemId AND Date
      // AND IdentityName AND InstrumentId AND (chip in list OR no chip) AND Name AND HasName AND
      // any run type.
      return RunCriteria & (EventCriteriaCreated | EventCriteriaDeleted | EventCriteriaUpdateDescription | EventCriteriaUpdateFolder | EventCriteriaUpdateName | EventCriteriaImported | EventCriteriaExported) &
             ItemIdCriteria & DateCriteria & IdentityNameCriteria & InstrumentIdCriteria & (ChipIdCriteria | EmptyChipIdCriteria) & NameCriteria & HasNameCriteria &
             (TypeImmobilizationCriteria | TypeAnalysisRunCriteria | TypeRegulatedCriteria | TypeMDLCriteria | TypeInteractiveRunCriteria |
              TypeToolSanitizeCriteria | TypeToolDesorbCriteria | TypeToolNormalizeCriteria | TypeToolShutdownCriteria | TypeToolSystemCheckCriteria | TypeToolWaitCriteria | TypeToolBufferSelectorCriteria | TypeToolImmobilizationCheckPointCriteria | TypeToolChangeSolutionsCriteria | TypeToolChangeChipCriteria | TypeToolSetSampleCompartmentTemperatureCriteria  | TypeToolSetAnalysisTemperatureCriteria | TypeToolServiceCriteria);
        }
  }
}
