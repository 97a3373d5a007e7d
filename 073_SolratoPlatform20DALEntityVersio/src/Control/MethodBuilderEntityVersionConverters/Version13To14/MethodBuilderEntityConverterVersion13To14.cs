/*
 * Converts a version 13 method builder entity tree into its version 14 form using one static
 * AutoMapper mapper, which is built and validated when the type initializes. Convert hands the
 * root to MapLibraryRootVer13ToVer14. That method picks a concentration unit from the root and
 * passes it into the mapping call under the "ConcUnit" item key, where the PositioningVial map
 * reads it. Most types copy members by name. A few version 14 members are generated instead:
 * per-command concentration unit settings, default flow cell lists, and flow path values derived
 * from the old flow cell selection enum. After a Method or ImmobilizationMethod is mapped, "Set
 * temperatures" steps are inserted into its new step list.
 */
using AutoMapper;
using System;
using System.Collections.Generic;
using System.Linq;
 
using OldV13 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version13;
using OldMethodEntity13 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version13.MethodBuilderEntity;
using OldPositioning13 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version13.PositioningEntity;
using OldCycleRunList13 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version13.MethodBuilderEntity.CycleRunList;
 
using OldV14 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version14;
using OldMethodEntity14 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version14.MethodBuilderEntity;
using OldPositioning14 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version14.PositioningEntity;
using OldCycleRunList14 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version14.MethodBuilderEntity.CycleRunList;
using OldPositions14 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version14.PositioningEntity.Positions;
 
namespace Solrato.Platform20.DAL.Entity.Version.Conversion.Control.MethodBuilderEntityVersionConverters.Version13To14
{
  /// <summary>
  /// Holds no instance state, so every instance converts through the same shared static mapper.
  /// </summary>
  public sealed class MethodBuilderEntityConverterVersion13To14 : IConverter<OldV13.MethodBuilderEntityRoot, OldV14.MethodBuilderEntityRoot>
  {
    /// <summary>
    /// Initialized once per type; because Create validates the configuration, a mapping error shows
    /// up as a type initialization failure on first use of the class.
    /// </summary>
    private static readonly IMapper _mapper = Create();
     
    /// <summary>
    /// Each call builds and validates a fresh configuration and returns a new mapper; the static
    /// field keeps only the one made at type initialization.
    /// </summary>
    public static IMapper Create()
    {
      MapperConfiguration mapperConfiguration = new MapperConfiguration(cfg =>
      {
        // With both settings on, null source collections and null member values stay null in the
        // version 14 objects instead of being replaced by empty instances.
        cfg.AllowNullCollections = true;
        cfg.AllowNullDestinationValues = true;
 
        cfg.CreateMap<OldV13.MethodBuilderEntityRoot, OldV14.MethodBuilderEntityRoot>();
        // The old single ConcentrationUnit is spread into one setting per command type. Reference
        // flow cells default to a list holding 1, and used flow cells default to 1 and 2. The
        // AfterMap runs once the steps are already mapped, because the temperature steps are
        // inserted relative to them.
        cfg.CreateMap<OldMethodEntity13.Method, OldMethodEntity14.Method>()
            .ForMember(target => target.ConcentrationUnitSettings, opt => opt.MapFrom(a => GenerateConcentrationUnitSettings(a.ConcentrationUnit)))
            .ForMember(target => target.ReferenceFlowCells, opt => opt.ResolveUsing(CreateList(1)))
            .ForMember(target => target.UseFlowCells, opt => opt.ResolveUsing(CreateList(1, 2)))
            .AfterMap(GenerateAssayStepTemperatures);
 
        // Immobilization methods get empty concentration unit settings and no reference flow
        // cells, but still use flow cells 1 and 2. Passing an array to the params parameter makes
        // CreateList return an empty list rather than a list holding an array. The AfterMap binds
        // to the ImmobilizationMethod overload, which inserts at most one temperature step.
        cfg.CreateMap<OldMethodEntity13.Immobilization.ImmobilizationMethod, OldMethodEntity14.Immobilization.ImmobilizationMethod>()
            .ForMember(target => target.ConcentrationUnitSettings, opt => opt.ResolveUsing(CreateList(new OldMethodEntity14.ConcentrationUnitSetting[] { })))
            .ForMember(target => target.ReferenceFlowCells, opt => opt.ResolveUsing(CreateList(new int[] { })))
            .ForMember(target => target.UseFlowCells, opt => opt.ResolveUsing(CreateList(1, 2)))
            .AfterMap(GenerateAssayStepTemperatures);
 
        cfg.CreateMap<OldMethodEntity13.ControlTypeSolution, OldMethodEntity14.ControlTypeSolution>();
        cfg.CreateMap<OldCycleRunList13.CycleRunListSettings, OldCycleRunList14.CycleRunListSettings>();
 
        cfg.CreateMap<OldCycleRunList13.ColumnDefinition, OldCycleRunList14.ColumnDefinition>();
 
        // An open generic map, so PositioningValue of any type argument maps to the version 14
        // PositioningValue with the same argument.
        cfg.CreateMap(typeof(OldPositioning13.PositioningValue<>), typeof(OldPositioning14.PositioningValue<>));
        cfg.CreateMap<OldPositioning13.PositioningSettings, OldPositioning14.PositioningSettings>();
        cfg.CreateMap<OldPositioning13.PlateDefinition, OldPositioning14.PlateDefinition>();
        cfg.CreateMap<OldPositioning13.PositioningGroup, OldPositioning14.PositioningGroup>();
        // Every vial takes its ConcentrationUnit from the "ConcUnit" mapping item rather than from
        // the vial itself. Mapping a vial therefore only works through a Map call that sets that
        // item, as MapLibraryRootVer13ToVer14 does. Empty vials get the same rule through the
        // Include.
        cfg.CreateMap<OldPositioning13.PositioningVial, OldPositioning14.PositioningVial>()
            .ForMember(dest => dest.ConcentrationUnit, opts => opts.ResolveUsing(context => (OldPositioning14.ConcentrationUnit)context.Context.Options.Items["ConcUnit"]))
            .Include<OldPositioning13.EmptyPositioningVial, OldPositioning14.EmptyPositioningVial>();
        cfg.CreateMap<OldPositioning13.EmptyPositioningVial, OldPositioning14.EmptyPositioningVial>();
        cfg.CreateMap<OldPositioning13.PositioningVialVariable, OldPositioning14.PositioningVialVariable>();
 
        cfg.CreateMap<OldPositioning13.Positions.HotelPosition, OldPositioning14.Positions.HotelPosition>();
        cfg.CreateMap<OldPositioning13.Positions.InjectPosition, OldPositioning14.Positions.InjectPosition>();
        cfg.CreateMap<OldPositioning13.Positions.VialPosition, OldPositioning14.Positions.VialPosition>();
 
        cfg.CreateMap<OldMethodEntity13.ChannelSelection, OldMethodEntity14.ChannelSelection>();
        // The Include keeps immobilization steps as their derived version 14 type when they sit
        // inside collections typed as AssayStep.
        cfg.CreateMap<OldMethodEntity13.AssayStep, OldMethodEntity14.AssayStep>()
            .Include<OldMethodEntity13.Immobilization.AssayStepImmobilization, OldMethodEntity14.Immobilization.AssayStepImmobilization>();
        // Every converted immobilization step becomes a CaptureStep. It starts with an empty
        // alternatives list, since the old steps have nothing to fill it from.
        cfg.CreateMap<OldMethodEntity13.Immobilization.AssayStepImmobilization, OldMethodEntity14.Immobilization.AssayStepImmobilization>()
            .ForMember(target => target.ImmobilizationStepType, opt => opt.UseValue(OldMethodEntity14.Immobilization.ImmobilizationStepType.CaptureStep))
            .ForMember(target => target.AssayStepImmobilizationAlternatives, opt => opt.ResolveUsing(CreateList<OldMethodEntity14.Immobilization.AssayStepImmobilization>(new OldMethodEntity14.Immobilization.AssayStepImmobilization[] { })));
 
        cfg.CreateMap<OldMethodEntity13.AssayStepCollection, OldMethodEntity14.AssayStepCollection>();
 
        // As with assay steps, the Include keeps immobilization cycle templates as their derived
        // type when they are mapped through the base CycleTemplate.
        cfg.CreateMap<OldMethodEntity13.CycleTemplate, OldMethodEntity14.CycleTemplate>()
            .Include<OldMethodEntity13.Immobilization.ImmobilizationCycleTemplate, OldMethodEntity14.Immobilization.ImmobilizationCycleTemplate>();
        cfg.CreateMap<OldMethodEntity13.Immobilization.ImmobilizationCycleTemplate, OldMethodEntity14.Immobilization.ImmobilizationCycleTemplate>();
 
        // FlowCellSelection is ignored as a source member while FlowPathValue is built from it
        // through GenerateFlowPathStruct. Each included command type inherits that rule and keeps
        // its concrete type when mapped through a BaseCommand reference.
        cfg.CreateMap<OldMethodEntity13.BaseCommand, OldMethodEntity14.BaseCommand>()
            .ForSourceMember(source => source.FlowCellSelection, opt => opt.Ignore())
            .ForMember(target => target.FlowPathValue, opt => opt.MapFrom(a => GenerateFlowPathStruct(a.FlowCellSelection)))
            .Include<OldMethodEntity13.Immobilization.BaseImmobilizationCommand, OldMethodEntity14.Immobilization.BaseImmobilizationCommand>()
            .Include<OldMethodEntity13.Commands.AbaCommand, OldMethodEntity14.Commands.AbaCommand>()
            .Include<OldMethodEntity13.Commands.AnalyteCommand, OldMethodEntity14.Commands.AnalyteCommand>()
            .Include<OldMethodEntity13.Commands.CaptureCommand, OldMethodEntity14.Commands.CaptureCommand>()
            .Include<OldMethodEntity13.Commands.CarryOverCommand, OldMethodEntity14.Commands.CarryOverCommand>()
            .Include<OldMethodEntity13.Commands.EnhancementCommand, OldMethodEntity14.Commands.EnhancementCommand>()
            .Include<OldMethodEntity13.Commands.RegenerationCommand, OldMethodEntity14.Commands.RegenerationCommand>()
            .Include<OldMethodEntity13.Commands.SingleCycleKineticsCommand, OldMethodEntity14.Commands.SingleCycleKineticsCommand>()
            .Include<OldMethodEntity13.Commands.SolventCorrectionClassicCommand, OldMethodEntity14.Commands.SolventCorrectionClassicCommand>()
            .Include<OldMethodEntity13.Commands.WaitCommand, OldMethodEntity14.Commands.WaitCommand>()
            .Include<OldMethodEntity13.Commands.WashCommand, OldMethodEntity14.Commands.WashCommand>()
            .Include<OldMethodEntity13.Commands.DualCommand, OldMethodEntity14.Commands.DualCommand>()
            .Include<OldMethodEntity13.Commands.DualPartACommand, OldMethodEntity14.Commands.DualPartACommand>();
        // The dictionary is built wholesale by GenerateFlowPathFlowCellMapDictionary, because its
        // value type changes from a selection enum to a flow path value.
        cfg.CreateMap<OldMethodEntity13.Immobilization.FlowPathFlowCellMapDictionary, OldMethodEntity14.Immobilization.FlowPathFlowCellMapDictionary>()
            .ConvertUsing(GenerateFlowPathFlowCellMapDictionary);
 
        // Inject and wash immobilization commands are included here so they keep their concrete
        // type inside immobilization command lists.
        cfg.CreateMap<OldMethodEntity13.Immobilization.BaseImmobilizationCommand, OldMethodEntity14.Immobilization.BaseImmobilizationCommand>()
            .Include<OldMethodEntity13.Immobilization.InjectImmobilizationCommand, OldMethodEntity14.Immobilization.InjectImmobilizationCommand>()
            .Include<OldMethodEntity13.Immobilization.WashImmobilizationCommand, OldMethodEntity14.Immobilization.WashImmobilizationCommand>();
        cfg.CreateMap<OldMethodEntity13.Immobilization.InjectImmobilizationCommand, OldMethodEntity14.Immobilization.InjectImmobilizationCommand>();
        cfg.CreateMap<OldMethodEntity13.Immobilization.WashImmobilizationCommand, OldMethodEntity14.Immobilization.WashImmobilizationCommand>();
 
        cfg.CreateMap<OldMethodEntity13.Commands.AbaCommand, OldMethodEntity14.Commands.AbaCommand>();
        // GeneralCommand is mapped as a derived case of AnalyteCommand, so it keeps its concrete
        // type when reached through an AnalyteCommand reference.
        cfg.CreateMap<OldMethodEntity13.Commands.AnalyteCommand, OldMethodEntity14.Commands.AnalyteCommand>()
            .Include<OldMethodEntity13.Commands.GeneralCommand, OldMethodEntity14.Commands.GeneralCommand>();
        cfg.CreateMap<OldMethodEntity13.Commands.CaptureCommand, OldMethodEntity14.Commands.CaptureCommand>();
        cfg.CreateMap<OldMethodEntity13.Commands.CarryOverCommand, OldMethodEntity14.Commands.CarryOverCommand>();
        cfg.CreateMap<OldMethodEntity13.Commands.CustomVariable, OldMethodEntity14.Commands.CustomVariable>();
        cfg.CreateMap<OldMethodEntity13.Commands.EnhancementCommand, OldMethodEntity14.Commands.EnhancementCommand>();
        cfg.CreateMap<OldMethodEntity13.Commands.GeneralCommand, OldMethodEntity14.Commands.GeneralCommand>();
        cfg.CreateMap<OldMethodEntity13.Commands.RegenerationCommand, OldMethodEntity14.Commands.RegenerationCommand>();
        cfg.CreateMap<OldMethodEntity13.Commands.SingleCycleKineticsCommand, OldMethodEntity14.Commands.SingleCycleKineticsCommand>();
        cfg.CreateMap<OldMethodEntity13.Commands.SolventCorrectionClassicCommand, OldMethodEntity14.Commands.SolventCorrectionClassicCommand>();
        cfg.CreateMap<OldMethodEntity13.Commands.WaitCommand, OldMethodEntity14.Commands.WaitCommand>();
        cfg.CreateMap<OldMethodEntity13.Commands.WashCommand, OldMethodEntity14.Commands.WashCommand>();
        cfg.CreateMap<OldMethodEntity13.Commands.DualCommand, OldMethodEntity14.Commands.DualCommand>();
        cfg.CreateMap<OldMethodEntity13.Commands.DualPartACommand, OldMethodEntity14.Commands.DualPartACommand>();
 
        cfg.CreateMap<OldPositioning13.PositioningGroup, OldPositioning14.PositioningGroup>();
 
        cfg.CreateMap<OldMethodEntity13.AssayStepCycleRunCollection, OldMethodEntity14.AssayStepCycleRunCollection>();
        cfg.CreateMap<OldMethodEntity13.CycleInstance, OldMethodEntity14.CycleInstance>();
        cfg.CreateMap<OldMethodEntity13.CycleDataRow, OldMethodEntity14.CycleDataRow>();
        cfg.CreateMap<OldMethodEntity13.CommandCycleData, OldMethodEntity14.CommandCycleData>();
        cfg.CreateMap<OldMethodEntity13.CommandPositionRow, OldMethodEntity14.CommandPositionRow>().IncludeBase<OldMethodEntity13.ICommandPositionRow, OldMethodEntity14.ICommandPositionRow>();
        cfg.CreateMap<OldMethodEntity13.CommandPositionRowMapped, OldMethodEntity14.CommandPositionRowMapped>().IncludeBase<OldMethodEntity13.ICommandPositionRow, OldMethodEntity14.ICommandPositionRow>();
        cfg.CreateMap<OldMethodEntity13.CommandPositionRowMappedSingleCycleKinetics, OldMethodEntity14.CommandPositionRowMappedSingleCycleKinetics>().IncludeBase<OldMethodEntity13.ICommandPositionRow, OldMethodEntity14.ICommandPositionRow>();
        cfg.CreateMap<OldMethodEntity13.CommandChannelCycleData, OldMethodEntity14.CommandChannelCycleData>().IncludeBase<OldMethodEntity13.ICommandChannelCycleData, OldMethodEntity14.ICommandChannelCycleData>();
        cfg.CreateMap<OldMethodEntity13.CommandChannelCycleDataMappedSingleCycleKinetics, OldMethodEntity14.CommandChannelCycleDataMappedSingleCycleKinetics>().IncludeBase<OldMethodEntity13.ICommandChannelCycleData, OldMethodEntity14.ICommandChannelCycleData>();
        cfg.CreateMap<OldMethodEntity13.CommandChannelCycleDataMapped, OldMethodEntity14.CommandChannelCycleDataMapped>().IncludeBase<OldMethodEntity13.ICommandChannelCycleData, OldMethodEntity14.ICommandChannelCycleData>();
      });
 
      // Throws if any version 14 destination member has neither a matching source member nor an
      // explicit rule. A member added to version 14 therefore needs a ForMember entry here.
      mapperConfiguration.AssertConfigurationIsValid();
      return mapperConfiguration.CreateMapper();
    }
 
    /// <summary>
    /// The values array is captured once at configuration time, but each resolution calls ToList.
    /// Every mapped object thus gets its own list, and changing one object's list does not affect
    /// others.
    /// </summary>
    private static Func<ResolutionResult, List<T>> CreateList<T>(params T[] values)
    {
      return _ => values.ToList();
    }
 
    /// <summary>
    /// Inserts at most one temperature step, named "Set temperatures 1", before the first old assay
    /// step. It uses the method's TrayTemperature for the sample compartment and its
    /// AnalysisTemperature for the flow cell. An empty step list inserts nothing. Passing newMethod
    /// to a parameter typed as Method means ImmobilizationMethod derives from Method.
    /// </summary>
    private static void GenerateAssayStepTemperatures(OldMethodEntity13.Immobilization.ImmobilizationMethod oldMethod, OldMethodEntity14.Immobilization.ImmobilizationMethod newMethod)
    {
      int index = 0;
      if (oldMethod.AssaySteps.Count > 0)
      {
        CreateAndInsertAssayStepTemperatures(oldMethod.TrayTemperature, oldMethod.AnalysisTemperature, oldMethod.AssaySteps.First(), newMethod, ++index);
      }
    }
 
 
    /// <summary>
    /// Walks the old steps in order and inserts a setter before the first step and before each
    /// later step whose AnalysisTemperature differs from the last one set. For example,
    /// temperatures 25, 25, 30, 25 give setters before steps one, three and four, numbered 1, 2 and
    /// 3. With TrayTemperatureFixed and a TrayTemperature of 10, all three have sample compartment
    /// 10 and flow cell temperatures 25, 30 and 25.
    /// </summary>
    private static void GenerateAssayStepTemperatures(OldMethodEntity13.Method oldMethod, OldMethodEntity14.Method newMethod)
    {
      bool first = true;
      int index = 0;
      // The first flag, not this starting value, forces the first setter, so a first step whose
      // temperature happens to be -1 still gets one.
      int lastTemperature = -1;
 
      foreach (var step in oldMethod.AssaySteps)
      {
        //If this is the first step we should create a temperature setter no matter what
        if (first)
        {
          // When the tray temperature is not fixed, the sample compartment follows the step's own
          // analysis temperature.
          CreateAndInsertAssayStepTemperatures(oldMethod.TrayTemperatureFixed ? oldMethod.TrayTemperature : step.AnalysisTemperature, step.AnalysisTemperature, step, newMethod, ++index);
          lastTemperature = step.AnalysisTemperature;
          first = false;
        }
        //If there is a change in analysis temperature, we also want to create a temperature setter
        else if (lastTemperature != step.AnalysisTemperature)
        {
          CreateAndInsertAssayStepTemperatures(oldMethod.TrayTemperatureFixed ? oldMethod.TrayTemperature : step.AnalysisTemperature, step.AnalysisTemperature, step, newMethod, ++index);
          lastTemperature = step.AnalysisTemperature;
        }
      }
    }
 
    /// <summary>
    /// The new step is located by requiring both NameIdentifier and Name to match the old step. If
    /// no step matches, nothing is inserted and no error is raised. The lookup runs on every call
    /// because earlier insertions shift positions in StepList.
    /// </summary>
    private static void CreateAndInsertAssayStepTemperatures(int sampleCompartmentTemperature, int flowCellTemperature, OldMethodEntity13.AssayStep oldAssayStep, OldMethodEntity14.Method newMethod, int index)
    {
      //Find the new version of the current step in new method, so we can insert the temperature setter directly before that.
      OldV14.MethodBuilderEntity.AssayStep oldStepInNewMethod = newMethod.AssaySteps.FirstOrDefault(x => x.NameIdentifier == oldAssayStep.NameIdentifier && x.Name == oldAssayStep.Name);
      if (oldStepInNewMethod != null)
      {
        // Inserting at the matched step's index pushes that step down by one, so the setter lands
        // directly before it. The setter gets fresh, empty collections and a single-recurrence
        // default so it maps and runs like a normal step.
        int index2 = newMethod.AssaySteps.StepList.IndexOf(oldStepInNewMethod);
        //Create a set temperatures assay step
        newMethod.AssaySteps.StepList.Insert(index2, new OldV14.MethodBuilderEntity.AssayStepTemperatures()
        {
          AssayStepType = OldV14.MethodBuilderEntity.AssayStepType.SetTemperatures,
          FlowCellTemperature = flowCellTemperature,
          SampleCompartmentTemperature = sampleCompartmentTemperature,
          ChannelSelections = new List<OldV14.MethodBuilderEntity.ChannelSelection>(),
          //Default values below
          NameIdentifier = index,
          Name = $"Set temperatures {index}",
          RecurrenceType = OldV14.MethodBuilderEntity.RecurrenceType.Single,
          CycleRunCollection = new OldV14.MethodBuilderEntity.AssayStepCycleRunCollection(),
          TotalCycleRunCollection = new OldV14.MethodBuilderEntity.AssayStepCycleRunCollection(),
          ChildSteps = new OldV14.MethodBuilderEntity.AssayStepCollection(),
          CycleTemplate = new OldV14.MethodBuilderEntity.CycleTemplate()
          {
            CommandList = new List<OldV14.MethodBuilderEntity.BaseCommand>()
          }
        });
      }
    }
 
    /// <summary>
    /// Produces seven settings, one per listed command type, each carrying the same old unit.
    /// Command types not listed get no setting.
    /// </summary>
    private static List<OldV14.MethodBuilderEntity.ConcentrationUnitSetting> GenerateConcentrationUnitSettings(OldMethodEntity13.ConcentrationUnitType oldConcentrationUnit)
    {
      return new List<OldV14.MethodBuilderEntity.ConcentrationUnitSetting>()
      {
        CreateConcentrationUnitSetting(OldMethodEntity14.CommandType.Analyte, oldConcentrationUnit),
        CreateConcentrationUnitSetting(OldMethodEntity14.CommandType.Capture, oldConcentrationUnit),
        CreateConcentrationUnitSetting(OldMethodEntity14.CommandType.Enhancement, oldConcentrationUnit),
        CreateConcentrationUnitSetting(OldMethodEntity14.CommandType.Regeneration, oldConcentrationUnit),
        CreateConcentrationUnitSetting(OldMethodEntity14.CommandType.CarryOver, oldConcentrationUnit),
        CreateConcentrationUnitSetting(OldMethodEntity14.CommandType.SolventCorrectionClassic, oldConcentrationUnit),
        CreateConcentrationUnitSetting(OldMethodEntity14.CommandType.SolventCorrectionMultiCycle, oldConcentrationUnit)
    };
    }
 
    private static OldMethodEntity14.ConcentrationUnitSetting CreateConcentrationUnitSetting(OldMethodEntity14.CommandType commandType, OldMethodEntity13.ConcentrationUnitType oldConcentrationUnit)
    {
      return new OldMethodEntity14.ConcentrationUnitSetting()
      {
        CommandType = commandType,
        ConcentrationUnitType = oldConcentrationUnit
      };
    }
 
    /// <summary>
    /// Keeps every key and converts each value on its own: First becomes flow cell 1, Second
    /// becomes 2, and Dual becomes 1 and 2. None, or any unlisted enum value, becomes an empty flow
    /// path.
    /// </summary>
    private static OldV14.MethodBuilderEntity.Immobilization.FlowPathFlowCellMapDictionary GenerateFlowPathFlowCellMapDictionary(OldV13.MethodBuilderEntity.Immobilization.FlowPathFlowCellMapDictionary source)
    {
      OldV14.MethodBuilderEntity.Immobilization.FlowPathFlowCellMapDictionary returnValue = new OldV14.MethodBuilderEntity.Immobilization.FlowPathFlowCellMapDictionary();
      foreach (var key in source.Keys)
      {
        OldV14.MethodBuilderEntity.FlowPathValue flowCellValue = new OldV14.MethodBuilderEntity.FlowPathValue(new int[] { });
        switch (source[key])
        {
          case OldV13.MethodBuilderEntity.FlowCellSelectionType.First:
            flowCellValue = new OldV14.MethodBuilderEntity.FlowPathValue(new int[] { 1 });
            break;
          case OldV13.MethodBuilderEntity.FlowCellSelectionType.Second:
            flowCellValue = new OldV14.MethodBuilderEntity.FlowPathValue(new int[] { 2 });
            break;
          case OldV13.MethodBuilderEntity.FlowCellSelectionType.Dual:
            flowCellValue = new OldV14.MethodBuilderEntity.FlowPathValue(new int[] { 1, 2 });
            break;
          case OldV13.MethodBuilderEntity.FlowCellSelectionType.None:  // Fallthrough - None equals empty struct
          default:
            flowCellValue = new OldV14.MethodBuilderEntity.FlowPathValue(new int[] { });
            break;
        }
        returnValue.Add(key, flowCellValue);
      }
      return returnValue;
    }
 
    /// <summary>
    /// Applies the same rules to a single selection. For example, Dual returns a FlowPathValue over
    /// 1 and 2, and None or any other value returns an empty one.
    /// </summary>
    private static OldV14.MethodBuilderEntity.FlowPathValue GenerateFlowPathStruct(OldV13.MethodBuilderEntity.FlowCellSelectionType sourceValue)
    {
      if (sourceValue == OldV13.MethodBuilderEntity.FlowCellSelectionType.First)
      {
        return new OldV14.MethodBuilderEntity.FlowPathValue(new int[] { 1 });
      }
 
      if (sourceValue == OldV13.MethodBuilderEntity.FlowCellSelectionType.Second)
      {
        return new OldV14.MethodBuilderEntity.FlowPathValue(new int[] { 2 });
      }
 
      if (sourceValue == OldV13.MethodBuilderEntity.FlowCellSelectionType.Dual)
      {
        return new OldV14.MethodBuilderEntity.FlowPathValue(new int[] { 1, 2 });
      }
 
      return new OldV14.MethodBuilderEntity.FlowPathValue(new int[] { });
    }
 
    /// <summary>
    /// The only public entry for conversion; it carries no per-instance options and relies entirely
    /// on the shared mapper.
    /// </summary>
    public OldV14.MethodBuilderEntityRoot Convert(OldV13.MethodBuilderEntityRoot source)
    {
      return MapLibraryRootVer13ToVer14(source);
    }
 
    private static OldV14.MethodBuilderEntityRoot MapLibraryRootVer13ToVer14(OldV13.MethodBuilderEntityRoot sourceRoot)
    {
      // Uses the unit from MethodEntity when that entity is present, and otherwise falls back to
      // the unit on ImmobilizationMethodEntity.
      var concentrationUnit = sourceRoot?.MethodEntity?.ConcentrationUnit ?? sourceRoot.ImmobilizationMethodEntity.ConcentrationUnit;
      //Create the vial information object containing the concentration unit, gets passed to PositioningVial class.
      return _mapper.Map<OldV14.MethodBuilderEntityRoot>(sourceRoot, opts => opts.Items["ConcUnit"] = concentrationUnit);
    }
  }
}
