/*
 * Converts version 1.1 entity objects into version 2.0 entity objects with AutoMapper. The
 * constructor builds one configuration from the nested configurator classes, validates it and
 * keeps the resulting mapper, which the four Map overloads then share. Each registered map copies
 * members that match by name. Members listed with Ignore are left at their default value, and some
 * members are set to fixed true or false values. The evaluation map also runs an after-map step
 * that builds a separate EvaluationData record from fields of the 1.1 evaluation.
 */
using AutoMapper;
using Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_1.Models;

using IncOldRun = Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_1.Models.Run;
using IncOldEvaluation = Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_1.Models.Evaluation;
using IncOldMethodTemplate = Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_1.Models.MethodTemplate;
using IncOldEvaluationTemplate = Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_1.Models.EvaluationTemplate;

namespace Solrato.Platform20.DAL.Entity.Version.Conversion.EntityModels
{
    /// <summary>
    /// Convert method to convert the old entity models to the new one.
    /// </summary>
    public class EntityModelsConverter11To20
    {
        /// <summary>
        /// Built once in the constructor and then only read, so every Map call uses the same
        /// validated configuration.
        /// </summary>
        private readonly IMapper _mapper;

        /// <summary>
        /// CTor initializing the configuration only once.
        /// </summary>
        public EntityModelsConverter11To20()
        {
            // initialize AutoMapper
            MapperConfiguration confVersion1To2 = new MapperConfiguration(c =>
            {
                // Null collections in the source stay null in the target instead of being replaced
                // with empty collections.
                c.AllowNullCollections = true;
                // A null source member gives a null target member instead of a newly created empty
                // object.
                c.AllowNullDestinationValues = true;
                // Target objects are created through their parameterless constructor and filled
                // through properties, so constructor parameters are never matched to source
                // members.
                c.DisableConstructorMapping();

                // Registers every type pair in this one configuration, so nested objects and
                // collections inside a run or evaluation graph are converted by their own maps
                // during a single Map call.
                MapperConfigurator.CreateMapperConfiguration(c);
            });

            // Throws at construction if any target member of a registered map is neither matched
            // by name nor configured. A member added to a 2.0 model without a matching 1.1 member
            // therefore needs a ForMember entry, or the converter can no longer be created.
            confVersion1To2.AssertConfigurationIsValid();

            _mapper = confVersion1To2.CreateMapper();
        }

        /// <summary>
        /// Method converting a 1.1 run entity to a 2.0 run entity. 
        /// </summary>
        /// <param name="source">The 1.1 run entity.</param>
        /// <returns>The 2.0 run entity.</returns>
        public Models.Run Map(IncOldRun source)
        {
            // Uses the Run map, which ignores MethodTemplate, so the returned run carries no
            // method template object even when the source has one.
            return _mapper.Map<Models.Run>(source);
        }

        /// <summary>
        /// Method converting a 1.1 evaluation entity to a 2.0 evaluation entity. 
        /// </summary>
        /// <param name="source">The 1.1 evaluation entity.</param>
        /// <returns>The 2.0 evaluation entity.</returns>
        public Models.Evaluation Map(IncOldEvaluation source)
        {
            // Besides the member mapping, this runs EvaluationDataCreator afterwards. A source
            // whose creator user or version is null therefore fails inside this call.
            return _mapper.Map<Models.Evaluation>(source);
        }
        
        /// <summary>
        /// Method converting a 1.1 method template entity to a 2.0 method template entity. 
        /// </summary>
        /// <param name="source">The 1.1 method template entity.</param>
        /// <returns>The 2.0 method template entity.</returns>
        public Models.MethodTemplate Map(IncOldMethodTemplate source)
        {
            // Several target members are ignored, among them FilePath, Features and the
            // service-mode flags, so they keep their default values.
            return _mapper.Map<Models.MethodTemplate>(source);
        }
        
        /// <summary>
        /// Method converting a 1.1 evaluation template entity to a 2.0 evaluation template entity. 
        /// </summary>
        /// <param name="source">The 1.1 evaluation template entity.</param>
        /// <returns>The 2.0 evaluation template entity.</returns>
        public Models.EvaluationTemplate Map(IncOldEvaluationTemplate source)
        {
            // IsImported and FeatureValues are ignored, so they keep their default values.
            return _mapper.Map<Models.EvaluationTemplate>(source);
        }

        private static class MapperConfigurator
        {
            internal static void CreateMapperConfiguration(IMapperConfigurationExpression c)
            {
                // All maps go into the same configuration expression. The split into two groups
                // keeps each registration method short.
                MapperConfiguratorAtoF.CreateMapperConfiguration(c);
                MapperConfiguratorItoX.CreateMapperConfiguration(c);
            }
        }

        private static class MapperConfiguratorAtoF
        {
            internal static void CreateMapperConfiguration(IMapperConfigurationExpression c)
            {
                CreateMapperConfigurationForClassesAtoB(c);
                CreateMapperConfigurationForClassesCtoC(c);
                CreateMapperConfigurationForClassesDtoF(c);
            }

            private static void CreateMapperConfigurationForClassesAtoB(IMapperConfigurationExpression c)
            {
                // The Chip, NewChip and ImmobilizationCheckpoint navigation members and the
                // ActionHistoryRuns collection are ignored, so a converted history record is not
                // linked to those objects.
                c.CreateMap<ActivityHistory, Models.ActivityHistory>().ForMember(target => target.IsImported, opt => opt.Ignore()).ForMember(target => target.Chip, opt => opt.Ignore()).ForMember(target => target.NewChip, opt => opt.Ignore()).ForMember(target => target.ImmobilizationCheckpoint, opt => opt.Ignore()).ForMember(target => target.ActionHistoryRuns, opt => opt.Ignore());
                c.CreateMap<AllowedClientVersion, Models.AllowedClientVersion>();
                c.CreateMap<Axistype, Models.Axistype>();
                // All user collections listed here are ignored, so a converted user carries none
                // of the signature, evaluation-data or published-template links; only the matched
                // scalar and navigation members are copied.
                c.CreateMap<SolratoUser, Models.SolratoUser>().ForMember(target => target.SignatureConfigs, opt => opt.Ignore()).ForMember(target => target.SignaturesSignedBy, opt => opt.Ignore()).ForMember(target => target.ActionHistoryFilters, opt => opt.Ignore()).ForMember(target => target.SupportedInstrumentTypes, opt => opt.Ignore()).ForMember(target => target.EvaluationDatasModifiedBy, opt=>opt.Ignore())
                    .ForMember(target => target.EvaluationDatasCreatedBy, opt => opt.Ignore())
                    .ForMember(target => target.EvaluationProtectedDatasModifiedBy, opt => opt.Ignore())
                    .ForMember(target => target.EvaluationProtectedDatasCreatedBy, opt => opt.Ignore())
                    .ForMember(target => target.PublishedMethodTemplatesCreatedBy, opt => opt.Ignore())
                    .ForMember(target => target.PublishedEvaluationTemplatesCreatedBy, opt => opt.Ignore())
                    .ForMember(target => target.PublishedMethodTemplatesModifiedBy, opt => opt.Ignore())
                    .ForMember(target => target.PublishedEvaluationTemplatesModifiedBy, opt => opt.Ignore())
                    .ForMember(target => target.PublishedVersions, opt => opt.Ignore());
            }

            private static void CreateMapperConfigurationForClassesCtoC(IMapperConfigurationExpression c)
            {
                // The activity-history and action-history collections of a chip are ignored, so a
                // converted chip arrives without them.
                c.CreateMap<Chip, Models.Chip>().ForMember(target => target.ActivityHistories, opt => opt.Ignore()).ForMember(target => target.NewChipActivityHistories, opt => opt.Ignore()).ForMember(target => target.ActionHistoryIgnoredReminders, opt => opt.Ignore()).ForMember(target => target.ActionHistoryUserDefines, opt => opt.Ignore());
                c.CreateMap<ChipSpot, Models.ChipSpot>();
                // ResponseReadings is ignored, so converted curves have no response readings.
                c.CreateMap<Curve, Models.Curve>().ForMember(target => target.ResponseReadings, opt => opt.Ignore());
                c.CreateMap<CurveMetaData, Models.CurveMetaData>();
                // Locked is ignored and keeps the default of its type, false for a plain bool.
                // ReferenceFlowCellMappings is left unset.
                c.CreateMap<Cycle, Models.Cycle>().ForMember(target => target.ReferenceFlowCellMappings, opt => opt.Ignore()).ForMember(target => target.Locked, opt=>opt.Ignore());
                c.CreateMap<CycleEvent, Models.CycleEvent>();
                c.CreateMap<CycleMetaData, Models.CycleMetaData>();
            }

            private static void CreateMapperConfigurationForClassesDtoF(IMapperConfigurationExpression c)
            {
                c.CreateMap<DbVersion, Models.DbVersion>();
                c.CreateMap<DetectorRead, Models.DetectorRead>();
                // The integer value arrays are ignored and keep their defaults, so only members
                // that match by name are copied.
                c.CreateMap<Dip, Models.Dip>().ForMember(target => target.YValuesInteger, opt=>opt.Ignore())
                    .ForMember(target => target.XValuesInteger, opt => opt.Ignore());
                c.CreateMap<DipWarning, Models.DipWarning>();
                // IsGxpMode is always false on converted evaluations. EvaluationData is ignored
                // here because the AfterMap step assigns it once the member mapping is finished.
                // EvaluationDataVersions stays unset.
                c.CreateMap<IncOldEvaluation, Models.Evaluation>().ForMember(target => target.IsImported, opt => opt.Ignore()).ForMember(target => target.IsServiceModeRequired, opt => opt.Ignore()).ForMember(target => target.EvaluationData, opt => opt.Ignore())
                    .ForMember(target => target.EvaluationDataVersions, opt => opt.Ignore())
                    .ForMember(target => target.IsGxpMode, opt => opt.MapFrom(src => false))
                    .AfterMap(EvaluationDataCreator.CreateEvaluationData);
                // IsImported and FeatureValues keep their defaults.
                c.CreateMap<EvaluationTemplate, Models.EvaluationTemplate>().ForMember(target => target.IsImported, opt => opt.Ignore()).ForMember(target => target.FeatureValues, opt=>opt.Ignore());
                c.CreateMap<FavoriteFolder, Models.FavoriteFolder>();
                // Every converted folder starts collapsed because IsExpanded is forced to false.
                // ParentFolder and the normal parent and child links are ignored, so these
                // navigation members stay unset.
                c.CreateMap<Folder, Models.Folder>().ForMember(target => target.NormalChildFolders, opt=>opt.Ignore())
                    .ForMember(target => target.NormalParentFolder, opt => opt.Ignore())
                    .ForMember(target => target.IsExpanded, opt => opt.MapFrom(src => false))
                    .ForMember(target => target.ParentFolder, opt => opt.Ignore());
            }
        }

        private static class MapperConfiguratorItoX
        {
            internal static void CreateMapperConfiguration(IMapperConfigurationExpression c)
            {
                // Same grouping pattern as MapperConfiguratorAtoF, covering the remaining type
                // names.
                CreateMapperConfigurationForClassesItoI(c);
                CreateMapperConfigurationForClassesMtoM(c);
                CreateMapperConfigurationForClassesRtoX(c);
            }

            private static void CreateMapperConfigurationForClassesItoI(IMapperConfigurationExpression c)
            {
                c.CreateMap<Ifc, Models.Ifc>();
                // Lock and use flags have no source values here. Each Locked flag is set to false
                // and each Used flag to true, so every converted injection starts with
                // concentration, molecular weight and dilution factor in use and nothing locked.
                // ConcentrationUnit and PauseResumeStopped keep their defaults.
                c.CreateMap<InjectData, Models.InjectData>().ForMember(target => target.ConcentrationUnit, opt => opt.Ignore()).ForMember(target => target.PauseResumeStopped, opt => opt.Ignore()).ForMember(target => target.SolutionLocked, opt=>opt.MapFrom(src => false))
                    .ForMember(target => target.ConcentrationLocked, opt => opt.MapFrom(src => false))
                    .ForMember(target => target.MolecularWeightLocked, opt=>opt.MapFrom(src => false))
                    .ForMember(target => target.MixSolutionLocked, opt=>opt.MapFrom(src => false))
                    .ForMember(target => target.DilutionFactorLocked, opt=>opt.MapFrom(src => false))
                    .ForMember(target => target.ControlTypeLocked, opt=>opt.MapFrom(src => false))
                    .ForMember(target => target.ConcentrationUsed, opt=>opt.MapFrom(src => true))
                    .ForMember(target => target.MolecularWeightUsed, opt=>opt.MapFrom(src => true))
                    .ForMember(target => target.DilutionFactorUsed, opt=>opt.MapFrom(src => true));
                // ValueLocked is always false on converted inject metadata.
                c.CreateMap<InjectMetaData, Models.InjectMetaData>().ForMember(target => target.ValueLocked, opt=>opt.MapFrom(src => false));
                // The action-history collections of an instrument are left unset.
                c.CreateMap<Instrument, Models.Instrument>().ForMember(target => target.ActionHistoryIgnoredReminders, opt => opt.Ignore()).ForMember(target => target.ActionHistoryUserDefines, opt => opt.Ignore());
            }

            private static void CreateMapperConfigurationForClassesMtoM(IMapperConfigurationExpression c)
            {
                c.CreateMap<Marker, Models.Marker>();
                c.CreateMap<MarkerTemplate, Models.MarkerTemplate>();
                c.CreateMap<MarkerTemplateLastUsed, Models.MarkerTemplateLastUsed>();
                // Feature, file path, instrument-type and service-mode members keep their
                // defaults, so a converted template has no features and no file path.
                c.CreateMap<MethodTemplate, Models.MethodTemplate>().ForMember(target => target.IsImported, opt => opt.Ignore()).ForMember(target => target.IsServiceModeRequiredToRun, opt => opt.Ignore()).ForMember(target => target.IsServiceModeRequiredToView, opt => opt.Ignore()).ForMember(target => target.SupportedInstrumentTypes, opt => opt.Ignore()).ForMember(target => target.Features, opt=>opt.Ignore())
                    .ForMember(target => target.FilePath, opt=>opt.Ignore())
                    .ForMember(target => target.ServiceModeRequired, opt=>opt.Ignore());
            }

            private static void CreateMapperConfigurationForClassesRtoX(IMapperConfigurationExpression c)
            {
                c.CreateMap<ReportPoint, Models.ReportPoint>();
                // The published-procedure members, Features and both method template members are
                // ignored. A converted run keeps only the members that match by name.
                c.CreateMap<Run, Models.Run>().ForMember(target => target.PublishedProcedureId, opt => opt.Ignore()).ForMember(target => target.PublishedProcedureVersion, opt => opt.Ignore()).ForMember(target => target.TransientMethodTemplateDoNotAccessDirectly, opt => opt.Ignore()).ForMember(target => target.PublishedVersion, opt=>opt.Ignore())
                    .ForMember(target => target.Features, opt=>opt.Ignore())
                    .ForMember(target => target.MethodTemplate, opt => opt.Ignore());
                c.CreateMap<RunMetaData, Models.RunMetaData>();
                // ActionHistoryIgnoredReminders stays unset on converted run types.
                c.CreateMap<RunType, Models.RunType>().ForMember(target => target.ActionHistoryIgnoredReminders, opt => opt.Ignore());
                c.CreateMap<Spot, Models.Spot>();
                c.CreateMap<TimeCorrection, Models.TimeCorrection>();
                c.CreateMap<UserParameter, Models.UserParameter>();
                // The 1.1 type is written with its full relative path. A bare Version inside this
                // namespace would bind to the Version namespace segment instead of the entity
                // type.
                c.CreateMap<Old.EntityModels.Version1_1.Models.Version, Models.Version>().ForMember(target => target.EvaluationDatas, opt=>opt.Ignore())
                    .ForMember(target => target.EvaluationProtectedDatas, opt => opt.Ignore())
                    .ForMember(target => target.PublishedMethodTemplates, opt =>opt.Ignore())
                    .ForMember(target => target.PublishedEvaluationTemplates, opt => opt.Ignore())
                    .ForMember(target => target.PublishedVersions, opt => opt.Ignore());
                // Maps by matching names only, with no extra configuration.
                c.CreateMap<XDeltaValue, Models.XDeltaValue>();
            }
        }
        
        private static class EvaluationDataCreator
        {
            /// <summary>
            /// AutoMapper calls this after the member mapping, with the same source and target
            /// objects, so it overwrites EvaluationData on the already populated target. The
            /// modifier falls back to the creator: a source with SolratoUserModifiedBy null gets a
            /// modifier record holding the creator's UserId, IdentityName and FullName.
            /// </summary>
            internal static void CreateEvaluationData(IncOldEvaluation source, Models.Evaluation target)
            {
                // Requires the 1.1 evaluation to have a non-null SolratoUserCreatedBy and
                // Version; a missing one throws NullReferenceException from inside the mapping
                // call. The users and version are built as new objects holding only identifying
                // fields, so the new record shares no instance with the mapped graph.
                target.EvaluationData = new Models.EvaluationData()
                {
                    EvaluationId = source.EvaluationId,
                    Description = source.Description,
                    Definition = source.Definition,
                    DefinitionVersion = source.DefinitionVersion,
                    ModifiedDate = source.ModifiedDate,
                    CreatedDate = source.CreatedDate,
                    SolratoUserCreatedBy = new Models.SolratoUser()
                    {
                        UserId = source.SolratoUserCreatedBy.UserId,
                        IdentityName = source.SolratoUserCreatedBy.IdentityName,
                        FullName = source.SolratoUserCreatedBy.FullName
                    },
                    SolratoUserModifiedBy = new Models.SolratoUser()
                    {
                        UserId = (source.SolratoUserModifiedBy ?? source.SolratoUserCreatedBy).UserId,
                        IdentityName = (source.SolratoUserModifiedBy ?? source.SolratoUserCreatedBy).IdentityName,
                        FullName = (source.SolratoUserModifiedBy ?? source.SolratoUserCreatedBy).FullName
                    },
                    Version = new Models.Version()
                    {
                        VersionId= source.Version.VersionId,
                        ProductName = source.Version.ProductName,
                        Version1 = source.Version.Version1,
                        Version2 = source.Version.Version2,
                        Version3 = source.Version.Version3,
                        Version4 = source.Version.Version4
                    }
                };
            }
        }
    }
}
