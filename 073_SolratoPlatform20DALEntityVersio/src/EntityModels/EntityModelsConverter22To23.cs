/*
 * Converts entity objects of the version 2.2 data model into the types of the Models namespace
 * with AutoMapper. The constructor builds one mapper configuration, validates it and keeps the
 * resulting IMapper. The type maps come from a chain of static configurator classes, one map per
 * old-to-new entity pair. The four public Map overloads are the entry points, and the nested
 * members of their results are converted through the other maps registered here. Destination
 * members without a source are either ignored or set to a constant false.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Conversion.EntityModels
{
    using Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version2_2.Models;
    using global::AutoMapper;
    using Models = Solrato.Platform20.DAL.Entity.Models;
    using Version2_2 = Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version2_2;

    /// <summary>
    /// An instance is ready to use as soon as it is built, and it can serve any number of Map calls
    /// with the same configuration.
    /// </summary>
    public class EntityModelsConverter22To23
    {
        #region Constructors

        /// <summary>
        /// Validation runs here, so a destination member that is neither matched by name nor
        /// configured makes the constructor throw, not a later Map call.
        /// </summary>
        public EntityModelsConverter22To23()
        {
            // Every map must be registered inside this callback, because the configuration is
            // fixed once the MapperConfiguration is built.
            var configuration = new MapperConfiguration(c =>
            {
                // With this option, a null collection on an old entity stays null on the new
                // entity instead of becoming an empty collection.
                c.AllowNullCollections = true;
                // With this option, null source values are written as null to the destination
                // instead of being replaced by default objects.
                c.AllowNullDestinationValues = true;
                // Destination objects are then created through parameterless construction and
                // filled property by property, never through a constructor that takes arguments.
                c.DisableConstructorMapping();

                // Adds every entity map from the configurator classes below before the
                // configuration is checked.
                MapperConfigurator.CreateMapperConfiguration(c);
            });

            // Check the configuration validity
            configuration.AssertConfigurationIsValid();

            // The mapper is kept in a readonly field, so every Map call on this instance uses this
            // one validated configuration.
            _mapper = configuration.CreateMapper();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Converts a run together with whatever nested objects its registered maps reach. The
        /// run's PublishedVersion, Features and published procedure members are ignored by the Run
        /// map, so they stay at their defaults.
        /// </summary>
        public Models.Run Map(Version2_2.Models.Run source)
        {
            return _mapper.Map<Models.Run>(source);
        }

        /// <summary>
        /// The resulting evaluation always has IsImported set to false by the Evaluation map.
        /// </summary>
        public Models.Evaluation Map(Version2_2.Models.Evaluation source)
        {
            return _mapper.Map<Models.Evaluation>(source);
        }

        /// <summary>
        /// Features, FilePath and the two service-mode flags are ignored by the MethodTemplate map,
        /// so they keep their defaults on the result, while IsImported is always false.
        /// </summary>
        public Models.MethodTemplate Map(Version2_2.Models.MethodTemplate source)
        {
            return _mapper.Map<Models.MethodTemplate>(source);
        }

        /// <summary>
        /// FeatureValues is ignored by the EvaluationTemplate map and stays at its default on the
        /// result, while IsImported is always false.
        /// </summary>
        public Models.EvaluationTemplate Map(Version2_2.Models.EvaluationTemplate source)
        {
            return _mapper.Map<Models.EvaluationTemplate>(source);
        }

        #endregion

        #region Private Fields

        /// <summary>
        /// Built once in the constructor and shared by all four Map overloads.
        /// </summary>
        private readonly IMapper _mapper;

        #endregion

        #region Private Classes

        /// <summary>
        /// Splits the registrations into two groups. Each group only adds maps to the same
        /// configuration object, so the order of the calls does not change the result.
        /// </summary>
        private static class MapperConfigurator
        {
            #region Methods

            public static void CreateMapperConfiguration(IMapperConfiguration c)
            {
                MapperConfiguratorAtoF.CreateMapperConfiguration(c);
                MapperConfiguratorItoX.CreateMapperConfiguration(c);
            }

            #endregion
        }

        /// <summary>
        /// Registers the maps for the entity types in the first group of the split.
        /// </summary>
        private static class MapperConfiguratorAtoF
        {
            #region Methods

            public static void CreateMapperConfiguration(IMapperConfiguration c)
            {
                CreateMapperConfigurationForClassesAtoB(c);
                CreateMapperConfigurationForClassesCtoC(c);
                CreateMapperConfigurationForClassesDtoF(c);
            }

            private static void CreateMapperConfigurationForClassesAtoB(IMapperConfiguration c)
            {
                // Ignore leaves a destination member at its default and also keeps
                // AssertConfigurationIsValid from reporting it as unmapped. UseValue(false) writes
                // the constant false to IsImported for every converted record.
                c.CreateMap<ActivityHistory, Models.ActivityHistory>()
                    .ForMember(target => target.IsImported, opt => opt.UseValue(false))
                    .ForMember(target => target.Chip, opt => opt.Ignore())
                    .ForMember(target => target.NewChip, opt => opt.Ignore())
                    .ForMember(target => target.ActionHistoryRuns, opt => opt.Ignore());

                c.CreateMap<AllowedClientVersion, Models.AllowedClientVersion>();

                c.CreateMap<Axistype, Models.Axistype>();

                // Only the collection members listed below are ignored, so a converted user keeps
                // its remaining matching members and starts with all of these collections at their
                // defaults.
                c.CreateMap<SolratoUser, Models.SolratoUser>()
                    .ForMember(target => target.EvaluationDatasModifiedBy, opt => opt.Ignore())
                    .ForMember(target => target.EvaluationDatasCreatedBy, opt => opt.Ignore())
                    .ForMember(target => target.EvaluationProtectedDatasModifiedBy, opt => opt.Ignore())
                    .ForMember(target => target.EvaluationProtectedDatasCreatedBy, opt => opt.Ignore())
                    .ForMember(target => target.PublishedMethodTemplatesCreatedBy, opt => opt.Ignore())
                    .ForMember(target => target.PublishedEvaluationTemplatesCreatedBy, opt => opt.Ignore())
                    .ForMember(target => target.PublishedMethodTemplatesModifiedBy, opt => opt.Ignore())
                    .ForMember(target => target.PublishedEvaluationTemplatesModifiedBy, opt => opt.Ignore())
                    .ForMember(target => target.PublishedVersions, opt => opt.Ignore())
                    .ForMember(target => target.SignatureConfigs, opt => opt.Ignore())
                    .ForMember(target => target.SignaturesSignedBy, opt => opt.Ignore())
                    .ForMember(target => target.ActionHistoryFilters, opt => opt.Ignore())
                    .ForMember(target => target.SupportedInstrumentTypes, opt => opt.Ignore());
            }

            private static void CreateMapperConfigurationForClassesCtoC(IMapperConfiguration c)
            {
                // Ignores the activity-history and action-history collections, so a converted chip
                // carries none of these related records.
                c.CreateMap<Chip, Models.Chip>()
                    .ForMember(target => target.ActivityHistories, opt => opt.Ignore())
                    .ForMember(target => target.ActionHistoryIgnoredReminders, opt => opt.Ignore())
                    .ForMember(target => target.ActionHistoryUserDefines, opt => opt.Ignore())
                    .ForMember(target => target.NewChipActivityHistories, opt => opt.Ignore());

                c.CreateMap<ChipSpot, Models.ChipSpot>();

                c.CreateMap<Curve, Models.Curve>()
                    .ForMember(target => target.ResponseReadings, opt => opt.Ignore());

                c.CreateMap<CurveMetaData, Models.CurveMetaData>();

                // Locked is ignored, so each converted cycle keeps the default of the destination
                // type for that member.
                c.CreateMap<Cycle, Models.Cycle>()
                    .ForMember(target => target.Locked, opt => opt.Ignore());

                c.CreateMap<CycleEvent, Models.CycleEvent>();

                c.CreateMap<CycleMetaData, Models.CycleMetaData>();
            }

            private static void CreateMapperConfigurationForClassesDtoF(IMapperConfiguration c)
            {
                c.CreateMap<DbVersion, Models.DbVersion>();

                c.CreateMap<DetectorRead, Models.DetectorRead>();

                // The integer value arrays are ignored and stay at their defaults, while the other
                // members of Dip are copied by name.
                c.CreateMap<Dip, Models.Dip>()
                    .ForMember(target => target.YValuesInteger, opt => opt.Ignore())
                    .ForMember(target => target.XValuesInteger, opt => opt.Ignore());

                c.CreateMap<DipWarning, Models.DipWarning>();

                // This map is used directly by the public Map overload for evaluations and also
                // for any evaluation nested in a converted run.
                c.CreateMap<Evaluation, Models.Evaluation>()
                    .ForMember(target => target.IsImported, opt => opt.UseValue(false));

                c.CreateMap<EvaluationData, Models.EvaluationData>()
                    .ForMember(target => target.VersionDraftComment, opt => opt.Ignore())
                    .ForMember(target => target.AuditTrailEvaluations, opt => opt.Ignore());

                c.CreateMap<EvaluationDataVersion, Models.EvaluationDataVersion>()
                    .ForMember(target => target.AuditTrailEvaluationVersions, opt => opt.Ignore());

                c.CreateMap<EvaluationTemplate, Models.EvaluationTemplate>()
                    .ForMember(target => target.FeatureValues, opt => opt.Ignore())
                    .ForMember(target => target.IsImported, opt => opt.UseValue(false));

                c.CreateMap<EvaluationTemplateVersion, Models.EvaluationTemplateVersion>();

                c.CreateMap<FeatureForEvaluation, Models.FeatureForEvaluation>();

                c.CreateMap<FeatureMethodTemplateVersion, Models.FeatureMethodTemplateVersion>();

                // Both parent links and the child list are ignored, so the folder hierarchy is not
                // rebuilt through these members during conversion. IsExpanded is forced to false,
                // so every converted folder starts collapsed.
                c.CreateMap<Folder, Models.Folder>()
                    .ForMember(target => target.NormalChildFolders, opt => opt.Ignore())
                    .ForMember(target => target.NormalParentFolder, opt => opt.Ignore())
                    .ForMember(target => target.IsExpanded, opt => opt.UseValue(false))
                    .ForMember(target => target.ParentFolder, opt => opt.Ignore());
            }

            #endregion
        }

        /// <summary>
        /// Registers the maps for the entity types in the second group of the split.
        /// </summary>
        private static class MapperConfiguratorItoX
        {
            #region Methods

            public static void CreateMapperConfiguration(IMapperConfiguration c)
            {
                CreateMapperConfigurationForClassesItoI(c);
                CreateMapperConfigurationForClassesMtoS(c);
                CreateMapperConfigurationForClassesRtoX(c);
            }

            private static void CreateMapperConfigurationForClassesItoI(IMapperConfiguration c)
            {
                c.CreateMap<InstrumentTypeMethodTemplate, Models.InstrumentTypeMethodTemplate>();

                c.CreateMap<InstrumentTypeMethodTemplateVersion, Models.InstrumentTypeMethodTemplateVersion>();

                c.CreateMap<Ifc, Models.Ifc>();
                
                // Every converted inject record gets PauseResumeStopped set to false, whatever the
                // old record held.
                c.CreateMap<InjectData, Models.InjectData>()
                    .ForMember(target => target.PauseResumeStopped, opt => opt.UseValue(false));

                c.CreateMap<InjectMetaData, Models.InjectMetaData>();
                
                c.CreateMap<Instrument, Models.Instrument>()
                    .ForMember(target => target.ActionHistoryIgnoredReminders, opt => opt.Ignore())
                    .ForMember(target => target.ActionHistoryUserDefines, opt => opt.Ignore());

            }

            private static void CreateMapperConfigurationForClassesMtoS(IMapperConfiguration c)
            {
                c.CreateMap<Marker, Models.Marker>();

                c.CreateMap<MarkerTemplate, Models.MarkerTemplate>();

                c.CreateMap<MarkerTemplateLastUsed, Models.MarkerTemplateLastUsed>();

                // This map serves the public Map overload for method templates and any method
                // template reached through other maps.
                c.CreateMap<MethodTemplate, Models.MethodTemplate>()
                    .ForMember(target => target.Features, opt => opt.Ignore())
                    .ForMember(target => target.FilePath, opt => opt.Ignore())
                    .ForMember(target => target.IsServiceModeRequiredToRun, opt => opt.Ignore())
                    .ForMember(target => target.IsServiceModeRequiredToView, opt => opt.Ignore())
                    .ForMember(target => target.IsImported, opt => opt.UseValue(false));

                c.CreateMap<MethodTemplateVersion, Models.MethodTemplateVersion>();

                c.CreateMap<PublishedProcedure, Models.PublishedProcedure>();

                // Same handling as for Folder: the hierarchy links are ignored and IsExpanded is
                // set to false.
                c.CreateMap<PublishedFolder, Models.PublishedFolder>()
                    .ForMember(target => target.NormalChildFolders, opt => opt.Ignore())
                    .ForMember(target => target.PublishedParentFolder, opt => opt.Ignore())
                    .ForMember(target => target.IsExpanded, opt => opt.UseValue(false))
                    .ForMember(target => target.ParentFolder, opt => opt.Ignore());

                // PublishedVersionStatus and EffectiveDateDisplayValue are ignored, so they keep
                // their defaults on each converted published version.
                c.CreateMap<PublishedVersion, Models.PublishedVersion>()
                    .ForMember(target => target.PublishedVersionStatus, opt => opt.Ignore())
                    .ForMember(target => target.EffectiveDateDisplayValue, opt => opt.Ignore());
            }

            private static void CreateMapperConfigurationForClassesRtoX(IMapperConfiguration c)
            {
                c.CreateMap<ReportPoint, Models.ReportPoint>();

                // This map serves the public Map overload for runs.
                // TransientMethodTemplateDoNotAccessDirectly is ignored along with the
                // published-procedure and feature members.
                c.CreateMap<Run, Models.Run>()
                    .ForMember(target => target.PublishedVersion, opt => opt.Ignore())
                    .ForMember(target => target.PublishedProcedureId, opt => opt.Ignore())
                    .ForMember(target => target.PublishedProcedureVersion, opt => opt.Ignore())
                    .ForMember(target => target.Features, opt => opt.Ignore())
                    .ForMember(target => target.TransientMethodTemplateDoNotAccessDirectly, opt => opt.Ignore());

                c.CreateMap<ReferenceFlowCellMapping, Models.ReferenceFlowCellMapping>();

                c.CreateMap<RunMetaData, Models.RunMetaData>();

                c.CreateMap<RunType, Models.RunType>()
                    .ForMember(target => target.ActionHistoryIgnoredReminders, opt => opt.Ignore());

                c.CreateMap<Spot, Models.Spot>();

                c.CreateMap<TimeCorrection, Models.TimeCorrection>();

                // The fully qualified name is needed here, because inside this namespace the
                // simple name Version would resolve to the Version namespace segment rather than
                // to the entity type.
                c.CreateMap<Version2_2.Models.Version, Models.Version>()
                    .ForMember(target => target.EvaluationDatas, opt => opt.Ignore())
                    .ForMember(target => target.EvaluationProtectedDatas, opt => opt.Ignore())
                    .ForMember(target => target.PublishedMethodTemplates, opt => opt.Ignore())
                    .ForMember(target => target.PublishedEvaluationTemplates, opt => opt.Ignore())
                    .ForMember(target => target.PublishedVersions, opt => opt.Ignore());

                // XDeltaValue is copied member by member by name, with no configured exceptions.
                c.CreateMap<XDeltaValue, Models.XDeltaValue>();
            }

            #endregion
        }

        #endregion
    }
}
