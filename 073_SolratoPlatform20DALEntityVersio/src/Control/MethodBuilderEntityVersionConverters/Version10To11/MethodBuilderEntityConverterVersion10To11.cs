/*
 * Converts a version 10 method-builder entity graph into its version 11 counterpart using
 * AutoMapper. The constructor declares one type map per Ver10/Ver11 class pair, checks that the
 * configuration is complete, and keeps the resulting mapper in _mapper. Convert passes the root to
 * a private helper, and AutoMapper walks the whole object graph from that root. Most types copy
 * over by matching member names. Selected string members are trimmed along the way, the command
 * Comment is reset to an empty string, and Include/IncludeBase links let members typed as a base
 * class map to the matching Ver11 derived class.
 */
using System;
using AutoMapper;
using Ver10 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version10;
using Ver11 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version11;

namespace Solrato.Platform20.DAL.Entity.Version.Conversion.Control.MethodBuilderEntityVersionConverters.Version10To11
{
  /// <summary>
  /// Each instance builds and validates its own configuration in the constructor, so creating one
  /// instance and reusing it for many Convert calls avoids repeating that work.
  /// </summary>
  public class MethodBuilderEntityConverterVersion10To11
  {
    #region Constructors

    /// <summary>
    /// Construction throws if validation at the end fails, so a new Ver11 member with no matching
    /// Ver10 member makes this constructor fail before any Convert call.
    /// </summary>
    public MethodBuilderEntityConverterVersion10To11()
    {
      MapperConfiguration configuration =
        new MapperConfiguration(
          c =>
          {
            // Null source collections stay null in the target instead of being replaced by empty
            // collections, so callers must still expect null lists after conversion.
            c.AllowNullCollections = true;
            // Null source member values are written as null into the target rather than being
            // substituted with a default destination object.
            c.AllowNullDestinationValues = true;
            // Allows the same type pair to be declared more than once; PositioningGroup is mapped
            // here and again further down under the Position Entity section, and the second
            // declaration adds to the first instead of failing.
            c.Advanced.AllowAdditiveTypeMapCreation = true;

            // The root map has no member rules of its own; each nested member is converted through
            // the maps declared below, chosen by the member's runtime type.
            c.CreateMap<Ver10.MethodBuilderEntityRoot, Ver11.MethodBuilderEntityRoot>();

            // RunningBuffer is trimmed, for example "  abc  " becomes "abc". Null or empty values
            // are passed through unchanged, because calling Trim on null would throw. The Include
            // makes a Method-typed member that holds an ImmobilizationMethod produce the Ver11
            // ImmobilizationMethod and apply this rule to it too.
            c.CreateMap<Ver10.MethodBuilderEntity.Method, Ver11.MethodBuilderEntity.Method>()
              .ForMember(
                target => target.RunningBuffer,
                opt =>
                  opt.MapFrom(
                    source =>
                      String.IsNullOrEmpty(source.RunningBuffer) ? source.RunningBuffer : source.RunningBuffer.Trim()))
              .Include<Ver10.MethodBuilderEntity.Immobilization.ImmobilizationMethod, Ver11.MethodBuilderEntity.Immobilization.ImmobilizationMethod>();

            // This map must exist for the Include above to resolve; it adds no rules and receives
            // the RunningBuffer trimming from the Method map.
            c.CreateMap<Ver10.MethodBuilderEntity.Immobilization.ImmobilizationMethod, Ver11.MethodBuilderEntity.Immobilization.ImmobilizationMethod>();

            c.CreateMap<Ver10.MethodBuilderEntity.ControlTypeSolution, Ver11.MethodBuilderEntity.ControlTypeSolution>();

            c.CreateMap<Ver10.MethodBuilderEntity.CycleRunList.CycleRunListSettings, Ver11.MethodBuilderEntity.CycleRunList.CycleRunListSettings>();

            c.CreateMap<Ver10.MethodBuilderEntity.CycleRunList.ColumnDefinition, Ver11.MethodBuilderEntity.CycleRunList.ColumnDefinition>();

            // An open generic map: this single declaration covers every closed
            // PositioningValue<T>, and AutoMapper closes it for each T it meets while mapping.
            c.CreateMap(typeof (Ver10.PositioningEntity.PositioningValue<>), typeof (Ver11.PositioningEntity.PositioningValue<>));

            c.CreateMap<Ver10.PositioningEntity.PositioningSettings, Ver11.PositioningEntity.PositioningSettings>();

            c.CreateMap<Ver10.PositioningEntity.PlateDefinition, Ver11.PositioningEntity.PlateDefinition>();

            c.CreateMap<Ver10.PositioningEntity.PositioningGroup, Ver11.PositioningEntity.PositioningGroup>();

            // With the Include, a PositioningVial-typed member that holds an EmptyPositioningVial
            // becomes a Ver11 EmptyPositioningVial instead of being reduced to the base type.
            c.CreateMap<Ver10.PositioningEntity.PositioningVial, Ver11.PositioningEntity.PositioningVial>()
              .Include<Ver10.PositioningEntity.EmptyPositioningVial, Ver11.PositioningEntity.EmptyPositioningVial>();

            c.CreateMap<Ver10.PositioningEntity.EmptyPositioningVial, Ver11.PositioningEntity.EmptyPositioningVial>();

            c.CreateMap<Ver10.PositioningEntity.PositioningVialVariable, Ver11.PositioningEntity.PositioningVialVariable>();

            c.CreateMap<Ver10.PositioningEntity.Positions.HotelPosition, Ver11.PositioningEntity.Positions.HotelPosition>();

            c.CreateMap<Ver10.PositioningEntity.Positions.InjectPosition, Ver11.PositioningEntity.Positions.InjectPosition>();

            c.CreateMap<Ver10.PositioningEntity.Positions.VialPosition, Ver11.PositioningEntity.Positions.VialPosition>();

            c.CreateMap<Ver10.MethodBuilderEntity.ChannelSelection, Ver11.MethodBuilderEntity.ChannelSelection>();

            // Name is trimmed with the same null/empty guard; a whitespace-only name such as "   "
            // becomes "" after Trim. Through the Include, AssayStepImmobilization steps receive
            // this rule as well.
            c.CreateMap<Ver10.MethodBuilderEntity.AssayStep, Ver11.MethodBuilderEntity.AssayStep>()
              .ForMember(
                target => target.Name,
                opt =>
                  opt.MapFrom(
                    source => String.IsNullOrEmpty(source.Name) ? source.Name : source.Name.Trim()))
              .Include<Ver10.MethodBuilderEntity.Immobilization.AssayStepImmobilization, Ver11.MethodBuilderEntity.Immobilization.AssayStepImmobilization>();

            c.CreateMap<Ver10.MethodBuilderEntity.Immobilization.AssayStepImmobilization, Ver11.MethodBuilderEntity.Immobilization.AssayStepImmobilization>();

            c.CreateMap<Ver10.MethodBuilderEntity.AssayStepCollection, Ver11.MethodBuilderEntity.AssayStepCollection>();

            c.CreateMap<Ver10.MethodBuilderEntity.CycleTemplate, Ver11.MethodBuilderEntity.CycleTemplate>()
              .Include<Ver10.MethodBuilderEntity.Immobilization.ImmobilizationCycleTemplate, Ver11.MethodBuilderEntity.Immobilization.ImmobilizationCycleTemplate>();

            c.CreateMap<Ver10.MethodBuilderEntity.Immobilization.ImmobilizationCycleTemplate, Ver11.MethodBuilderEntity.Immobilization.ImmobilizationCycleTemplate>();

            //-----
            //Command
            //-----
            c.CreateMap<Ver10.MethodBuilderEntity.BaseCommand, Ver11.MethodBuilderEntity.BaseCommand>()
              .ForMember(
                target => target.SolutionName,
                opt =>
                  opt.MapFrom(
                    source => String.IsNullOrEmpty(source.SolutionName)
                      ? source.SolutionName
                      : source.SolutionName.Trim()))
              .ForMember(target => target.Comment, opt => opt.MapFrom(src => String.Empty))
              .Include<Ver10.MethodBuilderEntity.Immobilization.BaseImmobilizationCommand, Ver11.MethodBuilderEntity.Immobilization.BaseImmobilizationCommand>()
              .Include<Ver10.MethodBuilderEntity.Commands.AbaCommand, Ver11.MethodBuilderEntity.Commands.AbaCommand>()
              .Include<Ver10.MethodBuilderEntity.Commands.AnalyteCommand, Ver11.MethodBuilderEntity.Commands.AnalyteCommand>()
              .Include<Ver10.MethodBuilderEntity.Commands.CaptureCommand, Ver11.MethodBuilderEntity.Commands.CaptureCommand>()
              .Include<Ver10.MethodBuilderEntity.Commands.CarryOverCommand, Ver11.MethodBuilderEntity.Commands.CarryOverCommand>()
              .Include<Ver10.MethodBuilderEntity.Commands.EnhancementCommand, Ver11.MethodBuilderEntity.Commands.EnhancementCommand>()
              .Include<Ver10.MethodBuilderEntity.Commands.RegenerationCommand, Ver11.MethodBuilderEntity.Commands.RegenerationCommand>()
              .Include<Ver10.MethodBuilderEntity.Commands.SingleCycleKineticsCommand, Ver11.MethodBuilderEntity.Commands.SingleCycleKineticsCommand>()
              .Include<Ver10.MethodBuilderEntity.Commands.SolventCorrectionClassicCommand, Ver11.MethodBuilderEntity.Commands.SolventCorrectionClassicCommand>()
              .Include<Ver10.MethodBuilderEntity.Commands.WaitCommand, Ver11.MethodBuilderEntity.Commands.WaitCommand>()
              .Include<Ver10.MethodBuilderEntity.Commands.WashCommand, Ver11.MethodBuilderEntity.Commands.WashCommand>()
              .Include<Ver10.MethodBuilderEntity.Commands.DualCommand, Ver11.MethodBuilderEntity.Commands.DualCommand>()
              .Include<Ver10.MethodBuilderEntity.Commands.DualPartACommand, Ver11.MethodBuilderEntity.Commands.DualPartACommand>();

            //-----
            //Immobilization Command
            //-----
            c.CreateMap<Ver10.MethodBuilderEntity.Immobilization.BaseImmobilizationCommand, Ver11.MethodBuilderEntity.Immobilization.BaseImmobilizationCommand>()
              .Include<Ver10.MethodBuilderEntity.Immobilization.InjectImmobilizationCommand, Ver11.MethodBuilderEntity.Immobilization.InjectImmobilizationCommand>()
              .Include<Ver10.MethodBuilderEntity.Immobilization.WashImmobilizationCommand, Ver11.MethodBuilderEntity.Immobilization.WashImmobilizationCommand>();

            // Reached through the BaseImmobilizationCommand Include, which is itself included by
            // BaseCommand. Inject immobilization commands therefore get the SolutionName trimming
            // and the empty Comment from the base command map.
            c.CreateMap<Ver10.MethodBuilderEntity.Immobilization.InjectImmobilizationCommand, Ver11.MethodBuilderEntity.Immobilization.InjectImmobilizationCommand>();

            c.CreateMap<Ver10.MethodBuilderEntity.Immobilization.WashImmobilizationCommand, Ver11.MethodBuilderEntity.Immobilization.WashImmobilizationCommand>();

            //-----
            //Injection Command
            //-----
            c.CreateMap<Ver10.MethodBuilderEntity.Commands.AbaCommand, Ver11.MethodBuilderEntity.Commands.AbaCommand>()
              .ForMember(
                target => target.SolutionName,
                opt =>
                  opt.MapFrom(
                    source => String.IsNullOrEmpty(source.SolutionName)
                      ? source.SolutionName
                      : source.SolutionName.Trim()))
              .ForMember(
                target => target.SolutionNameFlanking,
                opt =>
                  opt.MapFrom(
                    source => String.IsNullOrEmpty(source.SolutionNameFlanking)
                      ? source.SolutionNameFlanking
                      : source.SolutionNameFlanking.Trim()));

            // Repeats the base SolutionName trim and also trims MixSolution. For example, a
            // MixSolution of " Buffer A " becomes "Buffer A". The Include passes both rules to
            // GeneralCommand, and the Comment reset is inherited from the BaseCommand map.
            c.CreateMap<Ver10.MethodBuilderEntity.Commands.AnalyteCommand, Ver11.MethodBuilderEntity.Commands.AnalyteCommand>()
              .ForMember(
                target => target.SolutionName,
                opt =>
                  opt.MapFrom(
                    source => String.IsNullOrEmpty(source.SolutionName)
                      ? source.SolutionName
                      : source.SolutionName.Trim()))
              .ForMember(target => target.MixSolution,
                opt =>
                  opt.MapFrom(
                    source => String.IsNullOrEmpty(source.MixSolution)
                      ? source.MixSolution
                      : source.MixSolution.Trim()))
              .Include<Ver10.MethodBuilderEntity.Commands.GeneralCommand, Ver11.MethodBuilderEntity.Commands.GeneralCommand>();

            // Declares the same SolutionName trim as the base command map. The Comment reset still
            // comes from the BaseCommand Include.
            c.CreateMap<Ver10.MethodBuilderEntity.Commands.CaptureCommand, Ver11.MethodBuilderEntity.Commands.CaptureCommand>()
              .ForMember(
                target => target.SolutionName,
                opt =>
                  opt.MapFrom(
                    source => String.IsNullOrEmpty(source.SolutionName)
                      ? source.SolutionName
                      : source.SolutionName.Trim()));

            // No member rules of its own. Trimming of SolutionName and the empty Comment come from
            // the BaseCommand Include, and all other members copy by name.
            c.CreateMap<Ver10.MethodBuilderEntity.Commands.CarryOverCommand, Ver11.MethodBuilderEntity.Commands.CarryOverCommand>();

            // CustomVariable is outside the command Include hierarchy, so it is copied purely by
            // matching member names.
            c.CreateMap<Ver10.MethodBuilderEntity.Commands.CustomVariable, Ver11.MethodBuilderEntity.Commands.CustomVariable>();

            // Trims SolutionName and leaves null or empty values as they are.
            c.CreateMap<Ver10.MethodBuilderEntity.Commands.EnhancementCommand, Ver11.MethodBuilderEntity.Commands.EnhancementCommand>()
              .ForMember(
                target => target.SolutionName,
                opt =>
                  opt.MapFrom(
                    source => String.IsNullOrEmpty(source.SolutionName) ? source.SolutionName : source.SolutionName.Trim()));

            // GeneralCommand is included from the AnalyteCommand map, so it is converted with that
            // map's SolutionName and MixSolution trimming.
            c.CreateMap<Ver10.MethodBuilderEntity.Commands.GeneralCommand, Ver11.MethodBuilderEntity.Commands.GeneralCommand>();

            // Same SolutionName trim as the other injection commands; for example "Regen " becomes
            // "Regen".
            c.CreateMap<Ver10.MethodBuilderEntity.Commands.RegenerationCommand, Ver11.MethodBuilderEntity.Commands.RegenerationCommand>()
              .ForMember(
                target => target.SolutionName,
                opt =>
                  opt.MapFrom(
                    source => String.IsNullOrEmpty(source.SolutionName)? source.SolutionName: source.SolutionName.Trim()));

            // Single cycle kinetics commands get the same SolutionName trimming with the
            // null/empty guard.
            c.CreateMap<Ver10.MethodBuilderEntity.Commands.SingleCycleKineticsCommand, Ver11.MethodBuilderEntity.Commands.SingleCycleKineticsCommand>()
              .ForMember(
                target => target.SolutionName,
                opt =>
                  opt.MapFrom(
                    source => String.IsNullOrEmpty(source.SolutionName)? source.SolutionName: source.SolutionName.Trim()));

            // No rules of its own; it depends on the BaseCommand Include for SolutionName trimming
            // and the empty Comment.
            c.CreateMap<Ver10.MethodBuilderEntity.Commands.SolventCorrectionClassicCommand, Ver11.MethodBuilderEntity.Commands.SolventCorrectionClassicCommand>();

            // Trims SolutionName; the guard keeps null and empty values unchanged.
            c.CreateMap<Ver10.MethodBuilderEntity.Commands.WaitCommand, Ver11.MethodBuilderEntity.Commands.WaitCommand>()
              .ForMember(
                target => target.SolutionName,
                opt =>
                  opt.MapFrom(
                    source => String.IsNullOrEmpty(source.SolutionName)? source.SolutionName: source.SolutionName.Trim()));

            // Like CarryOverCommand, wash commands pick up their only special handling from the
            // BaseCommand Include.
            c.CreateMap<Ver10.MethodBuilderEntity.Commands.WashCommand, Ver11.MethodBuilderEntity.Commands.WashCommand>();

            // DualCommand and DualPartACommand below each declare the SolutionName trim, and both
            // are listed in the BaseCommand Include.
            c.CreateMap<Ver10.MethodBuilderEntity.Commands.DualCommand, Ver11.MethodBuilderEntity.Commands.DualCommand>()
              .ForMember(
                target => target.SolutionName,
                opt =>
                  opt.MapFrom(
                    source => String.IsNullOrEmpty(source.SolutionName)? source.SolutionName: source.SolutionName.Trim()));

            c.CreateMap<Ver10.MethodBuilderEntity.Commands.DualPartACommand, Ver11.MethodBuilderEntity.Commands.DualPartACommand>()
              .ForMember(
                target => target.SolutionName,
                opt =>
                  opt.MapFrom(
                    source => String.IsNullOrEmpty(source.SolutionName)? source.SolutionName: source.SolutionName.Trim()));

            //-----
            //END Command
            //-----

            //-----
            //Plate Section
            //-----
            //-----
            //START Position Entity
            //-----
            c.CreateMap<Ver10.PositioningEntity.PositioningGroup, Ver11.PositioningEntity.PositioningGroup>();

            //-----
            //END Position Entity
            //-----

            c.CreateMap<Ver10.MethodBuilderEntity.AssayStepCycleRunCollection, Ver11.MethodBuilderEntity.AssayStepCycleRunCollection>();

            // Cycle instances are copied by member name and reuse the command and positioning maps
            // for their nested objects.
            c.CreateMap<Ver10.MethodBuilderEntity.CycleInstance, Ver11.MethodBuilderEntity.CycleInstance>();

            c.CreateMap<Ver10.MethodBuilderEntity.CycleDataRow, Ver11.MethodBuilderEntity.CycleDataRow>();

            //-----
            //START Cycle Data Classes
            //-----
            c.CreateMap<Ver10.MethodBuilderEntity.CommandCycleData, Ver11.MethodBuilderEntity.CommandCycleData>();

            // This interface-to-interface map serves as the shared base for the three position-row
            // classes below, which refer to it through IncludeBase.
            c.CreateMap<Ver10.MethodBuilderEntity.ICommandPositionRow, Ver11.MethodBuilderEntity.ICommandPositionRow>();
            // IncludeBase is declared on the derived map and points to the interface map, the
            // reverse direction of the Include calls used for commands.
            c.CreateMap<Ver10.MethodBuilderEntity.CommandPositionRow, Ver11.MethodBuilderEntity.CommandPositionRow>()
              .IncludeBase<Ver10.MethodBuilderEntity.ICommandPositionRow, Ver11.MethodBuilderEntity.ICommandPositionRow>();

            // The mapped position-row variant is tied to the same interface base as
            // CommandPositionRow.
            c.CreateMap<Ver10.MethodBuilderEntity.CommandPositionRowMapped, Ver11.MethodBuilderEntity.CommandPositionRowMapped>()
              .IncludeBase<Ver10.MethodBuilderEntity.ICommandPositionRow, Ver11.MethodBuilderEntity.ICommandPositionRow>();

            // The single cycle kinetics position row is also tied to the interface base, so a
            // member typed as ICommandPositionRow can hold any of these three classes.
            c.CreateMap<Ver10.MethodBuilderEntity.CommandPositionRowMappedSingleCycleKinetics,
                Ver11.MethodBuilderEntity.CommandPositionRowMappedSingleCycleKinetics>()
              .IncludeBase<Ver10.MethodBuilderEntity.ICommandPositionRow, Ver11.MethodBuilderEntity.ICommandPositionRow>();

            // Serves as the base map for the channel cycle data classes below in the same way that
            // ICommandPositionRow serves the position rows.
            c.CreateMap<Ver10.MethodBuilderEntity.ICommandChannelCycleData, Ver11.MethodBuilderEntity.ICommandChannelCycleData>();
            // SolutionName on channel cycle data is trimmed with the same null/empty guard. This
            // map declares the rule itself; the two mapped variants below declare no member rules
            // of their own.
            c.CreateMap<Ver10.MethodBuilderEntity.CommandChannelCycleData, Ver11.MethodBuilderEntity.CommandChannelCycleData>()
              .ForMember(
                target => target.SolutionName,
                opt =>
                  opt.MapFrom(
                    source => String.IsNullOrEmpty(source.SolutionName)
                      ? source.SolutionName
                      : source.SolutionName.Trim()))
              .IncludeBase<Ver10.MethodBuilderEntity.ICommandChannelCycleData, Ver11.MethodBuilderEntity.ICommandChannelCycleData>();

            c.CreateMap<Ver10.MethodBuilderEntity.CommandChannelCycleDataMappedSingleCycleKinetics,
                Ver11.MethodBuilderEntity.CommandChannelCycleDataMappedSingleCycleKinetics>()
              .IncludeBase<Ver10.MethodBuilderEntity.ICommandChannelCycleData, Ver11.MethodBuilderEntity.ICommandChannelCycleData>();

            c.CreateMap<Ver10.MethodBuilderEntity.CommandChannelCycleDataMapped, Ver11.MethodBuilderEntity.CommandChannelCycleDataMapped>()
              .IncludeBase<Ver10.MethodBuilderEntity.ICommandChannelCycleData, Ver11.MethodBuilderEntity.ICommandChannelCycleData>();
          });

      // Throws if any destination member in a declared map has no matching source member and no
      // ForMember rule. Adding a Ver11 property therefore needs a matching Ver10 property or an
      // explicit rule here.
      configuration.AssertConfigurationIsValid();

      // The mapper is created only after validation passes, so _mapper is always built from a
      // checked configuration.
      _mapper = configuration.CreateMapper();
    }

    #endregion Constructors

    #region Public methods

    /// <summary>
    /// The only public entry point: it returns a new Ver11 root built from the Ver10 graph by the
    /// mapper configured in the constructor.
    /// </summary>
    public Ver11.MethodBuilderEntityRoot Convert(Ver10.MethodBuilderEntityRoot sourceVersionEvaluationEntityRoot)
    {
      return MapLibraryRootVer10ToVer11(sourceVersionEvaluationEntityRoot);
    }

    #endregion Public methods

    #region Private methods

    /// <summary>
    ///   This method is used in further processing, if the file still have structure save in old DataEntity
    ///   model version =10
    /// </summary>
    /// <param name="sourceRoot"></param>
    /// <returns></returns>
    private Ver11.MethodBuilderEntityRoot MapLibraryRootVer10ToVer11(Ver10.MethodBuilderEntityRoot sourceRoot)
    {
      // The destination type is named explicitly while the source type comes from the runtime
      // object, so the root map is selected and the nested maps follow from it.
      return _mapper.Map<Ver11.MethodBuilderEntityRoot>(sourceRoot);
    }

    #endregion Private methods

    #region Fields

    /// <summary>
    /// Set once in the constructor and used by every Convert call on this instance.
    /// </summary>
    private readonly AutoMapper.IMapper _mapper;

    #endregion Fields
  }
}
