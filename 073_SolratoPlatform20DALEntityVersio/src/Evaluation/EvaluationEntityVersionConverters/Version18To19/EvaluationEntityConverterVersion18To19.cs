/*
 * Migrates a saved evaluation document from the Version18 entity model to the Version19 entity
 * model. It does this by building one AutoMapper configuration that pairs the Version18 entity
 * types with their Version19 counterparts, then mapping the root object through it, which carries
 * all nested entities along. Most pairs copy members by name. A few set values for members that
 * only Version19 has, move a group key to a new member name, or call the static helpers at the end
 * of the class. Those helpers turn flow cell enums into FlowCellEntity objects, rewrite curve
 * filter keys and sort export group selections. The constructor builds and validates the mapping
 * once; Convert then uses the Include chains to pick the derived map for every polymorphic member.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EpitopeBinning;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EpitopeBinning.CurveSubtraction;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.BlankSubtraction;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.CurveSubtraction;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.Dashboard;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.Enums;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.EvaluationExport;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.EvaluationTemplate;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.Expressions;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.MachineLearning;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.MarkerAssignment;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.MarkerDefinitions;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.ReportPointDefinition;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.ReportTool;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.RemoveRanges;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.SensorgramChart;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.SensorgramChart.Alignments;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.SensorgramChart.ShowReportPointSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.SolventCorrection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.VariableEdit;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.Plot;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.Plot.BlsMachineLearning;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.Plot.CurveAnalysis;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.Plot.CurvePointSource;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.Plot.RankingCutOff;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.Plot.ReportPointAdjustment;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.Sensorgram;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.Sensorgram.CurvePointSource;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.Concentration;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.KineticsAffinity.BlankSubtraction;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.KineticsAffinity.FitModels;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.KineticsAffinity.MachineLearning;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.KineticsAffinity.Parameters;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.KineticsAffinity.QualityControl;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.KineticsAffinity.ResultTable;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.KineticsAffinity.Settings;
using AutoMapper;


namespace  Solrato.Platform20.DAL.Entity.Version.Conversion.Evaluation.EvaluationEntityVersionConverters.Version18To19
{
    /// <summary>
    /// Holds no per-conversion state. The only instance field is the mapper built in the
    /// constructor, and the helpers are static, touching only the Version19 objects passed to them
    /// and the read-only factory map. A single instance can therefore serve any number of Convert
    /// calls one after another.
    /// </summary>
    public class EvaluationEntityConverterVersion18To19
    {
        /// <summary>
        /// The compiled mapper, assigned once in the constructor and afterwards only read by
        /// MapEvalEntityRootSourceToTarget when a root is converted.
        /// </summary>
        private readonly IMapper _mapper;

        /// <summary>
        /// Building the configuration compiles every registered pair, so each new converter pays
        /// that cost; reusing one instance avoids repeating it. Validation runs before the mapper
        /// is created. A Version19 member left without a source member or an explicit rule
        /// therefore makes the constructor throw, instead of a partly filled entity appearing later
        /// during Convert.
        /// </summary>
        public EvaluationEntityConverterVersion18To19()
        {
            var mapperConfiguration = CreateMapperConfiguration();
            // AssertConfigurationIsValid throws when a destination member of any registered pair
            // has neither a same-named source member nor a ForMember rule. This is why each member
            // that exists only in Version19 gets UseValue, MapFrom, ResolveUsing or Ignore in the
            // methods below. Adding a member to a Version19 type without adding a rule here makes
            // construction fail at this call.
            mapperConfiguration.AssertConfigurationIsValid();
            _mapper = mapperConfiguration.CreateMapper();
        }

        /// <summary>
        /// Registers the root pair, the item base hierarchy and the one rule for EvaluationEntity
        /// directly, then delegates the remaining pairs to six area methods. All registrations go
        /// into the same cfg before the configuration is sealed. A base pair may therefore Include
        /// a derived pair that a later method registers, and the order of the six calls does not
        /// change the resulting mapper.
        /// </summary>
        private static MapperConfiguration CreateMapperConfiguration()
        {
            // The lambda runs once while MapperConfiguration is constructed, and the configuration
            // is fixed when that constructor returns. Every CreateMap call, including those in the
            // six area methods, has to happen inside this lambda.
            return new MapperConfiguration(cfg =>
            {
                // With AllowNullCollections, a null list or array in the Version18 graph stays
                // null in the Version19 graph instead of becoming an empty collection. Code
                // reading a migrated collection sees null wherever the source had null, and
                // ConvertAndOrdinalSortGroupsSelection returns null for the same reason.
                cfg.AllowNullCollections = true;
                // AllowNullDestinationValues keeps null source members null in the destination,
                // rather than having AutoMapper create an empty object for them. A sub-entity
                // absent from a Version18 document therefore stays absent after migration.
                cfg.AllowNullDestinationValues = true;

                // The root pair that Convert maps through; all nested members are reached from it
                // by the pairs registered in this method and the area methods. The Version19 side
                // is written with its full namespace because the short name EvaluationEntityRoot
                // refers to the Version18 type imported by the usings.
                cfg.CreateMap<EvaluationEntityRoot, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationEntityRoot>();


                // The item base pair uses Include so that a member declared as ItemEntityBase maps
                // with the derived pair when its runtime object is an EvaluationEntity or
                // EvaluationItemEntity, instead of being cut down to base members.
                // EvaluationItemEntity in turn includes the five evaluation item kinds, so the
                // chain reaches the concrete item types.
                cfg.CreateMap<DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.ItemEntityBase, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.ItemEntityBase>()
                    .Include<EvaluationEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationEntity>()
                    .Include<EvaluationItemEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.EvaluationItemEntity>();

                cfg.CreateMap<DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.ItemEntityBase, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.ItemEntityBase>();

                // IsDespikingOnlyPerformedOnTheFinalSensorgram has no source member, so every
                // migrated evaluation gets false. Without this rule the validation in the
                // constructor would reject the pair.
                cfg.CreateMap<EvaluationEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationEntity>()
                    .ForMember(dest => dest.IsDespikingOnlyPerformedOnTheFinalSensorgram, opts => opts.UseValue(false));

                // Evaluation item lists hold concentration, epitope binning, kinetics, plot and
                // sensorgram items at runtime, and these Include entries pick the matching
                // Version19 type for each element. Each derived pair also needs its own CreateMap,
                // which the area methods called next provide.
                cfg.CreateMap<EvaluationItemEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.EvaluationItemEntity>()
                    .Include<ConcentrationEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Concentration.ConcentrationEntity>()
                    .Include<EpitopeBinningEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EpitopeBinning.EpitopeBinningEntity>()
                    .Include<KineticsEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.Settings.KineticsEntity>()
                    .Include<PlotEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.PlotEntity>()
                    .Include<SensorgramEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Sensorgram.SensorgramEntity>();


                // The six area methods only add CreateMap calls to cfg and none reads what another
                // registered, so this sequence groups the pairs by entity area rather than
                // imposing a required order.
                EvaluationCommonMapperConfiguration(cfg);
                SensorgramMapperConfiguration(cfg);
                PlotMapperConfiguration(cfg);
                KineticsAffinityMapperConfiguration(cfg);
                ConcentrationMapperConfiguration(cfg);
                EpitopeBinningMapperConfiguration(cfg);
            });
        }

        /// <summary>
        /// Registers the pairs shared by all evaluation kinds: blank subtraction, chart settings,
        /// curve filters and grouping, injections, exports, templates, markers, sensorgram charts
        /// and alignments, solvent correction, table sources, variable edit, remove ranges,
        /// expressions, report tool and machine learning settings. Most are plain by-name copies.
        /// The exceptions carry ForMember or AfterMap rules that call the static helpers at the end
        /// of the class.
        /// </summary>
        private static void EvaluationCommonMapperConfiguration(IMapperConfiguration cfg)
        {
            cfg.CreateMap<BlankDefinitionTypeKeyEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.BlankSubtraction.BlankDefinitionTypeKeyEntity>();

            cfg.CreateMap<BlankSubtractionSettingsEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.BlankSubtraction.BlankSubtractionSettingsEntity>();

            cfg.CreateMap<ChartCaptionEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.ChartSettings.ChartCaptionEntity>();

            cfg.CreateMap<ChartSettingsEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.ChartSettings.ChartSettingsEntity>();

            cfg.CreateMap<ColorByChoiceEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.ChartSettings.ColorByChoiceEntity>();

            cfg.CreateMap<CurveFilterEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterEntity>();

            // After the members have been copied, including the item list with its polymorphic
            // keys, two AfterMap actions rewrite keys in the new section. They run in the order
            // they were added. First, Channels sections get their integer keys replaced by channel
            // enum keys; then FlowCells sections get their enum keys replaced by flow cell keys.
            // Each action checks the section type first, so a section is changed by at most one of
            // them.
            cfg.CreateMap<CurveFilterSectionEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionEntity>()
                .AfterMap((_, dest) =>
                {
                    // Works on the destination only; the source argument is discarded because
                    // everything needed is already present in the Version19 keys produced by the
                    // member maps.
                    ConvertChannelFilterIntegerKeyToEnumKey(dest);
                })
                .AfterMap((_, dest) =>
                {
                    // In a FlowCells section the copied key is an enum key whose Value still holds
                    // the Version18 FlowCellTypeDal, left unconverted by ConvertToTargetEnum. This
                    // action depends on that value type to unbox it.
                    ConvertFlowCellFilterEnumKeyToFlowCellKey(dest);
                });

            // Concentration filter items keep their concentration key-value pairs through this
            // by-name copy. CurveFilterSectionItemEntity holds the Key whose concrete type is
            // decided by the Include chain that follows.
            cfg.CreateMap<CurveFilterSectionItemConcentrationsKeyValueEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemConcentrationsKeyValueEntity>();

            cfg.CreateMap<CurveFilterSectionItemEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemEntity>();

            // The filter item key is polymorphic. Each Include routes a runtime key type to its
            // own Version19 pair, so a concentration, float, integer, string or enum key keeps its
            // concrete type after migration. The integer and enum key types must survive this step
            // because the two AfterMap actions on the section test for exactly those types.
            cfg.CreateMap<CurveFilterSectionItemKeyEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemKeyEntity>()
                .Include<CurveFilterSectionItemConcentrationsKeyEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemConcentrationsKeyEntity>()
                .Include<CurveFilterSectionItemFloatKeyEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemFloatKeyEntity>()
                .Include<CurveFilterSectionItemIntegerKeyEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemIntegerKeyEntity>()
                .Include<CurveFilterSectionItemStringKeyEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemStringKeyEntity>()
                .Include<CurveFilterSectionItemEnumKeyEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemEnumKeyEntity>();

            // The concrete key pairs that the Include entries above point to; the integer and enum
            // variants are the ones the section AfterMap actions look for with as and is.
            cfg.CreateMap<CurveFilterSectionItemConcentrationsKeyEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemConcentrationsKeyEntity>();
            cfg.CreateMap<CurveFilterSectionItemFloatKeyEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemFloatKeyEntity>();
            cfg.CreateMap<CurveFilterSectionItemIntegerKeyEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemIntegerKeyEntity>();
            cfg.CreateMap<CurveFilterSectionItemStringKeyEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemStringKeyEntity>();

            // Enum keys store their value as a general Enum, and a by-name copy would keep the
            // Version18 enum type. Value is therefore replaced with the result of
            // ConvertToTargetEnum, which swaps ControlTypeDal, SensorgramTypeDal and
            // StepPurposeTypeDal for their Version19 types and leaves FlowCellTypeDal as it is.
            // Any other enum type throws while the key is mapped, which ends the whole Convert
            // call.
            cfg.CreateMap<CurveFilterSectionItemEnumKeyEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemEnumKeyEntity>()
                .ForMember(dest => dest.Value, opts => opts.MapFrom(src => ConvertToTargetEnum(src.Value)));

            // The Version18 GroupKey moves to FullGroupKey, the member name Version19 uses; the
            // string is copied unchanged.
            cfg.CreateMap<CurveGroupEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveGrouping.CurveGroupEntity>()
                .ForMember(dest => dest.FullGroupKey, opts => opts.MapFrom(src => src.GroupKey));

            // Grouping choices form a chain. GroupingChoiceEntity includes
            // InjectionGroupingChoiceEntity, which in turn includes
            // UserDefinedVariableGroupingChoiceEntity, so a choice stored in a base-typed member
            // keeps its most derived type through both levels.
            cfg.CreateMap<GroupingChoiceEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveGrouping.GroupingChoiceEntity>()
                .Include<InjectionGroupingChoiceEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveGrouping.InjectionGroupingChoiceEntity>();

            cfg.CreateMap<GroupingEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveGrouping.GroupingEntity>();

            cfg.CreateMap<InjectionGroupingChoiceEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveGrouping.InjectionGroupingChoiceEntity>()
                .Include<UserDefinedVariableGroupingChoiceEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveGrouping.UserDefinedVariableGroupingChoiceEntity>();

            cfg.CreateMap<ThumbnailAxisSettingsEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveGrouping.ThumbnailAxisSettingsEntity>();

            cfg.CreateMap<ThumbnailLogAxisSettingsEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveGrouping.ThumbnailLogAxisSettingsEntity>();

            cfg.CreateMap<ThumbnailSettingsEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveGrouping.ThumbnailSettingsEntity>();

            cfg.CreateMap<UserDefinedVariableGroupingChoiceEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveGrouping.UserDefinedVariableGroupingChoiceEntity>();

            cfg.CreateMap<InjectionTypeAndIndexAndSubIndexEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveInjection.InjectionTypeAndIndexAndSubIndexEntity>();

            cfg.CreateMap<InjectionTypeAndIndexAndSubInjectionEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveInjection.InjectionTypeAndIndexAndSubInjectionEntity>();

            cfg.CreateMap<InjectionTypeAndIndexEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveInjection.InjectionTypeAndIndexEntity>();

            cfg.CreateMap<VariableAndResponseInjectionsEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveInjection.VariableAndResponseInjectionsEntity>();

            cfg.CreateMap<DashboardElementGuiStateEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Dashboard.DashboardElementGuiStateEntity>();

            cfg.CreateMap<EvaluationExportEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportEntity>();

            // Export entries are polymorphic. The base pair includes the five direct export kinds,
            // and the evaluation item branch includes the five item-specific exports further down.
            // A list of export bases therefore maps each element to its exact Version19 type.
            cfg.CreateMap<EvaluationExportBaseEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportBaseEntity>()
                .Include<EvaluationExportAuditTrailEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportAuditTrailEntity>()
                .Include<EvaluationExportEvaluationItemBaseEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportEvaluationItemBaseEntity>()
                .Include<EvaluationExportPropertiesEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportPropertiesEntity>()
                .Include<EvaluationExportReportPointTableEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportReportPointTableEntity>()
                .Include<EvaluationExportSolventCorrectionEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportSolventCorrectionEntity>();

            cfg.CreateMap<EvaluationExportAuditTrailEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportAuditTrailEntity>();
            cfg.CreateMap<EvaluationExportPropertiesEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportPropertiesEntity>();
            cfg.CreateMap<EvaluationExportReportPointTableEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportReportPointTableEntity>();
            cfg.CreateMap<EvaluationExportSolventCorrectionEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportSolventCorrectionEntity>();

            // GroupsSelection is built by ConvertAndOrdinalSortGroupsSelection instead of by name,
            // so the migrated selection list is both converted to Version19 items and sorted by
            // group key. Because the rule sits on the base pair that has Include entries,
            // AutoMapper applies it to the concentration, epitope binning, kinetics, plot and
            // sensorgram export pairs as well.
            cfg.CreateMap<EvaluationExportEvaluationItemBaseEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportEvaluationItemBaseEntity>()
                .ForMember(
                    dest => dest.GroupsSelection,
                    opts => opts.MapFrom(src => ConvertAndOrdinalSortGroupsSelection(src.GroupsSelection))
                )
                .Include<EvaluationExportConcentrationEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportConcentrationEntity>()
                .Include<EvaluationExportEpitopeBinningEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportEpitopeBinningEntity>()
                .Include<EvaluationExportKineticsAffinityEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportKineticsAffinityEntity>()
                .Include<EvaluationExportPlotEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportPlotEntity>()
                .Include<EvaluationExportSensorgramEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportSensorgramEntity>();

            cfg.CreateMap<EvaluationExportConcentrationEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportConcentrationEntity>();
            cfg.CreateMap<EvaluationExportEpitopeBinningEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportEpitopeBinningEntity>();
            cfg.CreateMap<EvaluationExportKineticsAffinityEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportKineticsAffinityEntity>();
            cfg.CreateMap<EvaluationExportPlotEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportPlotEntity>();
            cfg.CreateMap<EvaluationExportSensorgramEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportSensorgramEntity>();

            // ConvertAndOrdinalSortGroupsSelection builds its Version19 selection items directly
            // with an object initializer. Export group selections filled by that helper therefore
            // do not pass through this pair.
            cfg.CreateMap<EvaluationExportSettingsGroupSelectionEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportSettingsGroupSelectionEntity>();

            cfg.CreateMap<EvaluationTemplateMessageEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.EvaluationTemplate.EvaluationTemplateMessageEntity>();

            cfg.CreateMap<MarkerAssignmentEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.MarkerAssignment.MarkerAssignmentEntity>();

            cfg.CreateMap<MarkerAssignmentsEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.MarkerAssignment.MarkerAssignmentsEntity>();

            cfg.CreateMap<MarkerDefinitionEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.MarkerDefinitions.MarkerDefinitionEntity>();

            cfg.CreateMap<MarkerDefinitionsEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.MarkerDefinitions.MarkerDefinitionsEntity>();

            cfg.CreateMap<ReportPointDefinitionEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.ReportPointDefinition.ReportPointDefinitionEntity>();

            cfg.CreateMap<SensorgramChartEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.SensorgramChart.SensorgramChartEntity>();

            // IsCycleInjectionsShown has no Version18 source, so migrated sensorgram chart
            // settings start with it set to false.
            cfg.CreateMap<SensorgramChartSettingsEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.SensorgramChart.SensorgramChartSettingsEntity>()
                .ForMember(dest => dest.IsCycleInjectionsShown, opts => opts.UseValue(false));

            // Alignment details are either injection details or report point details; the Include
            // keeps the concrete type when a detail sits in a member typed as the base.
            cfg.CreateMap<AlignmentDetailEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.AlignmentDetailEntity>()
                .Include<InjectionDetailEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.InjectionDetailEntity>()
                .Include<ReportPointDetailEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.ReportPointDetailEntity>();

            cfg.CreateMap<AlignmentEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.AlignmentEntity>();

            cfg.CreateMap<AlignmentsEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.AlignmentsEntity>();

            cfg.CreateMap<InjectionDetailEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.InjectionDetailEntity>();

            cfg.CreateMap<ReportPointDetailEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.ReportPointDetailEntity>();

            cfg.CreateMap<ReportPointKeyEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.ReportPointKeyEntity>();

            cfg.CreateMap<ShowReportPointChoiceEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.SensorgramChart.ShowReportPointSettings.ShowReportPointChoiceEntity>();

            cfg.CreateMap<ShowReportPointChoicesEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.SensorgramChart.ShowReportPointSettings.ShowReportPointChoicesEntity>();

            // In Version18 the flow cell is a FlowCellTypeDal enum value; in Version19 it is a
            // FlowCellEntity object. The source member is marked ignored and the destination
            // member is filled by ConvertFlowCellTypeDalToFlowCellEntity. For example,
            // MainFlowCell2AndSecondaryFlowCell1 becomes PrimaryFlowCell 2 with SecondaryFlowCell
            // 1. A value missing from the factory map throws KeyNotFoundException during mapping.
            cfg.CreateMap<SolventCorrectionCurveEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.SolventCorrection.SolventCorrectionCurveEntity>()
                .ForSourceMember(src => src.FlowCell, opts => opts.Ignore())
                .ForMember(dest => dest.FlowCell, opts => opts.MapFrom(src => ConvertFlowCellTypeDalToFlowCellEntity(src.FlowCell)));

            cfg.CreateMap<SolventCorrectionEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.SolventCorrection.SolventCorrectionEntity>();

            cfg.CreateMap<ColumnsEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Table.ColumnsEntity>();

            cfg.CreateMap<SortOrderEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Table.SortOrderEntity>();

            // Curve and column sources form the widest hierarchy here. The base includes general,
            // injection, report point and user variable sources from this area, plus subtraction,
            // concentration, plot point, curve analysis, epitope binning and BLS machine learning
            // sources whose pairs are registered in the other area methods. Include entries are
            // resolved when the whole configuration is sealed, so those later registrations are
            // found.
            cfg.CreateMap<CurveSourceEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Table.CurveSourceEntity>()
                .Include<GeneralVariableSourceEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Table.GeneralVariableSourceEntity>()
                .Include<InjectVariableSourceEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Table.InjectVariableSourceEntity>()
                .Include<ReportPointSourceEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Table.ReportPointSourceEntity>()
                .Include<SubtractionCurvePointSourceEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Sensorgram.CurvePointSource.SubtractionCurvePointSourceEntity>()
                .Include<UserDefinedVariableSourceEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Table.UserDefinedVariableSourceEntity>()
                .Include<ConcentrationColumnSourceEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Concentration.ConcentrationColumnSourceEntity>()
                .Include<BoundaryValuesSourceEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.CurvePointSource.BoundaryValuesSourceEntity>()
                .Include<CurrentXValueSourceEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.CurvePointSource.CurrentXValueSourceEntity>()
                .Include<Ec50ResultColumnEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.CurveAnalysis.Ec50ResultColumnEntity>()
                .Include<Ec50SettingColumnEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.CurveAnalysis.Ec50SettingColumnEntity>()
                .Include<EpitopeBinningColumnSourceEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EpitopeBinning.EpitopeBinningColumnSourceEntity>()
                .Include<EpitopeBinningHeatMapColumnSourceEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EpitopeBinning.EpitopeBinningHeatMapColumnSourceEntity>()
                .Include<FormulaPointSourceEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.CurvePointSource.FormulaPointSourceEntity>()
                .Include<NormalizedCurveAnalysisSourceEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.CurvePointSource.NormalizedCurveAnalysisSourceEntity>()
                .Include<PlaResultColumnEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.CurveAnalysis.PlaResultColumnEntity>()
                .Include<PlaSettingsColumnEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.CurveAnalysis.PlaSettingsColumnEntity>()
                .Include<BlsMachineLearningCurveSourceEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.BlsMachineLearning.BlsMachineLearningCurveSourceEntity>()
                .Include<EpitopeBinningColumnSourceEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EpitopeBinning.EpitopeBinningColumnSourceEntity>()
                .Include<EpitopeBinningHeatMapColumnSourceEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EpitopeBinning.EpitopeBinningHeatMapColumnSourceEntity>();

            cfg.CreateMap<GeneralVariableSourceEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Table.GeneralVariableSourceEntity>();

            cfg.CreateMap<InjectVariableSourceEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Table.InjectVariableSourceEntity>();

            cfg.CreateMap<ReportPointSourceEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Table.ReportPointSourceEntity>();

            cfg.CreateMap<UserDefinedVariableSourceEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Table.UserDefinedVariableSourceEntity>();

            cfg.CreateMap<ColumnDescriptionEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.VariableEdit.ColumnDescriptionEntity>();

            // Every migrated edited concentration unit gets InjectionType Analyte1, whatever the
            // source row held; no member of the source is read for it.
            cfg.CreateMap<EditedConcentrationUnitEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.VariableEdit.EditedConcentrationUnitEntity>()
                .ForMember(dest => dest.InjectionType, opts => opts.UseValue(Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Enums.InjectionTypeDal.Analyte1));

            cfg.CreateMap<EditedStepEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.VariableEdit.EditedStepEntity>();

            // Chip spot properties get four fixed values and one converted one.
            // ImmobilizationLevel is null and IsEditedImmobilizationLevelAvailable is false,
            // IsUsed is true for every spot, and FlowCell is built from the Version18 enum by the
            // factory map. For example, MainFlowCell3 becomes a FlowCellEntity with only
            // PrimaryFlowCell 3 set. The (double?) cast gives UseValue a typed null matching the
            // nullable member.
            cfg.CreateMap<EvaluationPropertiesChipSpotEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.VariableEdit.EvaluationPropertiesChipSpotEntity>()
                .ForMember(dest => dest.ImmobilizationLevel, opts => opts.UseValue((double?)null))
                .ForMember(dest => dest.IsEditedImmobilizationLevelAvailable, opts => opts.UseValue(false))
                .ForSourceMember(src => src.FlowCell, opts => opts.Ignore())
                .ForMember(dest => dest.FlowCell, opts => opts.MapFrom(src => ConvertFlowCellTypeDalToFlowCellEntity(src.FlowCell)))
                .ForMember(dest => dest.IsUsed, opts => opts.UseValue(true));

            cfg.CreateMap<InjectionDataEditEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.VariableEdit.InjectionDataEditEntity>();

            cfg.CreateMap<InjectionEditEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.VariableEdit.InjectionEditEntity>();

            cfg.CreateMap<StepEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.VariableEdit.StepEntity>();

            // RunsWithCustomReferenceSubtractionMode is excluded from mapping, so it keeps
            // whatever value the new Version19 object is created with; the Ignore also lets
            // validation pass for it. IsReferenceSubtractionModeAlwaysUnsupported is set to true
            // for every migrated variable edit.
            cfg.CreateMap<VariableEditEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.VariableEdit.VariableEditEntity>()
                .ForMember(dest => dest.RunsWithCustomReferenceSubtractionMode, opts => opts.Ignore())
                .ForMember(dest => dest.IsReferenceSubtractionModeAlwaysUnsupported, opts => opts.UseValue(true));

            cfg.CreateMap<UserDefinedVariableColumnEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.VariableEdit.UserDefinedVariableColumnEntity>();

            // MatchFlowCell has no Version18 source; migrated chart ranges get false.
            cfg.CreateMap<ChartRangesEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.RemoveRanges.ChartRangesEntity>()
                .ForMember(dest => dest.MatchFlowCell, opts => opts.UseValue(false));

            cfg.CreateMap<RangeEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.RemoveRanges.RangeEntity>();

            cfg.CreateMap<RemoveRangesCurveEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.RemoveRanges.RemoveRangesCurveEntity>();

            cfg.CreateMap<RemoveRangesCurveSetEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.RemoveRanges.RemoveRangesCurveSetEntity>();

            // Expressions are a two-level hierarchy. The base includes ExpressionEntity, linear
            // regression, four parameter and second degree polynomial. ExpressionEntity again
            // includes the four parameter and polynomial pairs, so a member typed as
            // ExpressionEntity also keeps those runtime types.
            cfg.CreateMap<ExpressionBaseEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Expressions.ExpressionBaseEntity>()
                .Include<ExpressionEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Expressions.ExpressionEntity>()
                .Include<LinearRegressionExpressionEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Expressions.LinearRegressionExpressionEntity>()
                .Include<FourParameterExpressionEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Expressions.FourParameterExpressionEntity>()
                .Include<SecondDegreePolynomialEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Expressions.SecondDegreePolynomialEntity>();
            cfg.CreateMap<ExpressionBoundsEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Expressions.ExpressionBoundsEntity>();

            cfg.CreateMap<ExpressionEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Expressions.ExpressionEntity>()
                .Include<FourParameterExpressionEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Expressions.FourParameterExpressionEntity>()
                .Include<SecondDegreePolynomialEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Expressions.SecondDegreePolynomialEntity>();

            cfg.CreateMap<ExpressionMessageDal, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Expressions.ExpressionMessageDal>();

            cfg.CreateMap<ExpressionParameterEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Expressions.ExpressionParameterEntity>();

            cfg.CreateMap<FourParameterExpressionEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Expressions.FourParameterExpressionEntity>();

            cfg.CreateMap<LinearRegressionExpressionEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Expressions.LinearRegressionExpressionEntity>();

            // An enum pair registered with CreateMap like the entity pairs, so members of this
            // Version18 enum type convert to the Version19 enum type. The same pattern recurs for
            // the BLS, machine learning and concentration enums.
            cfg.CreateMap<ParameterFitTypeDal, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Expressions.ParameterFitTypeDal>();

            cfg.CreateMap<SecondDegreePolynomialEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Expressions.SecondDegreePolynomialEntity>();

            cfg.CreateMap<CustomLinearRegressionExpressionEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Expressions.CustomLinearRegressionExpressionEntity>();

            cfg.CreateMap<ExponentialFourParameterExpressionEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Expressions.ExponentialFourParameterExpressionEntity>();

            cfg.CreateMap<StandardFourParameterExpressionEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Expressions.StandardFourParameterExpressionEntity>();

            // Custom expressions have their own base with three derived kinds. The Include keeps
            // custom linear regression, exponential four parameter and standard four parameter
            // expressions distinct when they are stored as CustomExpressionEntity.
            cfg.CreateMap<CustomExpressionEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Expressions.CustomExpressionEntity>()
                .Include<CustomLinearRegressionExpressionEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Expressions.CustomLinearRegressionExpressionEntity>()
                .Include<ExponentialFourParameterExpressionEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Expressions.ExponentialFourParameterExpressionEntity>()
                .Include<StandardFourParameterExpressionEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Expressions.StandardFourParameterExpressionEntity>();

            cfg.CreateMap<ExpressionParameterNameValuePairEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Expressions.ExpressionParameterNameValuePairEntity>();

            cfg.CreateMap<ChartEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.ReportTool.ChartEntity>();

            // A selectable report tool item whose runtime type is a chart maps to the Version19
            // ChartEntity instead of being reduced to the base.
            cfg.CreateMap<SelectableItemEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.ReportTool.SelectableItemEntity>()
                .Include<ChartEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.ReportTool.ChartEntity>();

            cfg.CreateMap<TableEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.ReportTool.TableEntity>();

            cfg.CreateMap<EvaluationItemStateEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.ReportTool.EvaluationItemStateEntity>();

            cfg.CreateMap<ReportToolSettingsEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.ReportTool.ReportToolSettingsEntity>();

            cfg.CreateMap<ReportToolEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.ReportTool.ReportToolEntity>();

            cfg.CreateMap<ReportToolMethodPreviewEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.ReportTool.ReportToolMethodPreviewEntity>();

            cfg.CreateMap<ReportToolMethodPreviewSectionEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.ReportTool.ReportToolMethodPreviewSectionEntity>();

            cfg.CreateMap<ReportToolMethodPreviewParameterEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.ReportTool.ReportToolMethodPreviewParameterEntity>();

            cfg.CreateMap<MachineLearningSettingsEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.MachineLearning.MachineLearningSettingsEntity>();
        }

        /// <summary>
        /// Registers the plot item pairs: axes, boundaries, variables, curve analysis (EC50 and PLA
        /// curves, models, result and setting columns), curve point sources, ranking, report point
        /// adjustment and BLS machine learning. Only three pairs carry rules: the PLA model limit
        /// flag and the two adjustment table rows whose flow cell becomes a FlowCellEntity. The
        /// rest copy by name.
        /// </summary>
        private static void PlotMapperConfiguration(IMapperConfiguration cfg)
        {
            cfg.CreateMap<DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.Plot.AxisSettingsEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.AxisSettingsEntity>();

            cfg.CreateMap<DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.Plot.AxisSettingEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.AxisSettingEntity>();

            cfg.CreateMap<BoundariesEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.BoundariesEntity>();

            cfg.CreateMap<BoundaryEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.BoundaryEntity>();

            cfg.CreateMap<InjectMetadataVariableEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.InjectMetadataVariableEntity>();

            cfg.CreateMap<PlotEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.PlotEntity>();

            // Curve analysis curves and models are EC50 or PLA at runtime; both bases Include the
            // two kinds so lists of either keep their concrete types.
            cfg.CreateMap<CurveAnalysisCurveEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.CurveAnalysis.CurveAnalysisCurveEntity>()
                .Include<Ec50CurveEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.CurveAnalysis.Ec50CurveEntity>()
                .Include<PlaCurveEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.CurveAnalysis.PlaCurveEntity>();

            cfg.CreateMap<CurveAnalysisModelEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.CurveAnalysis.CurveAnalysisModelEntity>()
                .Include<PlaModelEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.CurveAnalysis.PlaModelEntity>()
                .Include<Ec50ModelEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.CurveAnalysis.Ec50ModelEntity>();

            cfg.CreateMap<CurveAnalysisSettingsEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.CurveAnalysis.CurveAnalysisSettingsEntity>();

            cfg.CreateMap<Ec50CurveEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.CurveAnalysis.Ec50CurveEntity>();

            cfg.CreateMap<Ec50GroupEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.CurveAnalysis.Ec50GroupEntity>();

            cfg.CreateMap<Ec50ModelEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.CurveAnalysis.Ec50ModelEntity>();

            cfg.CreateMap<Ec50ResultColumnEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.CurveAnalysis.Ec50ResultColumnEntity>();

            cfg.CreateMap<Ec50ResultModelEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.CurveAnalysis.Ec50ResultModelEntity>();

            cfg.CreateMap<Ec50SettingColumnEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.CurveAnalysis.Ec50SettingColumnEntity>();

            cfg.CreateMap<PlaCurveEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.CurveAnalysis.PlaCurveEntity>();

            // UseMinMaxLimits has no Version18 source, so every migrated PLA model gets false.
            cfg.CreateMap<PlaModelEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.CurveAnalysis.PlaModelEntity>()
                .ForMember(dest => dest.UseMinMaxLimits, opts => opts.UseValue(false));

            cfg.CreateMap<PlaResultColumnEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.CurveAnalysis.PlaResultColumnEntity>();

            cfg.CreateMap<PlaResultModelEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.CurveAnalysis.PlaResultModelEntity>();

            cfg.CreateMap<PlaSettingsColumnEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.CurveAnalysis.PlaSettingsColumnEntity>();

            cfg.CreateMap<PlaSettingsModelEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.CurveAnalysis.PlaSettingsModelEntity>();

            cfg.CreateMap<NormalizedCurveAnalysisSourceEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.CurvePointSource.NormalizedCurveAnalysisSourceEntity>();

            cfg.CreateMap<RightAxisSettingsEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.RightAxisSettingsEntity>();

            cfg.CreateMap<PlotGuiStateEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.PlotGuiStateEntity>();

            cfg.CreateMap<VariableEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.VariableEntity>();

            // DataLabelsEntity exists in both the Plot and the KineticsAffinity.Settings
            // namespaces imported above. Each side is therefore named in full here and again in
            // the kinetics method.
            cfg.CreateMap<DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.Plot.DataLabelsEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.DataLabelsEntity>();

            // Boundary value, current X value and formula point sources, like the normalized curve
            // analysis source above, are derived curve sources. The CurveSourceEntity Include in
            // the common method routes base-typed members to these pairs.
            cfg.CreateMap<BoundaryValuesSourceEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.CurvePointSource.BoundaryValuesSourceEntity>();

            cfg.CreateMap<CurrentXValueSourceEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.CurvePointSource.CurrentXValueSourceEntity>();

            cfg.CreateMap<FormulaPointSourceEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.CurvePointSource.FormulaPointSourceEntity>();

            cfg.CreateMap<RankingEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.RankingCutOff.RankingEntity>();

            cfg.CreateMap<AdjustedModelBaseEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.ReportPointAdjustment.AdjustedModelBaseEntity>();

            cfg.CreateMap<AdjustmentForControlEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.ReportPointAdjustment.AdjustmentForControlEntity>();

            cfg.CreateMap<AdjustmentForControlTableEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.ReportPointAdjustment.AdjustmentForControlTableEntity>();

            // Adjustment-for-control rows store a flow cell. As with solvent correction curves,
            // the enum becomes a FlowCellEntity through the factory map, and each row gets its own
            // new object.
            cfg.CreateMap<AdjustmentForControlTableRowEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.ReportPointAdjustment.AdjustmentForControlTableRowEntity>()
                .ForSourceMember(src => src.FlowCell, opts => opts.Ignore())
                .ForMember(dest => dest.FlowCell, opts => opts.MapFrom(src => ConvertFlowCellTypeDalToFlowCellEntity(src.FlowCell)));

            cfg.CreateMap<BlankSubtractionEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.ReportPointAdjustment.BlankSubtractionEntity>();

            cfg.CreateMap<BlankSubtractionTableEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.ReportPointAdjustment.BlankSubtractionTableEntity>();

            // The same flow cell conversion applies to blank subtraction rows. For example,
            // MainFlowCell4AndSecondaryFlowCell1 becomes PrimaryFlowCell 4 with SecondaryFlowCell
            // 1, and MainFlowCell1 becomes PrimaryFlowCell 1 alone.
            cfg.CreateMap<BlankSubtractionTableRowEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.ReportPointAdjustment.BlankSubtractionTableRowEntity>()
                .ForSourceMember(src => src.FlowCell, opts => opts.Ignore())
                .ForMember(dest => dest.FlowCell, opts => opts.MapFrom(src => ConvertFlowCellTypeDalToFlowCellEntity(src.FlowCell)));

            cfg.CreateMap<ListItemControlTypeEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.ReportPointAdjustment.ListItemControlTypeEntity>();

            cfg.CreateMap<ReportPointAdjustmentEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.ReportPointAdjustment.ReportPointAdjustmentEntity>();

            cfg.CreateMap<BlsCurveShapeDal, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.BlsMachineLearning.BlsCurveShapeDal>();

            cfg.CreateMap<BlsClassificationTypesDal, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.BlsMachineLearning.BlsClassificationTypesDal>();

            cfg.CreateMap<BlsClassificationEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.BlsMachineLearning.BlsClassificationEntity>();

            cfg.CreateMap<BlsMachineLearningColumnTypeDal, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.BlsMachineLearning.BlsMachineLearningColumnTypeDal>();

            cfg.CreateMap<BlsMachineLearningCurveSourceEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.BlsMachineLearning.BlsMachineLearningCurveSourceEntity>();

            cfg.CreateMap<BlsMachineLearningEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.BlsMachineLearning.BlsMachineLearningEntity>();
        }

        /// <summary>
        /// Registers the sensorgram item pairs plus the curve and cycle subtraction entities; all
        /// copy by name.
        /// </summary>
        private static void SensorgramMapperConfiguration(IMapperConfiguration cfg)
        {
            cfg.CreateMap<ChartTabEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Sensorgram.ChartTabEntity>();

            cfg.CreateMap<SensorgramEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Sensorgram.SensorgramEntity>();

            cfg.CreateMap<SensorgramGuiStateEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Sensorgram.SensorgramGuiStateEntity>();

            // The subtraction curve point source is also reached through the CurveSourceEntity
            // Include in the common method; this pair is the map that Include points to.
            cfg.CreateMap<SubtractionCurvePointSourceEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Sensorgram.CurvePointSource.SubtractionCurvePointSourceEntity>();

            // The Version18 subtraction types come from the EvaluationCommon.CurveSubtraction
            // namespace and map into the same namespace in Version19, though they are registered
            // together with the sensorgram pairs.
            cfg.CreateMap<CurveSubtractionEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveSubtraction.CurveSubtractionEntity>();

            cfg.CreateMap<CycleSubtractionEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveSubtraction.CycleSubtractionEntity>();
        }

        /// <summary>
        /// Registers the kinetics and affinity pairs: blank subtraction settings, fits, parameters,
        /// quality control, result tables and columns, settings, series and machine learning.
        /// KineticsEntity and SeriesEntity carry the only rules; the others copy by name.
        /// </summary>
        private static void KineticsAffinityMapperConfiguration(IMapperConfiguration cfg)
        {
            cfg.CreateMap<KineticsAffinityBlankSubtractionSettingsEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.BlankSubtraction.KineticsAffinityBlankSubtractionSettingsEntity>();

            cfg.CreateMap<FitEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.FitModels.FitEntity>();

            cfg.CreateMap<FitResultsEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.FitModels.FitResultsEntity>();

            cfg.CreateMap<FitSettingsEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.FitModels.FitSettingsEntity>();

            cfg.CreateMap<MissingParametersEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.FitModels.MissingParametersEntity>();

            cfg.CreateMap<UValueResultsEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.FitModels.UValueResultsEntity>();

            cfg.CreateMap<UValueResultsEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.FitModels.UValueResultsEntity>();

            cfg.CreateMap<FittedParameterItemEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.Parameters.FittedParameterItemEntity>();

            cfg.CreateMap<ParameterEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.Parameters.ParameterEntity>();

            cfg.CreateMap<ParameterFitOptionsEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.Parameters.ParameterFitOptionsEntity>();

            cfg.CreateMap<ParameterIdentifierEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.Parameters.ParameterIdentifierEntity>();

            cfg.CreateMap<ReportParameterCollectionEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.Parameters.ReportParameterCollectionEntity>();

            cfg.CreateMap<ReportParameterItemEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.Parameters.ReportParameterItemEntity>();

            cfg.CreateMap<TemplateParameterCollectionEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.Parameters.TemplateParameterCollectionEntity>();

            cfg.CreateMap<TemplateParameterItemEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.Parameters.TemplateParameterItemEntity>();

            cfg.CreateMap<QualityControlResultsEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.QualityControl.QualityControlResultsEntity>();

            cfg.CreateMap<ResultTableEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.ResultTable.ResultTableEntity>();

            // Result table columns have eight concrete kinds. Include keeps each column's runtime
            // type, so a Version19 result table holds the same mix of general, injection,
            // parameter definition, quality, U-value, user variable, formula and machine learning
            // columns as the source.
            cfg.CreateMap<ResultColumnEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.ResultTable.ResultColumnEntity>()
                        .Include<GeneralResultColumnEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.ResultTable.GeneralResultColumnEntity>()
                        .Include<InjectResultColumnEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.ResultTable.InjectResultColumnEntity>()
                        .Include<ParameterDefinitionColumnEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.ResultTable.ParameterDefinitionColumnEntity>()
                        .Include<QualityResultColumnEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.ResultTable.QualityResultColumnEntity>()
                        .Include<UValueColumnEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.ResultTable.UValueColumnEntity>()
                        .Include<UserDefinedVariableResultColumnEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.ResultTable.UserDefinedVariableResultColumnEntity>()
                        .Include<ResultTableFormulaColumnEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.ResultTable.ResultTableFormulaColumnEntity>()
                        .Include<MachineLearningResultColumnEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.ResultTable.MachineLearningResultColumnEntity>();

            cfg.CreateMap<GeneralResultColumnEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.ResultTable.GeneralResultColumnEntity>();

            cfg.CreateMap<InjectResultColumnEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.ResultTable.InjectResultColumnEntity>();

            cfg.CreateMap<ParameterDefinitionColumnEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.ResultTable.ParameterDefinitionColumnEntity>();

            cfg.CreateMap<QualityResultColumnEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.ResultTable.QualityResultColumnEntity>();

            cfg.CreateMap<UValueColumnEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.ResultTable.UValueColumnEntity>();

            cfg.CreateMap<UserDefinedVariableResultColumnEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.ResultTable.UserDefinedVariableResultColumnEntity>();

            cfg.CreateMap<ResultTableFormulaColumnEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.ResultTable.ResultTableFormulaColumnEntity>();

            cfg.CreateMap<ResultTableTemplate, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.ResultTable.ResultTableTemplate>();

            cfg.CreateMap<SortEntryEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.ResultTable.SortEntryEntity>();

            cfg.CreateMap<AffinityRangeAllSeriesSettingsEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.Settings.AffinityRangeAllSeriesSettingsEntity>();

            cfg.CreateMap<AffinityRangeEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.Settings.AffinityRangeEntity>();

            cfg.CreateMap<ConstantRmaxEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.Settings.ConstantRmaxEntity>();

            // The kinetics DataLabelsEntity, written in full to tell it apart from the plot type
            // of the same name.
            cfg.CreateMap<DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.KineticsAffinity.Settings.DataLabelsEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.Settings.DataLabelsEntity>();

            cfg.CreateMap<KinCurveEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.Settings.KinCurveEntity>();

            // Two Version19 members get fresh values. SamplesChartSettings becomes a new chart
            // settings object with X and Y auto scale on and the color-by name "Analyte 1
            // Concentration". RemovedSeriesList starts as an empty list. ResolveUsing and MapFrom
            // run their lambdas on every map call, so each kinetics item receives its own settings
            // object and its own list rather than a shared one.
            cfg.CreateMap<KineticsEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.Settings.KineticsEntity>()
                .ForMember(dest => dest.SamplesChartSettings, opts => opts.ResolveUsing((ResolutionResult _) => new Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.ChartSettings.ChartSettingsEntity { IsXAutoScale = true, IsYAutoScale = true, SelectedColorByName = "Analyte 1 Concentration" }))
                .ForMember(dest => dest.RemovedSeriesList, opts => opts.MapFrom(_ => new List<Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.Settings.SeriesEntity>()));

            cfg.CreateMap<KineticsGuiStateEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.Settings.KineticsGuiStateEntity>();

            cfg.CreateMap<KineticsThumbnailSettingsEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.Settings.KineticsThumbnailSettingsEntity>();

            cfg.CreateMap<OnOffRateEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.Settings.OnOffRateEntity>();

            cfg.CreateMap<SampleCurveCollectionEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.Settings.SampleCurveCollectionEntity>();

            // Series keys move from GroupKey to FullGroupKey, as curve groups do in the common
            // method, so both use the Version19 member name after migration.
            cfg.CreateMap<SeriesEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.Settings.SeriesEntity>()
                .ForMember(dest => dest.FullGroupKey, opts => opts.MapFrom(src => src.GroupKey));

            // Machine learning enum and entity pairs for kinetics.
            // MachineLearningResultColumnEntity is also the target of the result column Include
            // above.
            cfg.CreateMap<ClassificationTypeDal, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.MachineLearning.ClassificationTypeDal>();
            cfg.CreateMap<SeriesClassificationsEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.MachineLearning.SeriesClassificationsEntity>();
            cfg.CreateMap<SeriesMachineLearningEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.MachineLearning.SeriesMachineLearningEntity>();
            cfg.CreateMap<MachineLearningResultColumnEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.ResultTable.MachineLearningResultColumnEntity>();
            cfg.CreateMap<MachineLearningColumnDal, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.ResultTable.MachineLearningColumnDal>();
            cfg.CreateMap<VisibleAcceptanceStateDal, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.Settings.VisibleAcceptanceStateDal>();
        }

        /// <summary>
        /// Registers the concentration item pairs: calibration curves and trends, channel
        /// normalization, charts, column sources, groups, GUI state, values and points, plus their
        /// enum pairs. None of them carries a member rule.
        /// </summary>
        private static void ConcentrationMapperConfiguration(IMapperConfiguration cfg)
        {
            cfg.CreateMap<ConcentrationEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Concentration.ConcentrationEntity>();

            cfg.CreateMap<CalibrationCurveEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Concentration.CalibrationCurveEntity>();

            cfg.CreateMap<CalibrationCurveTypeDal, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Concentration.CalibrationCurveTypeDal>();

            cfg.CreateMap<CalibrationExpressionTypeDal, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Concentration.CalibrationExpressionTypeDal>();

            cfg.CreateMap<CalibrationTrendCurveEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Concentration.CalibrationTrendCurveEntity>();

            cfg.CreateMap<CalibrationTrendEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Concentration.CalibrationTrendEntity>();

            cfg.CreateMap<CalibrationTrendTypeDal, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Concentration.CalibrationTrendTypeDal>();

            cfg.CreateMap<ChannelNormalizationEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Concentration.ChannelNormalizationEntity>();

            cfg.CreateMap<ChannelNormalizationFactorEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Concentration.ChannelNormalizationFactorEntity>();

            cfg.CreateMap<ConcentrationChartEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Concentration.ConcentrationChartEntity>();

            // The concentration column source is one of the runtime types routed here from the
            // CurveSourceEntity Include.
            cfg.CreateMap<ConcentrationColumnSourceEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Concentration.ConcentrationColumnSourceEntity>();

            cfg.CreateMap<ConcentrationGroupEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Concentration.ConcentrationGroupEntity>();

            cfg.CreateMap<ConcentrationGroupingModeDal, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Concentration.ConcentrationGroupingModeDal>();

            cfg.CreateMap<ConcentrationGuiStateEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Concentration.ConcentrationGuiStateEntity>();

            cfg.CreateMap<ConcentrationValueEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Concentration.ConcentrationValueEntity>();

            cfg.CreateMap<ConcentrationValueTypeDal, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Concentration.ConcentrationValueTypeDal>();

            cfg.CreateMap<MeasuredValueTypeDal, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Concentration.MeasuredValueTypeDal>();

            cfg.CreateMap<PointEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Concentration.PointEntity>();

            cfg.CreateMap<PointResultsEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Concentration.PointResultsEntity>();

            cfg.CreateMap<TrendPointEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Concentration.TrendPointEntity>();
        }

        /// <summary>
        /// Registers the epitope binning pairs: blank injections and curve subtraction, assignable
        /// injections, bin charts and settings, column sources, heat map, GUI state, sensorgram and
        /// sensorgram groups. All copy by name.
        /// </summary>
        private static void EpitopeBinningMapperConfiguration(IMapperConfiguration cfg)
        {
            cfg.CreateMap<BlankInjectionEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EpitopeBinning.CurveSubtraction.BlankInjectionEntity>();

            cfg.CreateMap<EpitopeBinningCurveSubtractionEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EpitopeBinning.CurveSubtraction.EpitopeBinningCurveSubtractionEntity>();

            cfg.CreateMap<EpitopeBinningAssignableInjectionsEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EpitopeBinning.EpitopeBinningAssignableInjectionsEntity>();

            cfg.CreateMap<EpitopeBinningBinChartEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EpitopeBinning.EpitopeBinningBinChartEntity>();

            cfg.CreateMap<EpitopeBinningBinSettingsEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EpitopeBinning.EpitopeBinningBinSettingsEntity>();

            // These two column sources are reached through the CurveSourceEntity Include in the
            // common method, which lists both of them.
            cfg.CreateMap<EpitopeBinningColumnSourceEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EpitopeBinning.EpitopeBinningColumnSourceEntity>();

            cfg.CreateMap<EpitopeBinningHeatMapColumnSourceEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EpitopeBinning.EpitopeBinningHeatMapColumnSourceEntity>();

            cfg.CreateMap<EpitopeBinningEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EpitopeBinning.EpitopeBinningEntity>();

            cfg.CreateMap<EpitopeBinningGuiStateEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EpitopeBinning.EpitopeBinningGuiStateEntity>();

            cfg.CreateMap<EpitopeBinningHeatMapEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EpitopeBinning.EpitopeBinningHeatMapEntity>();

            cfg.CreateMap<EpitopeBinningSensorgramEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EpitopeBinning.EpitopeBinningSensorgramEntity>();

            cfg.CreateMap<EpitopeBinningSensorgramGroupEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EpitopeBinning.EpitopeBinningSensorgramGroupEntity>();
        }

        /// <summary>
        /// Returns a new Version19 root built from the Version18 root; the converter does not write
        /// to the source graph, and the helpers write only to destination objects. An exception
        /// raised while mapping ends the call without a result. Examples are the ArgumentException
        /// for an unsupported filter enum and the KeyNotFoundException for a flow cell value
        /// without a factory.
        /// </summary>
        public Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationEntityRoot Convert(EvaluationEntityRoot sourceVersionEvaluationEntityRoot)
        {
            return MapEvalEntityRootSourceToTarget(sourceVersionEvaluationEntityRoot);
        }

        /// <summary>
        /// Map is given only the destination type, so AutoMapper takes the source type from the
        /// runtime object and selects the root pair registered in CreateMapperConfiguration.
        /// </summary>
        private Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationEntityRoot MapEvalEntityRootSourceToTarget(EvaluationEntityRoot sourceVersionEvaluationEntityRoot)
        {
            return _mapper.Map<Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationEntityRoot>(sourceVersionEvaluationEntityRoot);
        }

        /// <summary>
        /// Chooses the conversion from the runtime type of the boxed value. Three Version18 enums
        /// are handed to EnumConverter.MapByNameFast with the matching Version19 enum as target,
        /// and the result is boxed back to Enum. FlowCellTypeDal is returned as the same Version18
        /// value because ConvertFlowCellFilterEnumKeyToFlowCellKey later unboxes it as that type.
        /// Converting it here would make that cast throw InvalidCastException.
        /// </summary>
        private static Enum ConvertToTargetEnum(Enum src)
        {
            switch (src)
            {
                // The pattern types are the Version18 enums imported by the usings; only the
                // target type argument is spelled with the Version19 namespace.
                case ControlTypeDal controlTypeDal:
                    return (Enum) Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19
                        .EvalEntity.EvaluationCommon.EnumConverter.MapByNameFast<Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Enums.ControlTypeDal>(
                            controlTypeDal);

                case SensorgramTypeDal sensorgramTypeDal:
                    return (Enum) Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19
                        .EvalEntity.EvaluationCommon.EnumConverter.MapByNameFast<Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Enums.SensorgramTypeDal>(
                            sensorgramTypeDal);

                case StepPurposeTypeDal stepPurposeTypeDal:
                    return (Enum) Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19
                        .EvalEntity.EvaluationCommon.EnumConverter.MapByNameFast<Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Enums.StepPurposeTypeDal>(
                            stepPurposeTypeDal);

                case FlowCellTypeDal flowCellTypeDal:
                    return flowCellTypeDal;

                // Any other enum type lands here, and so does a null value, which matches none of
                // the type patterns. An unsupported enum key therefore stops the whole conversion
                // instead of being copied through.
                default:
                    throw new ArgumentException("not supported enum", nameof(src));
            }
        }

        /// <summary>
        /// Null stays null, matching AllowNullCollections, and an empty input gives an empty list.
        /// Otherwise each item is rebuilt as a Version19 selection and sorted by GroupKey with
        /// ordinal comparison, which compares UTF-16 code units and ignores culture. For keys "b",
        /// "B", "a" the result is "B", "a", "b", since 'B' is 0x42, 'a' 0x61 and 'b' 0x62. A null
        /// key sorts first, and OrderBy is stable, so equal keys keep their source order.
        /// </summary>
        private static List<Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportSettingsGroupSelectionEntity> ConvertAndOrdinalSortGroupsSelection(IEnumerable<EvaluationExportSettingsGroupSelectionEntity> sourceGroupsSelection)
        {
            if (sourceGroupsSelection == null)
            {
                return null;
            }

            // New Version19 items are built with an object initializer because the static helper
            // has no access to _mapper; only GroupKey, IsIncluded and IsRejectedInEvaluation are
            // carried over from each source item.
            return sourceGroupsSelection
                .Select(sourceItem => new Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportSettingsGroupSelectionEntity
                {
                    GroupKey = sourceItem.GroupKey,
                    IsIncluded = sourceItem.IsIncluded,
                    IsRejectedInEvaluation = sourceItem.IsRejectedInEvaluation
                })
                .OrderBy(s => s.GroupKey, StringComparer.Ordinal)
                .ToList();
        }

        /// <summary>
        /// Applies only to Channels sections. Each item's integer key is replaced by an enum key
        /// that holds the number as FlowChannelTypeDal and keeps IsMissingInjection. Items are
        /// changed in place through their Key setter, so the list itself is not modified while
        /// foreach walks it.
        /// </summary>
        private static void ConvertChannelFilterIntegerKeyToEnumKey(Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionEntity dest)
        {
            // Sections of every other type are returned unchanged here; FlowCells sections are
            // handled by the second AfterMap action, which runs after this one.
            if (dest.CurveFilterSectionType != Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionType.Channels)
            {
                return;
            }

            // For a Channels section, FilterSectionItems must be non-null. AllowNullCollections
            // leaves a null source list null, and foreach over null throws NullReferenceException.
            foreach (var filterSectionItem in dest.FilterSectionItems)
            {
                var filterSectionItemIntegerKey =
                    filterSectionItem.Key as Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemIntegerKeyEntity;
                // The first item whose key is not an integer key ends the method, and so does a
                // null key, since as yields null for both. Items before it already carry enum
                // keys; that item and all later ones keep the keys they were copied with.
                if (filterSectionItemIntegerKey == null)
                {
                    return;
                }

                // Value is a nullable number. ?? 0 turns null into 0 before the explicit cast, so
                // a Value of 2 gives (FlowChannelTypeDal)2 and null gives (FlowChannelTypeDal)0.
                // The cast performs no range check, so a number without a named enum member still
                // becomes a key.
                var flowChannelType = (Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Enums.FlowChannelTypeDal)(filterSectionItemIntegerKey.Value ?? 0);

                // The factory receives the channel enum and the original IsMissingInjection flag,
                // so the missing-injection marking survives the change of key type; the integer
                // key object itself is dropped.
                filterSectionItem.Key = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemEnumKeyEntity.CreateCurveFilterSectionItemEnumKeyEntity(
                    flowChannelType,
                    filterSectionItemIntegerKey.IsMissingInjection);
            }
        }

        /// <summary>
        /// Looks up the factory for the enum and invokes it, so each call returns a new
        /// FlowCellEntity. A value that is not one of the eight dictionary keys throws
        /// KeyNotFoundException, which aborts the conversion.
        /// </summary>
        private static Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.DataEntities.FlowCellEntity ConvertFlowCellTypeDalToFlowCellEntity(FlowCellTypeDal flowCellTypeDal)
        {
            return FlowCellTypeToFlowCellEntityFactoryMap[flowCellTypeDal].Invoke();
        }

        /// <summary>
        /// Applies only to FlowCells sections. Each enum key is replaced by a flow cell key holding
        /// a new FlowCellEntity and the same IsMissingInjection, so MainFlowCell4 becomes a key
        /// whose entity has PrimaryFlowCell 4. Keys of other types are passed over with is, so a
        /// non-enum key does not stop the items after it. As in the channel method, foreach needs a
        /// non-null FilterSectionItems list.
        /// </summary>
        private static void ConvertFlowCellFilterEnumKeyToFlowCellKey(Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionEntity dest)
        {
            if (dest.CurveFilterSectionType != Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionType.FlowCells)
            {
                return;
            }

            foreach (var filterSectionItem in dest.FilterSectionItems)
            {
                if (filterSectionItem.Key is Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemEnumKeyEntity filterSectionItemKey)
                {
                    // The cast unboxes Value, which must be exactly the Version18 FlowCellTypeDal
                    // or null. ConvertToTargetEnum leaves that type unchanged so this works, while
                    // a boxed value of any other enum type would throw InvalidCastException here.
                    var filterSectionItemValue = (FlowCellTypeDal?)filterSectionItemKey.Value;

                    // A null value gives a flow cell key with a null FlowCellEntity instead of an
                    // exception; a value outside the eight dictionary keys throws
                    // KeyNotFoundException.
                    var flowCellEntity = filterSectionItemValue.HasValue
                        ? FlowCellTypeToFlowCellEntityFactoryMap[filterSectionItemValue.Value].Invoke()
                        : null;

                    // The enum key object is replaced rather than edited, so the item afterwards
                    // holds a key of the flow cell key type that Version19 expects for this
                    // section type.
                    filterSectionItem.Key =
                        Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemFlowCellKeyEntity.CreateCurveFilterSectionItemFlowCellKeyEntity(
                            flowCellEntity, filterSectionItemKey.IsMissingInjection);
                }
            }
        }

        /// <summary>
        /// Maps each supported Version18 flow cell value to a factory for its Version19
        /// FlowCellEntity. The four single main cells set only PrimaryFlowCell; the four paired
        /// values also set SecondaryFlowCell. Using factories rather than stored instances gives
        /// every converted member its own object, so editing one migrated flow cell cannot change
        /// another. As a static readonly field it is initialized before its first use, so its place
        /// after the methods that read it does not matter.
        /// </summary>
        private static readonly IReadOnlyDictionary<FlowCellTypeDal, Func<Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.DataEntities.FlowCellEntity>> FlowCellTypeToFlowCellEntityFactoryMap = new Dictionary<
            FlowCellTypeDal, Func<Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.DataEntities.FlowCellEntity>>()
            {
                {FlowCellTypeDal.MainFlowCell1, () => new Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.DataEntities.FlowCellEntity { PrimaryFlowCell = 1 }},
                {FlowCellTypeDal.MainFlowCell2, () => new Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.DataEntities.FlowCellEntity { PrimaryFlowCell = 2 }},
                {FlowCellTypeDal.MainFlowCell2AndSecondaryFlowCell1, () => new Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.DataEntities.FlowCellEntity { PrimaryFlowCell = 2, SecondaryFlowCell = 1 }},
                {FlowCellTypeDal.MainFlowCell3, () => new Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.DataEntities.FlowCellEntity { PrimaryFlowCell = 3 }},
                {FlowCellTypeDal.MainFlowCell4, () => new Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.DataEntities.FlowCellEntity { PrimaryFlowCell = 4 }},
                {FlowCellTypeDal.MainFlowCell4AndSecondaryFlowCell3, () => new Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.DataEntities.FlowCellEntity { PrimaryFlowCell = 4, SecondaryFlowCell = 3 }},
                {FlowCellTypeDal.MainFlowCell3AndSecondaryFlowCell1, () => new Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.DataEntities.FlowCellEntity { PrimaryFlowCell = 3, SecondaryFlowCell = 1 }},
                {FlowCellTypeDal.MainFlowCell4AndSecondaryFlowCell1, () => new Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.DataEntities.FlowCellEntity { PrimaryFlowCell = 4, SecondaryFlowCell = 1 }},
        };
    }
}
