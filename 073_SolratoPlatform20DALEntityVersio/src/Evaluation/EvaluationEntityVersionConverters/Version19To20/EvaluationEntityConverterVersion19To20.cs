/*
 * Converts a stored evaluation entity tree from the Version19 types into the Current types by
 * building one AutoMapper configuration and mapping the root object through it. The constructor
 * runs CreateMapperConfiguration, which registers the root and item-hierarchy pairs itself and
 * then calls six helpers that each add one feature area's pairs to the same cfg. The result is
 * validated and turned into the mapper that Convert uses. Most pairs copy same-named members; a
 * few supply values for target-only members, convert boxed enum values, flatten an old nested
 * object into a new one, or adjust series classifications after mapping. Include chains keep
 * included derived runtime types, so an old derived object becomes the matching current derived
 * object.
 */
using System;
using System.Collections.Generic;
using AutoMapper;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.BlankSubtraction;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveSubtraction;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Dashboard;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.DataEntities;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Enums;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationTemplate;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Expressions;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.MachineLearning;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.MarkerAssignment;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.MarkerDefinitions;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.RemoveRanges;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.ReportPointDefinition;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.ReportTool;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.SensorgramChart;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.SensorgramChart.Alignments;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.SolventCorrection;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.VariableEdit;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Concentration;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EpitopeBinning;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EpitopeBinning.CurveSubtraction;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.BlankSubtraction;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.FitModels;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.MachineLearning;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.Parameters;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.QualityControl;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.ResultTable;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.Settings;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.BlsMachineLearning;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.CurveAnalysis;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.CurvePointSource;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.RankingCutOff;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.ReportPointAdjustment;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Sensorgram;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Sensorgram.CurvePointSource;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity;
using BlankSubtractionSettingsEntity = Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.BlankSubtraction.BlankSubtractionSettingsEntity;
using ChartSettingsEntity = Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.ChartSettings.ChartSettingsEntity;
using CurveFilterEntity = Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterEntity;
using CurveGroupEntity = Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping.CurveGroupEntity;
using CurveSubtractionEntity = Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveSubtraction.CurveSubtractionEntity;
using DashboardElementGuiStateEntity = Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Dashboard.DashboardElementGuiStateEntity;
using DataEntities_FlowCellEntity = Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.DataEntities.FlowCellEntity;
using EvaluationEntity = Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationEntity;
using EvaluationExportEntity = Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportEntity;
using EvaluationItemEntity = Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationItemEntity;
using ExpressionEntity = Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Expressions.ExpressionEntity;
using MarkerAssignmentEntity = Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.MarkerAssignment.MarkerAssignmentEntity;
using MarkerAssignmentsEntity = Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.MarkerAssignment.MarkerAssignmentsEntity;
using MarkerDefinitionEntity = Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.MarkerDefinitions.MarkerDefinitionEntity;
using MarkerDefinitionsEntity = Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.MarkerDefinitions.MarkerDefinitionsEntity;
using RemoveRangesCurveEntity = Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.RemoveRanges.RemoveRangesCurveEntity;
using RemoveRangesCurveSetEntity = Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.RemoveRanges.RemoveRangesCurveSetEntity;
using ReportPointDefinitionEntity = Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.ReportPointDefinition.ReportPointDefinitionEntity;
using ReportToolEntity = Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.ReportTool.ReportToolEntity;
using SensorgramChartEntity = Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.SensorgramChart.SensorgramChartEntity;
using SensorgramChartSettingsEntity = Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.SensorgramChart.SensorgramChartSettingsEntity;
using SolventCorrectionEntity = Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.SolventCorrection.SolventCorrectionEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Conversion.Evaluation.EvaluationEntityVersionConverters.Version19To20
{
    /// <summary>
    /// Implements the converter contract for one step of the entity upgrade: its only public member
    /// takes a Version19 root and returns a Current root. The only state is the mapper built at
    /// construction, so one instance can serve repeated Convert calls. Creating a new instance
    /// rebuilds and revalidates the whole configuration every time.
    /// </summary>
    public sealed class EvaluationEntityConverterVersion19To20 : IConverter<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationEntityRoot,
        Current.Evaluation.EvalEntity.EvaluationEntityRoot>
    {
        /// <summary>
        /// Holds the mapper built from the validated configuration. It is assigned once in the
        /// constructor and read by every conversion, and because it is readonly and set before any
        /// call can happen, Convert never sees a partly configured mapper.
        /// </summary>
        private readonly IMapper _mapper;

        /// <summary>
        /// Does all configuration work up front. An incomplete or inconsistent pair surfaces as an
        /// exception here, when the converter is created, rather than part way through converting a
        /// stored evaluation.
        /// </summary>
        public EvaluationEntityConverterVersion19To20()
        {
            // Building the configuration runs every registration lambda and helper once; nothing
            // is mapped yet at this point.
            var mapperConfiguration = CreateMapperConfiguration();
            // Throws if a registered target type has a member with no same-named source member and
            // no explicit rule. Every target member therefore needs a matching old member, an
            // Ignore, a UseValue or a MapFrom on its pair. The
            // AlwaysPreselectOneFilterSectionItemKey, BatchIndex, IsUndoSupported,
            // ClassificationInfoEntity, PredictionModelApplicationVersion,
            // ExpectedRmaxCalculatorLogEntity, IsConcentrationAlwaysVisibleAsColorByOption and
            // AffinityRangeSeriesSettings rules are what let validation pass for those members
            // when no same-named source supplies them.
            mapperConfiguration.AssertConfigurationIsValid();
            // Creates the mapper from the configuration that has just passed validation. Only the
            // mapper is kept; the configuration object itself is not stored.
            _mapper = mapperConfiguration.CreateMapper();
        }
        
        /// <summary>
        /// Returns the whole map set as one configuration: the global null settings first, then the
        /// root and item-hierarchy pairs, then the six feature-area helpers, all writing into the
        /// same cfg. Include entries may name pairs that are registered later in the lambda or in a
        /// helper, because AutoMapper links included maps when the configuration is built, not when
        /// Include is called.
        /// </summary>
        private static MapperConfiguration CreateMapperConfiguration()
        {
            return new MapperConfiguration(cfg =>
            {
                // With this setting, a null collection on an old object stays null on the new one
                // instead of being replaced by an empty collection. Example: an old entity whose
                // list property is null converts to a target whose list is also null, so code that
                // reads converted evaluations must allow for null lists as well as empty ones.
                cfg.AllowNullCollections = true;
                // Lets a null source member produce a null target member, so optional sub-objects
                // that are absent in the stored data remain absent after conversion.
                cfg.AllowNullDestinationValues = true;
                
                // The root pair has no member rules. Every root member is matched by name and
                // nested members are mapped through the pairs registered below, so converting the
                // root depends on all of those pairs being present.
                cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationEntityRoot, 
                        Current.Evaluation.EvalEntity.EvaluationEntityRoot>()
                            ;

                // Registers the common item base and tells AutoMapper which derived pairs to pick
                // at runtime. When a member or collection element is typed as ItemEntityBase but
                // holds an old EvaluationEntity or EvaluationItemEntity, the mapper switches to
                // that derived pair and creates the derived current type. Without the Include it
                // would build only a base object and drop the derived members.
                cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.ItemEntityBase,
                        Current.Evaluation.EvalEntity.EvaluationCommon.ItemEntityBase>()
                    .Include<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationEntity,
                        Current.Evaluation.EvalEntity.EvaluationEntity>()
                    .Include<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.EvaluationItemEntity,
                        Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationItemEntity>();

                // The derived pair named in the Include above still needs its own registration:
                // Include only links pairs and does not create one.
                cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationEntity,
                    Current.Evaluation.EvalEntity.EvaluationEntity>();
                
                // Second level of the item hierarchy, which dispatches an EvaluationItemEntity
                // further to one of five item kinds. Example: a collection typed as ItemEntityBase
                // holding an old PlotEntity goes through the ItemEntityBase pair, then this pair,
                // then the PlotEntity pair in the plot helper, and yields a current PlotEntity
                // with all of its plot members mapped.
                cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.EvaluationItemEntity,
                        Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationItemEntity>()
                    .Include<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Concentration.ConcentrationEntity, 
                        Current.Evaluation.EvalEntity.Concentration.ConcentrationEntity>()
                    .Include<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EpitopeBinning.EpitopeBinningEntity,
                        Current.Evaluation.EvalEntity.EpitopeBinning.EpitopeBinningEntity>()
                    .Include<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.Settings.KineticsEntity, 
                        Current.Evaluation.EvalEntity.KineticsAffinity.Settings.KineticsEntity>()
                    .Include<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.PlotEntity,
                        Current.Evaluation.EvalEntity.Plot.PlotEntity>()
                    .Include<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Sensorgram.SensorgramEntity,
                        Current.Evaluation.EvalEntity.Sensorgram.SensorgramEntity>();

                // The helpers split registration by feature area. Each one only adds pairs to cfg
                // and none reads what another has added.
                EvaluationCommonMapperConfiguration(cfg);
                SensorgramMapperConfiguration(cfg);
                PlotMapperConfiguration(cfg);
                KineticsAffinityMapperConfiguration(cfg);
                ConcentrationMapperConfiguration(cfg);
                EpitopeBinningMapperConfiguration(cfg);
            });
        }

        /// <summary>
        /// Registers the pairs shared by several evaluation kinds: blank subtraction, chart
        /// settings, curve filters and grouping, injections, exports, templates, markers,
        /// sensorgram charts, tables, variable edits, remove ranges, expressions, report tool and
        /// machine-learning settings. It also holds the rules for several target-only members and
        /// the two custom enum conversions, one for filter keys and one for template messages.
        /// </summary>
        private static void EvaluationCommonMapperConfiguration(IMapperConfiguration cfg)
        {
            // Blank subtraction pairs copy by name. They are registered on their own so that any
            // member of these types, wherever it sits in the tree, has a pair to follow.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.BlankSubtraction.BlankDefinitionTypeKeyEntity,
                Current.Evaluation.EvalEntity.EvaluationCommon.BlankSubtraction.BlankDefinitionTypeKeyEntity>();
            // Unqualified target names such as this one resolve through the using aliases at the
            // top to the Current types, so the pair still maps old to current without the long
            // prefix.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.BlankSubtraction.BlankSubtractionSettingsEntity,
                BlankSubtractionSettingsEntity>();
            // Chart caption, settings and color choice pairs carry no member rules; each target
            // member must be matched by a same-named source member for validation to pass.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.ChartSettings.ChartCaptionEntity,
                Current.Evaluation.EvalEntity.EvaluationCommon.ChartSettings.ChartCaptionEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.ChartSettings.ChartSettingsEntity,
                ChartSettingsEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.ChartSettings.ColorByChoiceEntity,
                Current.Evaluation.EvalEntity.EvaluationCommon.ChartSettings.ColorByChoiceEntity>();
            // The filter itself is a plain pair. Its sections and their keys, which need special
            // handling, are registered next.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterEntity,
                CurveFilterEntity>();
            // Ignoring AlwaysPreselectOneFilterSectionItemKey means no source value is read for
            // it: the converted section keeps whatever value the Current type gives that member on
            // creation. The Ignore also excludes the member from the constructor's validation.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionEntity,
                    Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionEntity>()
                .ForMember(dest => dest.AlwaysPreselectOneFilterSectionItemKey, opts => opts.Ignore());  
                
            // Concentration key-value entries and section items are plain pairs. Their keys are
            // mapped through the polymorphic key chain registered next.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemConcentrationsKeyValueEntity,
                Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemConcentrationsKeyValueEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemEntity,
                Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemEntity>();
            // The filter key base dispatches to seven derived key kinds. A section item whose key
            // is, for example, an old CurveFilterSectionItemIntegerKeyEntity gets a current
            // integer key, not a bare base key. Each derived pair is registered just below, and
            // the enum key pair adds its own rule for Value.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemKeyEntity,
                    Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemKeyEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemConcentrationsKeyEntity,
                    Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemConcentrationsKeyEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemFloatKeyEntity,
                    Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemFloatKeyEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemIntegerKeyEntity,
                    Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemIntegerKeyEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemStringKeyEntity,
                    Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemStringKeyEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemEnumKeyEntity,
                    Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemEnumKeyEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemFlowCellKeyEntity,
                    Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemFlowCellKeyEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemBooleanKeyEntity,
                    Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemBooleanKeyEntity>();
            
            // The derived key pairs must each be registered, because the Include list above only
            // points at them. All of them except the enum key copy purely by name.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemConcentrationsKeyEntity,
                Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemConcentrationsKeyEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemFloatKeyEntity,
                Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemFloatKeyEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemIntegerKeyEntity,
                Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemIntegerKeyEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemStringKeyEntity,
                Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemStringKeyEntity>();
            // Value is converted by ConvertToTargetEnum instead of by name matching, because the
            // property can hold values of different enum types and the target type must be chosen
            // from the runtime type of each value. Example: an old key whose Value is an old
            // CurveTypeDal receives a current CurveTypeDal, while a Value of any enum outside the
            // five handled there makes mapping of that key throw.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemEnumKeyEntity,
                    Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemEnumKeyEntity>()
                .ForMember(dest => dest.Value, opts => opts.MapFrom(src => ConvertToTargetEnum(src.Value)));
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemFlowCellKeyEntity,
                Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemFlowCellKeyEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemBooleanKeyEntity,
                Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemBooleanKeyEntity>();
            // Curve group pairs copy by name. The grouping choices they refer to keep their kind
            // through the Include chain that follows.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveGrouping.CurveGroupEntity,
                CurveGroupEntity>();
            // Grouping choices form a three-level chain. This base includes
            // InjectionGroupingChoiceEntity, and that pair includes
            // UserDefinedVariableGroupingChoiceEntity in turn. An old user-defined variable choice
            // stored in a GroupingChoiceEntity member therefore passes through both Includes and
            // becomes the current user-defined variable choice rather than a base choice.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveGrouping.GroupingChoiceEntity,
                    Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping.GroupingChoiceEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveGrouping.InjectionGroupingChoiceEntity,
                    Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping.InjectionGroupingChoiceEntity>();
            // The grouping container is a plain pair; choices held in it are dispatched by the
            // chain around it.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveGrouping.GroupingEntity,
                Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping.GroupingEntity>();
            // Middle link of the grouping chain. It is both included by the base above and
            // includes the user-defined kind, so it needs its own Include to pass that kind on.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveGrouping.InjectionGroupingChoiceEntity,
                Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping.InjectionGroupingChoiceEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveGrouping.UserDefinedVariableGroupingChoiceEntity,
                    Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping.UserDefinedVariableGroupingChoiceEntity>();
            // The thumbnail axis, log axis and settings pairs are registered individually so that
            // any member of these types, at any depth, maps from old to current.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveGrouping.ThumbnailAxisSettingsEntity,
                Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping.ThumbnailAxisSettingsEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveGrouping.ThumbnailLogAxisSettingsEntity,
                Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping.ThumbnailLogAxisSettingsEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveGrouping.ThumbnailSettingsEntity,
                Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping.ThumbnailSettingsEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveGrouping.UserDefinedVariableGroupingChoiceEntity,
                Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping.UserDefinedVariableGroupingChoiceEntity>();

            // Injection identifier pairs. They copy by name and are registered once here, which
            // covers every place in the tree where members of these types occur.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveInjection.InjectionTypeAndIndexAndSubIndexEntity,
                Current.Evaluation.EvalEntity.EvaluationCommon.CurveInjection.InjectionTypeAndIndexAndSubIndexEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveInjection.InjectionTypeAndIndexAndSubInjectionEntity,
                Current.Evaluation.EvalEntity.EvaluationCommon.CurveInjection.InjectionTypeAndIndexAndSubInjectionEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveInjection.InjectionTypeAndIndexEntity,
                Current.Evaluation.EvalEntity.EvaluationCommon.CurveInjection.InjectionTypeAndIndexEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveInjection.VariableAndResponseInjectionsEntity,
                Current.Evaluation.EvalEntity.EvaluationCommon.CurveInjection.VariableAndResponseInjectionsEntity>();
            
            // Dashboard element GUI state copies by name with no rules, so any member added to the
            // Current type must have a same-named old member or validation fails.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Dashboard.DashboardElementGuiStateEntity,
                DashboardElementGuiStateEntity>();

            // The flow cell pair is named with full prefixes rather than an alias, but it still
            // maps old to current.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.DataEntities.FlowCellEntity,
                Current.Evaluation.EvalEntity.EvaluationCommon.DataEntities.FlowCellEntity>();
            
            // The export settings root is a plain pair. The export parts it holds map through the
            // polymorphic chain registered next.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportEntity,
                EvaluationExportEntity>();
            // Export parts dispatch to five derived kinds. One of them,
            // EvaluationExportEvaluationItemBaseEntity, is itself a base that the pair further
            // down splits into one export kind per evaluation item kind. An old
            // EvaluationExportPlotEntity held in a base-typed member therefore passes two Includes
            // before its own pair is used.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportBaseEntity,
                    Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportBaseEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportAuditTrailEntity,
                    Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportAuditTrailEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportEvaluationItemBaseEntity,
                    Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportEvaluationItemBaseEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportPropertiesEntity,
                    Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportPropertiesEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportReportPointTableEntity,
                    Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportReportPointTableEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportSolventCorrectionEntity,
                    Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportSolventCorrectionEntity>();
            // Leaf export pairs for audit trail, properties, report point table and solvent
            // correction. Each copies by name once the base chain has selected it.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportAuditTrailEntity,
                Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportAuditTrailEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportPropertiesEntity,
                Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportPropertiesEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportReportPointTableEntity,
                Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportReportPointTableEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportSolventCorrectionEntity,
                Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportSolventCorrectionEntity>();
            // Second level of the export chain. It offers one kind for each of the five item kinds
            // of the item hierarchy: concentration, epitope binning, kinetics and affinity, plot
            // and sensorgram.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportEvaluationItemBaseEntity,
                    Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportEvaluationItemBaseEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportConcentrationEntity,
                    Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportConcentrationEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportEpitopeBinningEntity,
                    Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportEpitopeBinningEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportKineticsAffinityEntity,
                    Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportKineticsAffinityEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportPlotEntity,
                    Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportPlotEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportSensorgramEntity,
                    Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportSensorgramEntity>();
            // Leaf pairs for the item-specific export kinds, each reached through the two-level
            // export chain above.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportConcentrationEntity,
                Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportConcentrationEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportEpitopeBinningEntity,
                Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportEpitopeBinningEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportKineticsAffinityEntity,
                Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportKineticsAffinityEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportPlotEntity,
                Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportPlotEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportSensorgramEntity,
                Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportSensorgramEntity>();
            // The export group selection is a plain pair used by the export settings.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportSettingsGroupSelectionEntity,
                Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportSettingsGroupSelectionEntity>();
            
            // Template messages copy by name. Their message type member goes through the custom
            // enum conversion registered next.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.EvaluationTemplate.EvaluationTemplateMessageEntity,
                Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationTemplate.EvaluationTemplateMessageEntity>();
            // ConvertUsing replaces member mapping entirely for this enum pair. The three named
            // messages are matched by name, so each keeps its meaning even if the two enums number
            // them differently, and any other value is cast by its underlying number. Example: old
            // WarningSystemMessage becomes current WarningSystemMessage through the third test,
            // while an old value that is none of the three and has underlying number 4 becomes
            // current value 4, whichever member there, if any, carries that number.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.EvaluationTemplate.EvaluationTemplateMessageTypeDal,
                    Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationTemplate.EvaluationTemplateMessageTypeDal>()
                .ConvertUsing(src => src == Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.EvaluationTemplate.EvaluationTemplateMessageTypeDal.ExceptionSystemMessage
                        ? Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationTemplate.EvaluationTemplateMessageTypeDal.ExceptionSystemMessage
                        : src == Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.EvaluationTemplate.EvaluationTemplateMessageTypeDal.InformationSystemMessage
                            ? Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationTemplate.EvaluationTemplateMessageTypeDal.InformationSystemMessage
                            : src == Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.EvaluationTemplate.EvaluationTemplateMessageTypeDal.WarningSystemMessage
                                ? Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationTemplate.EvaluationTemplateMessageTypeDal.WarningSystemMessage
                                : (Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationTemplate.EvaluationTemplateMessageTypeDal)src);

            // Marker assignment and definition pairs. Each single item and its collection wrapper
            // are registered separately so that both the wrapper and its elements have a pair.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.MarkerAssignment.MarkerAssignmentEntity,
                MarkerAssignmentEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.MarkerAssignment.MarkerAssignmentsEntity,
                MarkerAssignmentsEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.MarkerDefinitions.MarkerDefinitionEntity,
                MarkerDefinitionEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.MarkerDefinitions.MarkerDefinitionsEntity,
                MarkerDefinitionsEntity>();
            // The report point definition copies by name and is shared by the sensorgram chart and
            // table areas through members of this type.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.ReportPointDefinition.ReportPointDefinitionEntity,
                ReportPointDefinitionEntity>();
            // Sensorgram chart and chart settings pairs copy by name. Their alignment and report
            // point choice members use the pairs that follow.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.SensorgramChart.SensorgramChartEntity,
                SensorgramChartEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.SensorgramChart.SensorgramChartSettingsEntity,
                SensorgramChartSettingsEntity>();
            // Alignment details dispatch to injection or report point details, so a list typed as
            // the base keeps the kind of each element through conversion.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.AlignmentDetailEntity,
                    Current.Evaluation.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.AlignmentDetailEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.InjectionDetailEntity,
                    Current.Evaluation.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.InjectionDetailEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.ReportPointDetailEntity,
                    Current.Evaluation.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.ReportPointDetailEntity>();
            // Alignment container pairs. Elements typed as the detail base inside them use the
            // Include chain above.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.AlignmentEntity,
                Current.Evaluation.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.AlignmentEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.AlignmentsEntity,
                Current.Evaluation.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.AlignmentsEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.InjectionDetailEntity,
                Current.Evaluation.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.InjectionDetailEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.ReportPointDetailEntity,
                Current.Evaluation.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.ReportPointDetailEntity>();
            // Report point keys and show-report-point choices are plain pairs that the sensorgram
            // chart settings reach through their members.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.ReportPointKeyEntity,
                Current.Evaluation.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.ReportPointKeyEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.SensorgramChart.ShowReportPointSettings.ShowReportPointChoiceEntity,
                Current.Evaluation.EvalEntity.EvaluationCommon.SensorgramChart.ShowReportPointSettings.ShowReportPointChoiceEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.SensorgramChart.ShowReportPointSettings.ShowReportPointChoicesEntity,
                Current.Evaluation.EvalEntity.EvaluationCommon.SensorgramChart.ShowReportPointSettings.ShowReportPointChoicesEntity>();
            // Solvent correction curve and correction pairs copy by name and need no rules.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.SolventCorrection.SolventCorrectionCurveEntity,
                Current.Evaluation.EvalEntity.EvaluationCommon.SolventCorrection.SolventCorrectionCurveEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.SolventCorrection.SolventCorrectionEntity,
                SolventCorrectionEntity>();
            
            // Table columns and sort order are plain pairs. Column sources inside them are
            // dispatched by the CurveSourceEntity chain below.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Table.ColumnsEntity,
                Current.Evaluation.EvalEntity.EvaluationCommon.Table.ColumnsEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Table.SortOrderEntity,
                Current.Evaluation.EvalEntity.EvaluationCommon.Table.SortOrderEntity>();
            // The most widely used polymorphic base: columns and curve point sources from the
            // common table, sensorgram, concentration, plot, curve analysis, epitope binning and
            // BLS machine-learning areas all derive from CurveSourceEntity. Each Include makes the
            // mapper create the matching current source type for a base-typed member. The derived
            // pairs are registered in whichever helper owns that area, so a new source kind needs
            // both an Include here and a CreateMap in its helper.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Table.CurveSourceEntity,
                    Current.Evaluation.EvalEntity.EvaluationCommon.Table.CurveSourceEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Table.GeneralVariableSourceEntity,
                    Current.Evaluation.EvalEntity.EvaluationCommon.Table.GeneralVariableSourceEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Table.InjectVariableSourceEntity,
                    Current.Evaluation.EvalEntity.EvaluationCommon.Table.InjectVariableSourceEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Table.ReportPointSourceEntity,
                    Current.Evaluation.EvalEntity.EvaluationCommon.Table.ReportPointSourceEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Sensorgram.CurvePointSource.SubtractionCurvePointSourceEntity,
                    Current.Evaluation.EvalEntity.Sensorgram.CurvePointSource.SubtractionCurvePointSourceEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Table.UserDefinedVariableSourceEntity,
                    Current.Evaluation.EvalEntity.EvaluationCommon.Table.UserDefinedVariableSourceEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Concentration.ConcentrationColumnSourceEntity,
                    Current.Evaluation.EvalEntity.Concentration.ConcentrationColumnSourceEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.CurvePointSource.BoundaryValuesSourceEntity,
                    Current.Evaluation.EvalEntity.Plot.CurvePointSource.BoundaryValuesSourceEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.CurvePointSource.CurrentXValueSourceEntity,
                    Current.Evaluation.EvalEntity.Plot.CurvePointSource.CurrentXValueSourceEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.CurveAnalysis.Ec50ResultColumnEntity,
                    Current.Evaluation.EvalEntity.Plot.CurveAnalysis.Ec50ResultColumnEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.CurveAnalysis.Ec50SettingColumnEntity,
                    Current.Evaluation.EvalEntity.Plot.CurveAnalysis.Ec50SettingColumnEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EpitopeBinning.EpitopeBinningColumnSourceEntity,
                    Current.Evaluation.EvalEntity.EpitopeBinning.EpitopeBinningColumnSourceEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EpitopeBinning.EpitopeBinningHeatMapColumnSourceEntity,
                    Current.Evaluation.EvalEntity.EpitopeBinning.EpitopeBinningHeatMapColumnSourceEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.CurvePointSource.FormulaPointSourceEntity,
                    Current.Evaluation.EvalEntity.Plot.CurvePointSource.FormulaPointSourceEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.CurvePointSource.NormalizedCurveAnalysisSourceEntity,
                    Current.Evaluation.EvalEntity.Plot.CurvePointSource.NormalizedCurveAnalysisSourceEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.CurveAnalysis.PlaResultColumnEntity,
                    Current.Evaluation.EvalEntity.Plot.CurveAnalysis.PlaResultColumnEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.CurveAnalysis.PlaSettingsColumnEntity,
                    Current.Evaluation.EvalEntity.Plot.CurveAnalysis.PlaSettingsColumnEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.BlsMachineLearning.BlsMachineLearningCurveSourceEntity,
                    Current.Evaluation.EvalEntity.Plot.BlsMachineLearning.BlsMachineLearningCurveSourceEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EpitopeBinning.EpitopeBinningColumnSourceEntity,
                    Current.Evaluation.EvalEntity.EpitopeBinning.EpitopeBinningColumnSourceEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EpitopeBinning.EpitopeBinningHeatMapColumnSourceEntity,
                    Current.Evaluation.EvalEntity.EpitopeBinning.EpitopeBinningHeatMapColumnSourceEntity>();
            // Derived table source pairs for the common area. The other kinds included above are
            // registered by the plot, concentration, epitope binning and sensorgram helpers.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Table.GeneralVariableSourceEntity,
                Current.Evaluation.EvalEntity.EvaluationCommon.Table.GeneralVariableSourceEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Table.InjectVariableSourceEntity,
                Current.Evaluation.EvalEntity.EvaluationCommon.Table.InjectVariableSourceEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Table.ReportPointSourceEntity,
                Current.Evaluation.EvalEntity.EvaluationCommon.Table.ReportPointSourceEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Table.UserDefinedVariableSourceEntity,
                Current.Evaluation.EvalEntity.EvaluationCommon.Table.UserDefinedVariableSourceEntity>();
            
            // Variable edit pairs cover edited columns, concentration units, steps, injections and
            // chip spots. All copy by name, and each is registered so that nested members of these
            // types can be mapped.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.VariableEdit.ColumnDescriptionEntity,
                Current.Evaluation.EvalEntity.EvaluationCommon.VariableEdit.ColumnDescriptionEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.VariableEdit.EditedConcentrationUnitEntity,
                Current.Evaluation.EvalEntity.EvaluationCommon.VariableEdit.EditedConcentrationUnitEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.VariableEdit.EditedStepEntity,
                Current.Evaluation.EvalEntity.EvaluationCommon.VariableEdit.EditedStepEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.VariableEdit.EvaluationPropertiesChipSpotEntity,
                Current.Evaluation.EvalEntity.EvaluationCommon.VariableEdit.EvaluationPropertiesChipSpotEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.VariableEdit.InjectionDataEditEntity,
                Current.Evaluation.EvalEntity.EvaluationCommon.VariableEdit.InjectionDataEditEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.VariableEdit.InjectionEditEntity,
                Current.Evaluation.EvalEntity.EvaluationCommon.VariableEdit.InjectionEditEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.VariableEdit.StepEntity,
                Current.Evaluation.EvalEntity.EvaluationCommon.VariableEdit.StepEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.VariableEdit.VariableEditEntity,
                Current.Evaluation.EvalEntity.EvaluationCommon.VariableEdit.VariableEditEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.VariableEdit.UserDefinedVariableColumnEntity,
                Current.Evaluation.EvalEntity.EvaluationCommon.VariableEdit.UserDefinedVariableColumnEntity>();

            // Chart ranges copy by name. The ranges and curve sets inside them get the fixed
            // values set below.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.RemoveRanges.ChartRangesEntity,
                Current.Evaluation.EvalEntity.EvaluationCommon.RemoveRanges.ChartRangesEntity>();
            // UseValue sets BatchIndex to 0 regardless of the old range's data, so every converted
            // range carries that same index.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.RemoveRanges.RangeEntity,
                    Current.Evaluation.EvalEntity.EvaluationCommon.RemoveRanges.RangeEntity>()
                .ForMember(dest => dest.BatchIndex, opts => opts.UseValue(0));
            // Curves of removed ranges copy by name; their ranges go through the RangeEntity pair
            // above and so also get BatchIndex 0.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.RemoveRanges.RemoveRangesCurveEntity,
                Current.Evaluation.EvalEntity.EvaluationCommon.RemoveRanges.RemoveRangesCurveEntity>();
            // UseValue sets IsUndoSupported to false on every converted curve set, independent of
            // the old data.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.RemoveRanges.RemoveRangesCurveSetEntity,
                    Current.Evaluation.EvalEntity.EvaluationCommon.RemoveRanges.RemoveRangesCurveSetEntity>()
                .ForMember(dest => dest.IsUndoSupported, opts => opts.UseValue(false));

            // Expressions dispatch to four derived kinds. FourParameterExpressionEntity and
            // SecondDegreePolynomialEntity are reachable both from here and through the
            // ExpressionEntity pair below, so a value typed as either ExpressionBaseEntity or
            // ExpressionEntity is mapped to its own current derived type.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Expressions.ExpressionBaseEntity,
                    Current.Evaluation.EvalEntity.EvaluationCommon.Expressions.ExpressionBaseEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Expressions.ExpressionEntity,
                    Current.Evaluation.EvalEntity.EvaluationCommon.Expressions.ExpressionEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Expressions.LinearRegressionExpressionEntity,
                    Current.Evaluation.EvalEntity.EvaluationCommon.Expressions.LinearRegressionExpressionEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Expressions.FourParameterExpressionEntity,
                    Current.Evaluation.EvalEntity.EvaluationCommon.Expressions.FourParameterExpressionEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Expressions.SecondDegreePolynomialEntity,
                    Current.Evaluation.EvalEntity.EvaluationCommon.Expressions.SecondDegreePolynomialEntity>();
            // Expression bounds copy by name and are used by the expression kinds through their
            // members.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Expressions.ExpressionBoundsEntity,
                Current.Evaluation.EvalEntity.EvaluationCommon.Expressions.ExpressionBoundsEntity>();
            // ExpressionEntity is both a derived kind of the base above and a base of its own. It
            // needs this second Include list so that members typed directly as ExpressionEntity
            // still dispatch to the four-parameter and polynomial kinds.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Expressions.ExpressionEntity,
                    Current.Evaluation.EvalEntity.EvaluationCommon.Expressions.ExpressionEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Expressions.FourParameterExpressionEntity,
                    Current.Evaluation.EvalEntity.EvaluationCommon.Expressions.FourParameterExpressionEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Expressions.SecondDegreePolynomialEntity,
                    Current.Evaluation.EvalEntity.EvaluationCommon.Expressions.SecondDegreePolynomialEntity>();
            // Enum and parameter pairs for expressions carry no custom rule, unlike the filter key
            // and template message enums elsewhere in this helper.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Expressions.ExpressionMessageDal,
                Current.Evaluation.EvalEntity.EvaluationCommon.Expressions.ExpressionMessageDal>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Expressions.ExpressionParameterEntity,
                Current.Evaluation.EvalEntity.EvaluationCommon.Expressions.ExpressionParameterEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Expressions.FourParameterExpressionEntity,
                Current.Evaluation.EvalEntity.EvaluationCommon.Expressions.FourParameterExpressionEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Expressions.LinearRegressionExpressionEntity,
                Current.Evaluation.EvalEntity.EvaluationCommon.Expressions.LinearRegressionExpressionEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Expressions.ParameterFitTypeDal,
                Current.Evaluation.EvalEntity.EvaluationCommon.Expressions.ParameterFitTypeDal>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Expressions.SecondDegreePolynomialEntity,
                Current.Evaluation.EvalEntity.EvaluationCommon.Expressions.SecondDegreePolynomialEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Expressions.CustomLinearRegressionExpressionEntity,
                Current.Evaluation.EvalEntity.EvaluationCommon.Expressions.CustomLinearRegressionExpressionEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Expressions.ExponentialFourParameterExpressionEntity,
                Current.Evaluation.EvalEntity.EvaluationCommon.Expressions.ExponentialFourParameterExpressionEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Expressions.StandardFourParameterExpressionEntity,
                Current.Evaluation.EvalEntity.EvaluationCommon.Expressions.StandardFourParameterExpressionEntity>();
            // Custom expressions have their own Include chain with three derived kinds, so a
            // member typed as CustomExpressionEntity keeps the linear-regression, exponential or
            // standard four-parameter kind of its value.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Expressions.CustomExpressionEntity,
                    Current.Evaluation.EvalEntity.EvaluationCommon.Expressions.CustomExpressionEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Expressions.CustomLinearRegressionExpressionEntity,
                    Current.Evaluation.EvalEntity.EvaluationCommon.Expressions.CustomLinearRegressionExpressionEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Expressions.ExponentialFourParameterExpressionEntity,
                    Current.Evaluation.EvalEntity.EvaluationCommon.Expressions.ExponentialFourParameterExpressionEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Expressions.StandardFourParameterExpressionEntity,
                    Current.Evaluation.EvalEntity.EvaluationCommon.Expressions.StandardFourParameterExpressionEntity>();
            // Name-value pairs of expression parameters are a plain pair.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Expressions.ExpressionParameterNameValuePairEntity,
                Current.Evaluation.EvalEntity.EvaluationCommon.Expressions.ExpressionParameterNameValuePairEntity>();
            
            // ChartEntity is registered both as its own pair and as the derived kind of
            // SelectableItemEntity, so charts held in a selectable-item collection keep their
            // chart members.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.ReportTool.ChartEntity,
                Current.Evaluation.EvalEntity.EvaluationCommon.ReportTool.ChartEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.ReportTool.SelectableItemEntity,
                    Current.Evaluation.EvalEntity.EvaluationCommon.ReportTool.SelectableItemEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.ReportTool.ChartEntity,
                    Current.Evaluation.EvalEntity.EvaluationCommon.ReportTool.ChartEntity>();
            // Report tool table, item state, settings and method preview pairs all copy by name.
            // The preview section and parameter pairs let nested preview content map at every
            // level.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.ReportTool.TableEntity,
                Current.Evaluation.EvalEntity.EvaluationCommon.ReportTool.TableEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.ReportTool.EvaluationItemStateEntity,
                Current.Evaluation.EvalEntity.EvaluationCommon.ReportTool.EvaluationItemStateEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.ReportTool.ReportToolSettingsEntity,
                Current.Evaluation.EvalEntity.EvaluationCommon.ReportTool.ReportToolSettingsEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.ReportTool.ReportToolEntity,
                ReportToolEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.ReportTool.ReportToolMethodPreviewEntity,
                Current.Evaluation.EvalEntity.EvaluationCommon.ReportTool.ReportToolMethodPreviewEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.ReportTool.ReportToolMethodPreviewSectionEntity,
                Current.Evaluation.EvalEntity.EvaluationCommon.ReportTool.ReportToolMethodPreviewSectionEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.ReportTool.ReportToolMethodPreviewParameterEntity,
                Current.Evaluation.EvalEntity.EvaluationCommon.ReportTool.ReportToolMethodPreviewParameterEntity>();

            // Both target-only members are set regardless of the old settings' content. MapFrom
            // runs its lambda once for each mapped settings object, so each converted object gets
            // its own ClassificationInfoEntity with its own empty ClassificationNames list rather
            // than one shared instance, and PredictionModelApplicationVersion is set to 1 on all
            // of them.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.MachineLearning.MachineLearningSettingsEntity,
                    Current.Evaluation.EvalEntity.EvaluationCommon.MachineLearning.MachineLearningSettingsEntity>()
                .ForMember(dest => dest.ClassificationInfoEntity, 
                    opts => opts.MapFrom(src => new Current.Evaluation.EvalEntity.EvaluationCommon.MachineLearning.ClassificationInfoEntity
                    {
                        ClassificationNames = new List<Current.Evaluation.EvalEntity.EvaluationCommon.MachineLearning.ClassificationNameEntity>()
                    }))
                .ForMember(dest => dest.PredictionModelApplicationVersion, 
                    opts => opts.UseValue(1));
                    
        }

        /// <summary>
        /// Registers the plot item pairs: axes and boundaries, curve analysis with its EC50 and PLA
        /// kinds, plot point sources, ranking, report point adjustment and BLS machine learning.
        /// None of them needs a member rule; all copy by name and rely on the Include chains for
        /// the curve and model kinds.
        /// </summary>
        private static void PlotMapperConfiguration(IMapperConfiguration cfg)
        {
            // Axis settings, boundaries and injection metadata variables are plain pairs reached
            // through members of the plot entity.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.AxisSettingsEntity,
                Current.Evaluation.EvalEntity.Plot.AxisSettingsEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.AxisSettingEntity,
                Current.Evaluation.EvalEntity.Plot.AxisSettingEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.BoundariesEntity,
                Current.Evaluation.EvalEntity.Plot.BoundariesEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.BoundaryEntity,
                Current.Evaluation.EvalEntity.Plot.BoundaryEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.InjectMetadataVariableEntity,
                Current.Evaluation.EvalEntity.Plot.InjectMetadataVariableEntity>();
            // The plot item itself is a plain pair, selected at runtime through the
            // EvaluationItemEntity chain in the main configuration.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.PlotEntity,
                Current.Evaluation.EvalEntity.Plot.PlotEntity>();
            
            // Curve analysis curves and models each dispatch to EC50 and PLA kinds, so a plot
            // holding a mix of both keeps the kind of each element.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.CurveAnalysis.CurveAnalysisCurveEntity,
                    Current.Evaluation.EvalEntity.Plot.CurveAnalysis.CurveAnalysisCurveEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.CurveAnalysis.Ec50CurveEntity,
                    Current.Evaluation.EvalEntity.Plot.CurveAnalysis.Ec50CurveEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.CurveAnalysis.PlaCurveEntity,
                    Current.Evaluation.EvalEntity.Plot.CurveAnalysis.PlaCurveEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.CurveAnalysis.CurveAnalysisModelEntity,
                    Current.Evaluation.EvalEntity.Plot.CurveAnalysis.CurveAnalysisModelEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.CurveAnalysis.PlaModelEntity,
                    Current.Evaluation.EvalEntity.Plot.CurveAnalysis.PlaModelEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.CurveAnalysis.Ec50ModelEntity,
                    Current.Evaluation.EvalEntity.Plot.CurveAnalysis.Ec50ModelEntity>();
            // Curve analysis settings and the EC50 and PLA leaf pairs below copy by name. The
            // result and setting column pairs among them are also included from CurveSourceEntity,
            // so they serve both as table columns and as plot parts.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.CurveAnalysis.CurveAnalysisSettingsEntity,
                Current.Evaluation.EvalEntity.Plot.CurveAnalysis.CurveAnalysisSettingsEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.CurveAnalysis.Ec50CurveEntity,
                Current.Evaluation.EvalEntity.Plot.CurveAnalysis.Ec50CurveEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.CurveAnalysis.Ec50GroupEntity,
                Current.Evaluation.EvalEntity.Plot.CurveAnalysis.Ec50GroupEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.CurveAnalysis.Ec50ModelEntity,
                Current.Evaluation.EvalEntity.Plot.CurveAnalysis.Ec50ModelEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.CurveAnalysis.Ec50ResultColumnEntity,
                Current.Evaluation.EvalEntity.Plot.CurveAnalysis.Ec50ResultColumnEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.CurveAnalysis.Ec50ResultModelEntity,
                Current.Evaluation.EvalEntity.Plot.CurveAnalysis.Ec50ResultModelEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.CurveAnalysis.Ec50SettingColumnEntity,
                Current.Evaluation.EvalEntity.Plot.CurveAnalysis.Ec50SettingColumnEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.CurveAnalysis.PlaCurveEntity,
                Current.Evaluation.EvalEntity.Plot.CurveAnalysis.PlaCurveEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.CurveAnalysis.PlaModelEntity,
                Current.Evaluation.EvalEntity.Plot.CurveAnalysis.PlaModelEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.CurveAnalysis.PlaResultColumnEntity,
                Current.Evaluation.EvalEntity.Plot.CurveAnalysis.PlaResultColumnEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.CurveAnalysis.PlaResultModelEntity,
                Current.Evaluation.EvalEntity.Plot.CurveAnalysis.PlaResultModelEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.CurveAnalysis.PlaSettingsColumnEntity,
                Current.Evaluation.EvalEntity.Plot.CurveAnalysis.PlaSettingsColumnEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.CurveAnalysis.PlaSettingsModelEntity,
                Current.Evaluation.EvalEntity.Plot.CurveAnalysis.PlaSettingsModelEntity>();

            // This source pair is registered in the plot helper while being included from the
            // common CurveSourceEntity pair, and both registrations are needed for it to be
            // created as its own type.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.CurvePointSource.NormalizedCurveAnalysisSourceEntity, 
                Current.Evaluation.EvalEntity.Plot.CurvePointSource.NormalizedCurveAnalysisSourceEntity>();

            // Right axis, GUI state, variables and data labels are plain plot pairs.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.RightAxisSettingsEntity,
                Current.Evaluation.EvalEntity.Plot.RightAxisSettingsEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.PlotGuiStateEntity,
                Current.Evaluation.EvalEntity.Plot.PlotGuiStateEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.VariableEntity,
                Current.Evaluation.EvalEntity.Plot.VariableEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.DataLabelsEntity,
                Current.Evaluation.EvalEntity.Plot.DataLabelsEntity>();
            
            // Plot point source pairs, each of them one of the kinds included from
            // CurveSourceEntity.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.CurvePointSource.BoundaryValuesSourceEntity,
                Current.Evaluation.EvalEntity.Plot.CurvePointSource.BoundaryValuesSourceEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.CurvePointSource.CurrentXValueSourceEntity,
                Current.Evaluation.EvalEntity.Plot.CurvePointSource.CurrentXValueSourceEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.CurvePointSource.FormulaPointSourceEntity,
                Current.Evaluation.EvalEntity.Plot.CurvePointSource.FormulaPointSourceEntity>();
            
            // Ranking and report point adjustment pairs copy by name. Each table, row and entity
            // level is registered so that nested adjustment data maps completely.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.RankingCutOff.RankingEntity,
                Current.Evaluation.EvalEntity.Plot.RankingCutOff.RankingEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.ReportPointAdjustment.AdjustedModelBaseEntity,
                Current.Evaluation.EvalEntity.Plot.ReportPointAdjustment.AdjustedModelBaseEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.ReportPointAdjustment.AdjustmentForControlEntity,
                Current.Evaluation.EvalEntity.Plot.ReportPointAdjustment.AdjustmentForControlEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.ReportPointAdjustment.AdjustmentForControlTableEntity,
                Current.Evaluation.EvalEntity.Plot.ReportPointAdjustment.AdjustmentForControlTableEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.ReportPointAdjustment.AdjustmentForControlTableRowEntity,
                Current.Evaluation.EvalEntity.Plot.ReportPointAdjustment.AdjustmentForControlTableRowEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.ReportPointAdjustment.BlankSubtractionEntity,
                Current.Evaluation.EvalEntity.Plot.ReportPointAdjustment.BlankSubtractionEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.ReportPointAdjustment.BlankSubtractionTableEntity,
                Current.Evaluation.EvalEntity.Plot.ReportPointAdjustment.BlankSubtractionTableEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.ReportPointAdjustment.BlankSubtractionTableRowEntity,
                Current.Evaluation.EvalEntity.Plot.ReportPointAdjustment.BlankSubtractionTableRowEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.ReportPointAdjustment.ListItemControlTypeEntity,
                Current.Evaluation.EvalEntity.Plot.ReportPointAdjustment.ListItemControlTypeEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.ReportPointAdjustment.ReportPointAdjustmentEntity,
                Current.Evaluation.EvalEntity.Plot.ReportPointAdjustment.ReportPointAdjustmentEntity>();
            
            // BLS machine-learning enums, classification, curve source and settings pairs. The
            // curve source is another kind included from CurveSourceEntity.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.BlsMachineLearning.BlsCurveShapeDal,
                Current.Evaluation.EvalEntity.Plot.BlsMachineLearning.BlsCurveShapeDal>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.BlsMachineLearning.BlsClassificationTypesDal,
                Current.Evaluation.EvalEntity.Plot.BlsMachineLearning.BlsClassificationTypesDal>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.BlsMachineLearning.BlsClassificationEntity,
                Current.Evaluation.EvalEntity.Plot.BlsMachineLearning.BlsClassificationEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.BlsMachineLearning.BlsMachineLearningColumnTypeDal,
                Current.Evaluation.EvalEntity.Plot.BlsMachineLearning.BlsMachineLearningColumnTypeDal>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.BlsMachineLearning.BlsMachineLearningCurveSourceEntity,
                Current.Evaluation.EvalEntity.Plot.BlsMachineLearning.BlsMachineLearningCurveSourceEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.BlsMachineLearning.BlsMachineLearningEntity,
                Current.Evaluation.EvalEntity.Plot.BlsMachineLearning.BlsMachineLearningEntity>();
        }

        /// <summary>
        /// Registers the sensorgram item pairs plus curve and cycle subtraction, all copied by
        /// name. SubtractionCurvePointSourceEntity here is one of the kinds included from
        /// CurveSourceEntity in the common helper.
        /// </summary>
        private static void SensorgramMapperConfiguration(IMapperConfiguration cfg)
        {
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Sensorgram.ChartTabEntity,
                Current.Evaluation.EvalEntity.Sensorgram.ChartTabEntity>();
            // The sensorgram item pair is selected at runtime through the EvaluationItemEntity
            // chain, like the other item kinds.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Sensorgram.SensorgramEntity,
                Current.Evaluation.EvalEntity.Sensorgram.SensorgramEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Sensorgram.SensorgramGuiStateEntity,
                Current.Evaluation.EvalEntity.Sensorgram.SensorgramGuiStateEntity>();

            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Sensorgram.CurvePointSource.SubtractionCurvePointSourceEntity,
                Current.Evaluation.EvalEntity.Sensorgram.CurvePointSource.SubtractionCurvePointSourceEntity>();

            // Curve and cycle subtraction pairs live in this helper although the types belong to
            // the common area; the target of the first one resolves through its using alias.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveSubtraction.CurveSubtractionEntity, 
                CurveSubtractionEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveSubtraction.CycleSubtractionEntity, 
                Current.Evaluation.EvalEntity.EvaluationCommon.CurveSubtraction.CycleSubtractionEntity>();
        }

        /// <summary>
        /// Registers the kinetics and affinity pairs: blank subtraction, fits, parameters, quality
        /// control, result tables, settings and series machine learning. This helper holds the only
        /// reshaping of an old nested object and the only after-map logic, both on the series pair.
        /// </summary>
        private static void KineticsAffinityMapperConfiguration(IMapperConfiguration cfg)
        {
            // The target name resolves through the imported current KineticsAffinity
            // BlankSubtraction namespace.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.BlankSubtraction.KineticsAffinityBlankSubtractionSettingsEntity,
                KineticsAffinityBlankSubtractionSettingsEntity>();
            // Fit, fit result, fit settings and missing-parameter pairs. The series after-map
            // later searches the converted fit settings for the steady state Rmax parameter.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.FitModels.FitEntity,
                Current.Evaluation.EvalEntity.KineticsAffinity.FitModels.FitEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.FitModels.FitResultsEntity,
                Current.Evaluation.EvalEntity.KineticsAffinity.FitModels.FitResultsEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.FitModels.FitSettingsEntity,
                Current.Evaluation.EvalEntity.KineticsAffinity.FitModels.FitSettingsEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.FitModels.MissingParametersEntity,
                Current.Evaluation.EvalEntity.KineticsAffinity.FitModels.MissingParametersEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.FitModels.UValueResultsEntity,
                Current.Evaluation.EvalEntity.KineticsAffinity.FitModels.UValueResultsEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.FitModels.UValueResultsEntity,
                Current.Evaluation.EvalEntity.KineticsAffinity.FitModels.UValueResultsEntity>();
            // Parameter pairs for fitted, report and template parameters. Template parameter items
            // carry the Fit value that decides ConstantRmax in the series after-map.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.Parameters.FittedParameterItemEntity,
                Current.Evaluation.EvalEntity.KineticsAffinity.Parameters.FittedParameterItemEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.Parameters.ParameterEntity,
                Current.Evaluation.EvalEntity.KineticsAffinity.Parameters.ParameterEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.Parameters.ParameterFitOptionsEntity,
                Current.Evaluation.EvalEntity.KineticsAffinity.Parameters.ParameterFitOptionsEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.Parameters.ParameterIdentifierEntity,
                Current.Evaluation.EvalEntity.KineticsAffinity.Parameters.ParameterIdentifierEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.Parameters.ReportParameterCollectionEntity,
                Current.Evaluation.EvalEntity.KineticsAffinity.Parameters.ReportParameterCollectionEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.Parameters.ReportParameterItemEntity,
                Current.Evaluation.EvalEntity.KineticsAffinity.Parameters.ReportParameterItemEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.Parameters.TemplateParameterCollectionEntity,
                Current.Evaluation.EvalEntity.KineticsAffinity.Parameters.TemplateParameterCollectionEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.Parameters.TemplateParameterItemEntity,
                Current.Evaluation.EvalEntity.KineticsAffinity.Parameters.TemplateParameterItemEntity>();
            // Quality control results and the result table copy by name; result columns use the
            // chain registered next.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.QualityControl.QualityControlResultsEntity,
                Current.Evaluation.EvalEntity.KineticsAffinity.QualityControl.QualityControlResultsEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.ResultTable.ResultTableEntity,
                Current.Evaluation.EvalEntity.KineticsAffinity.ResultTable.ResultTableEntity>();
            // Result columns dispatch to eight derived kinds, so a result table keeps each
            // column's kind, for example a formula or machine-learning column, after conversion.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.ResultTable.ResultColumnEntity,
                    Current.Evaluation.EvalEntity.KineticsAffinity.ResultTable.ResultColumnEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.ResultTable.GeneralResultColumnEntity,
                    Current.Evaluation.EvalEntity.KineticsAffinity.ResultTable.GeneralResultColumnEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.ResultTable.InjectResultColumnEntity,
                    Current.Evaluation.EvalEntity.KineticsAffinity.ResultTable.InjectResultColumnEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.ResultTable.ParameterDefinitionColumnEntity,
                    Current.Evaluation.EvalEntity.KineticsAffinity.ResultTable.ParameterDefinitionColumnEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.ResultTable.QualityResultColumnEntity,
                    Current.Evaluation.EvalEntity.KineticsAffinity.ResultTable.QualityResultColumnEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.ResultTable.UValueColumnEntity,
                    Current.Evaluation.EvalEntity.KineticsAffinity.ResultTable.UValueColumnEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.ResultTable.UserDefinedVariableResultColumnEntity,
                    Current.Evaluation.EvalEntity.KineticsAffinity.ResultTable.UserDefinedVariableResultColumnEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.ResultTable.ResultTableFormulaColumnEntity,
                    Current.Evaluation.EvalEntity.KineticsAffinity.ResultTable.ResultTableFormulaColumnEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.ResultTable.MachineLearningResultColumnEntity,
                    Current.Evaluation.EvalEntity.KineticsAffinity.ResultTable.MachineLearningResultColumnEntity>();
            // Leaf result column pairs. The three ending in a lone semicolon have no member rules,
            // just like the single-line ones.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.ResultTable.GeneralResultColumnEntity,
                Current.Evaluation.EvalEntity.KineticsAffinity.ResultTable.GeneralResultColumnEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.ResultTable.InjectResultColumnEntity,
                Current.Evaluation.EvalEntity.KineticsAffinity.ResultTable.InjectResultColumnEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.ResultTable.ParameterDefinitionColumnEntity,
                Current.Evaluation.EvalEntity.KineticsAffinity.ResultTable.ParameterDefinitionColumnEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.ResultTable.QualityResultColumnEntity,
                    Current.Evaluation.EvalEntity.KineticsAffinity.ResultTable.QualityResultColumnEntity>()
                ;
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.ResultTable.UValueColumnEntity,
                Current.Evaluation.EvalEntity.KineticsAffinity.ResultTable.UValueColumnEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.ResultTable.UserDefinedVariableResultColumnEntity,
                    Current.Evaluation.EvalEntity.KineticsAffinity.ResultTable.UserDefinedVariableResultColumnEntity>()
                ;
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.ResultTable.ResultTableFormulaColumnEntity,
                    Current.Evaluation.EvalEntity.KineticsAffinity.ResultTable.ResultTableFormulaColumnEntity>()
                ;
            // Table templates and sort entries are plain pairs.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.ResultTable.ResultTableTemplate,
                Current.Evaluation.EvalEntity.KineticsAffinity.ResultTable.ResultTableTemplate>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.ResultTable.SortEntryEntity,
                Current.Evaluation.EvalEntity.KineticsAffinity.ResultTable.SortEntryEntity>();
            // Affinity range, constant Rmax, data label and curve settings pairs copy by name. The
            // old affinity range of a series is handled separately by the series pair.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.Settings.AffinityRangeAllSeriesSettingsEntity,
                Current.Evaluation.EvalEntity.KineticsAffinity.Settings.AffinityRangeAllSeriesSettingsEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.Settings.AffinityRangeEntity,
                Current.Evaluation.EvalEntity.KineticsAffinity.Settings.AffinityRangeEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.Settings.ConstantRmaxEntity,
                Current.Evaluation.EvalEntity.KineticsAffinity.Settings.ConstantRmaxEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.Settings.DataLabelsEntity,
                Current.Evaluation.EvalEntity.KineticsAffinity.Settings.DataLabelsEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.Settings.KinCurveEntity,
                Current.Evaluation.EvalEntity.KineticsAffinity.Settings.KinCurveEntity>();
            // The two target-only members get fixed values. MapFrom builds a new
            // ExpectedRmaxCalculatorLogEntity with its own empty LogEntries list for each
            // converted kinetics item, and IsConcentrationAlwaysVisibleAsColorByOption is false
            // for all of them.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.Settings.KineticsEntity,
                    Current.Evaluation.EvalEntity.KineticsAffinity.Settings.KineticsEntity>()
                .ForMember(dest => dest.ExpectedRmaxCalculatorLogEntity, 
                    opts => opts.MapFrom(src => new ExpectedRmaxCalculatorLogEntity
                    {
                        LogEntries = new List<ExpectedRmaxCalculatorLogEntryEntity>()
                    }))
                .ForMember(dest => dest.IsConcentrationAlwaysVisibleAsColorByOption,
                    opts => opts.UseValue(false));
            // GUI state, thumbnail settings, on/off rates and the sample curve collection are
            // plain pairs.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.Settings.KineticsGuiStateEntity,
                Current.Evaluation.EvalEntity.KineticsAffinity.Settings.KineticsGuiStateEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.Settings.KineticsThumbnailSettingsEntity,
                Current.Evaluation.EvalEntity.KineticsAffinity.Settings.KineticsThumbnailSettingsEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.Settings.OnOffRateEntity,
                Current.Evaluation.EvalEntity.KineticsAffinity.Settings.OnOffRateEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.Settings.SampleCurveCollectionEntity,
                Current.Evaluation.EvalEntity.KineticsAffinity.Settings.SampleCurveCollectionEntity>();
            // The old AffinityRange is not carried over by name. Its thirteen listed values are
            // copied into a new AffinityRangeSeriesSettingsEntity, and any other member of that
            // new type keeps the value it gets on creation. Two after-map steps then run in
            // registration order on the finished target series: the first may add
            // UserSelectionFromCurve, and the second aligns ConstantRmax with the steady state
            // Rmax fit. Both change only dest.MachineLearning.Classifications.Classifications.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.Settings.SeriesEntity, 
                    Current.Evaluation.EvalEntity.KineticsAffinity.Settings.SeriesEntity>()
                .ForSourceMember(src => src.AffinityRange, opts => opts.Ignore())
                .ForMember(dest => dest.AffinityRangeSeriesSettings, 
                    opts => opts.MapFrom(src => new AffinityRangeSeriesSettingsEntity
                    {
                        IsStandard = src.AffinityRange.IsStandard,
                        LowerBound = src.AffinityRange.LowerBound,
                        UpperBound = src.AffinityRange.UpperBound,
                        IsCustomValue = src.AffinityRange.IsCustomValue,
                        SelectedRelativePosition = src.AffinityRange.SelectedRelativePosition,
                        RelativePositionHighest = src.AffinityRange.RelativePositionHighest,
                        RelativePositionMedium = src.AffinityRange.RelativePositionMedium,
                        RelativePositionLowest = src.AffinityRange.RelativePositionLowest,
                        CompleteCurveSelection = src.AffinityRange.CompleteCurveSelection,
                        SelectedInjections = src.AffinityRange.SelectedInjections,
                        SelectionStartTime = src.AffinityRange.SelectionStartTime,
                        SelectionStartTimeFitStep = src.AffinityRange.SelectionStartTimeFitStep,
                        SelectionEndTime = src.AffinityRange.SelectionEndTime
                    }))
                .AfterMap((_, dest) =>
                {
                    // First after-map: a SelectedRelativePosition of 0 adds UserSelectionFromCurve
                    // to the series classifications. Example: an old series whose
                    // AffinityRange.SelectedRelativePosition is 0 has that value copied into
                    // AffinityRangeSeriesSettings above, so this test passes and the entry is
                    // added, while any other position leaves the list as mapped.
                    if (dest.AffinityRangeSeriesSettings != null && dest.AffinityRangeSeriesSettings.SelectedRelativePosition == 0)
                    {
                        // Each link of the machine-learning chain may be null. If any link is null
                        // there is no list to add to, and the step does nothing.
                        if (dest.MachineLearning?.Classifications?.Classifications != null)
                        {
                            // The Add runs without a Contains check, unlike the ConstantRmax step
                            // below.
                            dest.MachineLearning.Classifications.Classifications.Add(ClassificationTypeDal.UserSelectionFromCurve);
                        }
                    }
                })
                .AfterMap((_, dest) =>
                {
                    // Second after-map. It runs after the first, so the list it checks already
                    // holds any UserSelectionFromCurve entry added above. When the steady state
                    // Rmax parameter can be found, it makes ConstantRmax present if that parameter
                    // is fixed and absent otherwise.
                    var classifications = dest?.MachineLearning?.Classifications?.Classifications;
                    // Without a classifications list there is nothing to adjust, so the step
                    // returns before searching the fits.
                    if (classifications == null)
                    {
                        return;
                    }

                    // Finds the first fit whose Settings.Identifier equals "SteadyState", then the
                    // first template parameter in that fit named "Rmax", and reads that
                    // parameter's Fit. Both comparisons are ordinal and so case-sensitive, which
                    // means an identifier "steadystate" does not match. A null collection, fit,
                    // setting or item along the chain yields null rather than throwing.
                    var steadyStateRmaxFit = dest.FitCollection
                        ?.Find(f => string.Equals(f?.Settings?.Identifier, "SteadyState", StringComparison.Ordinal))
                        ?.Settings?.TemplateParameters?.Items
                        ?.Find(t => string.Equals(t?.Name, "Rmax", StringComparison.Ordinal))
                        ?.Fit;

                    // A missing steady state fit, a missing Rmax parameter, or an Rmax parameter
                    // whose Fit has no value all leave the classifications as mapped, including
                    // any ConstantRmax that the old series already had.
                    if (!steadyStateRmaxFit.HasValue)
                    {
                        return;
                    }

                    // Example: a steady state Rmax with Fit equal to ParameterFitDal.Fixed and a
                    // list without ConstantRmax gets that entry added. The same list with
                    // ConstantRmax already present is left unchanged, so this step adds at most
                    // one entry.
                    if (steadyStateRmaxFit == ParameterFitDal.Fixed)
                    {
                        if (!classifications.Contains(ClassificationTypeDal.ConstantRmax))
                        {
                            classifications.Add(ClassificationTypeDal.ConstantRmax);
                        }
                    }
                    else
                    {
                        // Any other Fit value removes ConstantRmax if it is present. The Contains
                        // test makes the step do nothing for a list that never held it.
                        if (classifications.Contains(ClassificationTypeDal.ConstantRmax))
                        {
                            classifications.Remove(ClassificationTypeDal.ConstantRmax);
                        }
                    }
                } );
            
            // Classification and machine-learning pairs. The Current ClassificationTypeDal
            // targeted here is the enum whose values the series after-map steps add and remove.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.MachineLearning.ClassificationTypeDal,
                Current.Evaluation.EvalEntity.KineticsAffinity.MachineLearning.ClassificationTypeDal>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.MachineLearning.SeriesClassificationsEntity,
                Current.Evaluation.EvalEntity.KineticsAffinity.MachineLearning.SeriesClassificationsEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.MachineLearning.SeriesMachineLearningEntity,
                Current.Evaluation.EvalEntity.KineticsAffinity.MachineLearning.SeriesMachineLearningEntity>();
            // The machine-learning result column pair is also reached through the
            // ResultColumnEntity Include chain above.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.ResultTable.MachineLearningResultColumnEntity,
                Current.Evaluation.EvalEntity.KineticsAffinity.ResultTable.MachineLearningResultColumnEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.ResultTable.MachineLearningColumnDal,
                Current.Evaluation.EvalEntity.KineticsAffinity.ResultTable.MachineLearningColumnDal>();
            // Visible acceptance state is a plain enum pair without a custom rule.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.Settings.VisibleAcceptanceStateDal,
                Current.Evaluation.EvalEntity.KineticsAffinity.Settings.VisibleAcceptanceStateDal>();
        }

        /// <summary>
        /// Registers the concentration item pairs, all copied by name: calibration curves and
        /// trends with their enum types, channel normalization, charts, groups, values and points.
        /// </summary>
        private static void ConcentrationMapperConfiguration(IMapperConfiguration cfg)
        {
            // The concentration item pair is selected at runtime through the EvaluationItemEntity
            // chain.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Concentration.ConcentrationEntity,
                Current.Evaluation.EvalEntity.Concentration.ConcentrationEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Concentration.CalibrationCurveEntity,
                Current.Evaluation.EvalEntity.Concentration.CalibrationCurveEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Concentration.CalibrationCurveTypeDal,
                Current.Evaluation.EvalEntity.Concentration.CalibrationCurveTypeDal>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Concentration.CalibrationExpressionTypeDal,
                Current.Evaluation.EvalEntity.Concentration.CalibrationExpressionTypeDal>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Concentration.CalibrationTrendCurveEntity,
                Current.Evaluation.EvalEntity.Concentration.CalibrationTrendCurveEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Concentration.CalibrationTrendEntity,
                Current.Evaluation.EvalEntity.Concentration.CalibrationTrendEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Concentration.CalibrationTrendTypeDal,
                Current.Evaluation.EvalEntity.Concentration.CalibrationTrendTypeDal>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Concentration.ChannelNormalizationEntity,
                Current.Evaluation.EvalEntity.Concentration.ChannelNormalizationEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Concentration.ChannelNormalizationFactorEntity,
                Current.Evaluation.EvalEntity.Concentration.ChannelNormalizationFactorEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Concentration.ConcentrationChartEntity,
                Current.Evaluation.EvalEntity.Concentration.ConcentrationChartEntity>();
            // This column source is one of the kinds included from CurveSourceEntity in the common
            // helper, and it is registered here to complete that link.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Concentration.ConcentrationColumnSourceEntity,
                Current.Evaluation.EvalEntity.Concentration.ConcentrationColumnSourceEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Concentration.ConcentrationGroupEntity,
                Current.Evaluation.EvalEntity.Concentration.ConcentrationGroupEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Concentration.ConcentrationGroupingModeDal,
                Current.Evaluation.EvalEntity.Concentration.ConcentrationGroupingModeDal>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Concentration.ConcentrationGuiStateEntity,
                Current.Evaluation.EvalEntity.Concentration.ConcentrationGuiStateEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Concentration.ConcentrationValueEntity,
                Current.Evaluation.EvalEntity.Concentration.ConcentrationValueEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Concentration.ConcentrationValueTypeDal,
                Current.Evaluation.EvalEntity.Concentration.ConcentrationValueTypeDal>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Concentration.MeasuredValueTypeDal,
                Current.Evaluation.EvalEntity.Concentration.MeasuredValueTypeDal>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Concentration.PointEntity,
                Current.Evaluation.EvalEntity.Concentration.PointEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Concentration.PointResultsEntity,
                Current.Evaluation.EvalEntity.Concentration.PointResultsEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Concentration.TrendPointEntity,
                Current.Evaluation.EvalEntity.Concentration.TrendPointEntity>();
        }

        /// <summary>
        /// Registers the epitope binning item pairs, all copied by name: curve subtraction with
        /// blank injections, assignable injections, bin charts and settings, column sources, GUI
        /// state, heat map and sensorgram groups.
        /// </summary>
        private static void EpitopeBinningMapperConfiguration(IMapperConfiguration cfg)
        {
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EpitopeBinning.CurveSubtraction.BlankInjectionEntity,
                Current.Evaluation.EvalEntity.EpitopeBinning.CurveSubtraction.BlankInjectionEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EpitopeBinning.CurveSubtraction.EpitopeBinningCurveSubtractionEntity,
                Current.Evaluation.EvalEntity.EpitopeBinning.CurveSubtraction.EpitopeBinningCurveSubtractionEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EpitopeBinning.EpitopeBinningAssignableInjectionsEntity,
                Current.Evaluation.EvalEntity.EpitopeBinning.EpitopeBinningAssignableInjectionsEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EpitopeBinning.EpitopeBinningBinChartEntity,
                Current.Evaluation.EvalEntity.EpitopeBinning.EpitopeBinningBinChartEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EpitopeBinning.EpitopeBinningBinSettingsEntity,
                Current.Evaluation.EvalEntity.EpitopeBinning.EpitopeBinningBinSettingsEntity>();
            // Both epitope binning column sources are kinds included from CurveSourceEntity, and
            // these pairs are the ones that Include selects.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EpitopeBinning.EpitopeBinningColumnSourceEntity,
                Current.Evaluation.EvalEntity.EpitopeBinning.EpitopeBinningColumnSourceEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EpitopeBinning.EpitopeBinningHeatMapColumnSourceEntity,
                Current.Evaluation.EvalEntity.EpitopeBinning.EpitopeBinningHeatMapColumnSourceEntity>();
            // The epitope binning item pair is selected at runtime through the
            // EvaluationItemEntity chain.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EpitopeBinning.EpitopeBinningEntity,
                Current.Evaluation.EvalEntity.EpitopeBinning.EpitopeBinningEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EpitopeBinning.EpitopeBinningGuiStateEntity,
                Current.Evaluation.EvalEntity.EpitopeBinning.EpitopeBinningGuiStateEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EpitopeBinning.EpitopeBinningHeatMapEntity,
                Current.Evaluation.EvalEntity.EpitopeBinning.EpitopeBinningHeatMapEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EpitopeBinning.EpitopeBinningSensorgramEntity,
                Current.Evaluation.EvalEntity.EpitopeBinning.EpitopeBinningSensorgramEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EpitopeBinning.EpitopeBinningSensorgramGroupEntity,
                Current.Evaluation.EvalEntity.EpitopeBinning.EpitopeBinningSensorgramGroupEntity>();

        }

        /// <summary>
        /// Public entry point of the converter contract. It forwards the Version19 root to the
        /// private mapping method and returns the newly built Current root.
        /// </summary>
        public Current.Evaluation.EvalEntity.EvaluationEntityRoot Convert(Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationEntityRoot source)
        {
            return MapEvalEntityRootSourceToTarget(source);
        }

        /// <summary>
        /// Wraps the single mapper call, so every conversion goes through the configuration
        /// validated in the constructor.
        /// </summary>
        private Current.Evaluation.EvalEntity.EvaluationEntityRoot MapEvalEntityRootSourceToTarget(
            Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationEntityRoot sourceVersionEvaluationEntityRoot)
        {
            // Map infers the source pair from the runtime type of the argument and builds the
            // target through the root pair, following nested members through every registered pair
            // and Include.
            return _mapper.Map<Current.Evaluation.EvalEntity.EvaluationEntityRoot>(sourceVersionEvaluationEntityRoot);
        }

        /// <summary>
        /// Picks the target enum from the runtime type of a boxed old enum value. Five old enum
        /// families are recognised, and each is turned into its Current counterpart and returned
        /// boxed as Enum; anything else throws.
        /// </summary>
        private static Enum ConvertToTargetEnum(Enum src)
        {
            // Each test is a type pattern. It succeeds only when src is a boxed value of that
            // exact old enum type and binds it to a typed local. A null src fails every test and
            // reaches the throw.
            if (src is Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Enums.ControlTypeDal controlTypeDal)
            {
                // Hands the typed old value to EnumConverter.MapByNameFast with the matching
                // Current enum as the target type, and returns the result boxed as Enum so it can
                // be stored in the key's Value.
                return EnumConverter.MapByNameFast<Current.Evaluation.EvalEntity.EvaluationCommon.Enums.ControlTypeDal>(controlTypeDal);
            }
            
            if (src is Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Enums.SensorgramTypeDal sensorgramTypeDal)
            {
                // Same pattern for the sensorgram type family: the old value is converted with the
                // Current SensorgramTypeDal as target.
                return EnumConverter.MapByNameFast<Current.Evaluation.EvalEntity.EvaluationCommon.Enums.SensorgramTypeDal>(sensorgramTypeDal);
            }

            if (src is Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Enums.StepPurposeTypeDal stepPurposeTypeDal)
            {
                // Same pattern for the step purpose family, targeting the Current
                // StepPurposeTypeDal.
                return EnumConverter.MapByNameFast<Current.Evaluation.EvalEntity.EvaluationCommon.Enums.StepPurposeTypeDal>(stepPurposeTypeDal);
            }

            if (src is Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Enums.CurveTypeDal curveTypeDal)
            {
                // Same pattern for the curve type family, targeting the Current CurveTypeDal.
                return EnumConverter.MapByNameFast<Current.Evaluation.EvalEntity.EvaluationCommon.Enums.CurveTypeDal>(curveTypeDal);
            }

            if (src is Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Enums.FlowChannelTypeDal flowChannelTypeDal)
            {
                // Last recognised family, the flow channel type, which targets the Current
                // FlowChannelTypeDal.
                return EnumConverter.MapByNameFast<Current.Evaluation.EvalEntity.EvaluationCommon.Enums.FlowChannelTypeDal>(flowChannelTypeDal);
            }

            // Reached for any enum type other than the five old ones above, including the Current
            // types themselves, and for null. Example: a Value that holds an old enum from another
            // namespace throws here, and mapping of the containing filter key fails with it.
            throw new ArgumentException("not supported enum", nameof(src));
        }
    }
}
