/*
 * Converts entity graphs from the 2.1 model namespace into the matching 2.2 model types using
 * AutoMapper. The constructor builds one mapper configuration by running the nested configurator
 * classes, which register a map for each old/new type pair, then validates it and keeps the
 * resulting mapper. The four Map overloads hand a root entity to that mapper, which follows its
 * navigation properties through the other registered maps. Members that exist only in 2.2 are
 * ignored, set to a constant, or computed in AfterMap callbacks from source data or from
 * already-mapped children.
 */
using System.Linq;
using AutoMapper;
using OldEntities = Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version2_1;
using NewEntities = Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version2_2;

namespace Solrato.Platform20.DAL.Entity.Version.Conversion.EntityModels
{
    public class EntityModelsConverter21To22
    {
        /// <summary>
        /// Built once in the constructor and only read afterwards, so each converter instance
        /// carries one validated mapping setup.
        /// </summary>
        private readonly IMapper _mapper;

        public EntityModelsConverter21To22()
        {
            var config = new MapperConfiguration(c =>
            {
                // With this set, a null collection on the source stays null on the target instead
                // of becoming an empty collection.
                c.AllowNullCollections = true;
                // Lets null source members produce null target members rather than new default
                // instances.
                c.AllowNullDestinationValues = true;
                // Target objects are created through their parameterless constructors and filled
                // member by member, instead of AutoMapper matching constructor parameters to
                // source members.
                c.DisableConstructorMapping();
                MapperConfigurator.CreateMapperConfiguration(c);
            });
            // Throws if any target member is neither mapped by name nor handled by Ignore or
            // UseValue, so each new 2.2 member must be dealt with in a configurator before a
            // converter can be constructed.
            config.AssertConfigurationIsValid();
            _mapper = config.CreateMapper();
        }

        /// <summary>
        /// Each overload maps a whole graph: nested entities reached from the root, such as a run's
        /// type or an evaluation's runs, go through the maps registered below, so each such type
        /// needs its own CreateMap.
        /// </summary>
        public NewEntities.Models.Run Map(OldEntities.Models.Run source) => _mapper.Map<NewEntities.Models.Run>(source);
        public NewEntities.Models.Evaluation Map(OldEntities.Models.Evaluation source) => _mapper.Map<NewEntities.Models.Evaluation>(source);
        public NewEntities.Models.MethodTemplate Map(OldEntities.Models.MethodTemplate source) => _mapper.Map<NewEntities.Models.MethodTemplate>(source);
        public NewEntities.Models.EvaluationTemplate Map(OldEntities.Models.EvaluationTemplate source) => _mapper.Map<NewEntities.Models.EvaluationTemplate>(source);

        /// <summary>
        /// Runs both halves of the registration so that every old/new pair ends up in the single
        /// configuration passed in.
        /// </summary>
        private static class MapperConfigurator
        {
            public static void CreateMapperConfiguration(IMapperConfiguration c)
            {
                MapperConfiguratorAtoF.CreateMapperConfiguration(c);
                MapperConfiguratorItoX.CreateMapperConfiguration(c);
            }
        }
        private static class MapperConfiguratorAtoF
        {
            public static void CreateMapperConfiguration(IMapperConfiguration c)
            {
                CreateMapperConfigurationForClassesAtoB(c);
                CreateMapperConfigurationForClassesCtoC(c);
                CreateMapperConfigurationForClassesDtoF(c);
            }

            private static void CreateMapperConfigurationForClassesAtoB(IMapperConfiguration c)
            {
                // Imported entities start as not imported, and the chip links that are new in 2.2
                // are left unset.
                c.CreateMap<OldEntities.Models.ActivityHistory, NewEntities.Models.ActivityHistory>()
                    .ForMember((target) => target.IsImported, opt => opt.UseValue(false))
                    .ForMember((target) => target.Chip, opt => opt.Ignore())
                    .ForMember((target) => target.NewChip, opt => opt.Ignore())
                    .ForMember((target) => target.ActionHistoryRuns, opt => opt.Ignore());
                c.CreateMap<OldEntities.Models.AllowedClientVersion, NewEntities.Models.AllowedClientVersion>();
                c.CreateMap<OldEntities.Models.Axistype, NewEntities.Models.Axistype>();
                // The user maps ignores only reverse navigation collections, which stay at
                // whatever the target type's constructor gives them.
                c.CreateMap<OldEntities.Models.SolratoUser, NewEntities.Models.SolratoUser>()
                    .ForMember((target) => target.EvaluationDatasModifiedBy, opt => opt.Ignore())
                    .ForMember((target) => target.EvaluationDatasCreatedBy, opt => opt.Ignore())
                    .ForMember((target) => target.EvaluationProtectedDatasModifiedBy, opt => opt.Ignore())
                    .ForMember((target) => target.EvaluationProtectedDatasCreatedBy, opt => opt.Ignore())
                    .ForMember((target) => target.PublishedMethodTemplatesCreatedBy, opt => opt.Ignore())
                    .ForMember((target) => target.PublishedEvaluationTemplatesCreatedBy, opt => opt.Ignore())
                    .ForMember((target) => target.PublishedMethodTemplatesModifiedBy, opt => opt.Ignore())
                    .ForMember((target) => target.PublishedEvaluationTemplatesModifiedBy, opt => opt.Ignore())
                    .ForMember((target) => target.PublishedVersions, opt => opt.Ignore())
                    .ForMember((target) => target.SignatureConfigs, opt => opt.Ignore())
                    .ForMember((target) => target.SignaturesSignedBy, opt => opt.Ignore())
                    .ForMember((target) => target.ActionHistoryFilters, opt => opt.Ignore())
                    .ForMember((target) => target.SupportedInstrumentTypes, opt => opt.Ignore());
            }
            private static void CreateMapperConfigurationForClassesCtoC(IMapperConfiguration c)
            {
                // Only the history and reminder collections added in 2.2 are skipped; the other
                // members are copied by name.
                c.CreateMap<OldEntities.Models.Chip, NewEntities.Models.Chip>()
                   .ForMember((target) => target.ActivityHistories, opt => opt.Ignore())
                   .ForMember((target) => target.ActionHistoryIgnoredReminders, opt => opt.Ignore())
                   .ForMember((target) => target.ActionHistoryUserDefines, opt => opt.Ignore())
                   .ForMember((target) => target.NewChipActivityHistories, opt => opt.Ignore());
                c.CreateMap<OldEntities.Models.ChipSpot, NewEntities.Models.ChipSpot>();
                c.CreateMap<OldEntities.Models.Curve, NewEntities.Models.Curve>()
                    .ForMember((target) => target.ResponseReadings, opt => opt.Ignore());
                c.CreateMap<OldEntities.Models.CurveMetaData, NewEntities.Models.CurveMetaData>();
                // Locked is not filled from the source, so converted cycles keep the default value
                // of the 2.2 type.
                c.CreateMap<OldEntities.Models.Cycle, NewEntities.Models.Cycle>()
                    .ForMember((target) => target.Locked, opt => opt.Ignore());
                c.CreateMap<OldEntities.Models.CycleEvent, NewEntities.Models.CycleEvent>();
                c.CreateMap<OldEntities.Models.CycleMetaData, NewEntities.Models.CycleMetaData>();
            }
            private static void CreateMapperConfigurationForClassesDtoF(IMapperConfiguration c)
            {
                c.CreateMap<OldEntities.Models.DbVersion, NewEntities.Models.DbVersion>();
                c.CreateMap<OldEntities.Models.DetectorRead, NewEntities.Models.DetectorRead>();
                // XValuesInteger has no 2.1 counterpart and is left unset.
                c.CreateMap<OldEntities.Models.Dip, NewEntities.Models.Dip>()
                    .ForMember((target) => target.XValuesInteger, opt => opt.Ignore());
                c.CreateMap<OldEntities.Models.DipWarning, NewEntities.Models.DipWarning>();
                // IsServiceModeRequired starts as false and may be raised by the AfterMap once the
                // runs have been mapped.
                c.CreateMap<OldEntities.Models.Evaluation, NewEntities.Models.Evaluation>()
                    .ForMember((target) => target.IsImported, opt => opt.UseValue(false))
                    .ForMember((target) => target.IsServiceModeRequired, opt => opt.UseValue(false))
                    .AfterMap(SetIsServiceModeRequired);
                c.CreateMap<OldEntities.Models.EvaluationData, NewEntities.Models.EvaluationData>()
                    .ForMember((target) => target.VersionDraftComment, opt => opt.Ignore())
                    .ForMember((target) => target.AuditTrailEvaluations, opt => opt.Ignore());
                c.CreateMap<OldEntities.Models.EvaluationDataVersion, NewEntities.Models.EvaluationDataVersion>()
                    .ForMember((target) => target.AuditTrailEvaluationVersions, opt => opt.Ignore());
                // FeatureValues is ignored and IsImported is forced to false, as for the other
                // imported entity types.
                c.CreateMap<OldEntities.Models.EvaluationTemplate, NewEntities.Models.EvaluationTemplate>()
                    .ForMember((target) => target.FeatureValues, opt => opt.Ignore())
                    .ForMember((target) => target.IsImported, opt => opt.UseValue(false));
                c.CreateMap<OldEntities.Models.EvaluationTemplateVersion, NewEntities.Models.EvaluationTemplateVersion>();
                c.CreateMap<OldEntities.Models.FeatureForEvaluation, NewEntities.Models.FeatureForEvaluation>();
                c.CreateMap<OldEntities.Models.FeatureMethodTemplateVersion, NewEntities.Models.FeatureMethodTemplateVersion>();
                // Only the normal-folder links and ParentFolder are skipped; IsExpanded is set to
                // false, so converted folders start collapsed.
                c.CreateMap<OldEntities.Models.Folder, NewEntities.Models.Folder>()
                    .ForMember((target) => target.NormalChildFolders, opt => opt.Ignore())
                    .ForMember((target) => target.NormalParentFolder, opt => opt.Ignore())
                    .ForMember((target) => target.IsExpanded, opt => opt.UseValue(false))
                    .ForMember((target) => target.ParentFolder, opt => opt.Ignore());
            }

            /// <summary>
            /// AfterMap runs after all members of the evaluation are mapped, so target.Runs already
            /// holds 2.2 runs whose RunType values have passed through
            /// SetServiceModeRequiredForView.
            /// </summary>
            private static void SetIsServiceModeRequired(OldEntities.Models.Evaluation source, NewEntities.Models.Evaluation target)
            {
                // The flag becomes true if at least one run's type needs service mode, otherwise
                // it keeps the false set by UseValue. For example, runs of types Normalize and
                // Refresh112 under ToolDriver give true, because the Refresh112 type is forced to
                // true.
                if (target.Runs.Any(run => run.RunType.ServiceModeRequired))
                {
                    target.IsServiceModeRequired = true;
                }
            }
        }
        /// <summary>
        /// Holds the maps for the remaining entity types, split into three groups by type name.
        /// </summary>
        private static class MapperConfiguratorItoX
        {
            public static void CreateMapperConfiguration(IMapperConfiguration c)
            {
                CreateMapperConfigurationForClassesItoI(c);
                CreateMapperConfigurationForClassesMtoS(c);
                CreateMapperConfigurationForClassesRtoX(c);
            }
            private static void CreateMapperConfigurationForClassesItoI(IMapperConfiguration c)
            {
                c.CreateMap<OldEntities.Models.InstrumentTypeMethodTemplate, NewEntities.Models.InstrumentTypeMethodTemplate>();
                c.CreateMap<OldEntities.Models.InstrumentTypeMethodTemplateVersion, NewEntities.Models.InstrumentTypeMethodTemplateVersion>();
                c.CreateMap<OldEntities.Models.Ifc, NewEntities.Models.Ifc>();
                // Converted inject data records are marked as not stopped by pause or resume.
                c.CreateMap<OldEntities.Models.InjectData, NewEntities.Models.InjectData>()
                    .ForMember((target) => target.PauseResumeStopped, opt => opt.UseValue(false));
                c.CreateMap<OldEntities.Models.InjectMetaData, NewEntities.Models.InjectMetaData>();
                c.CreateMap<OldEntities.Models.Instrument, NewEntities.Models.Instrument>()
                    .ForMember((target) => target.ActionHistoryIgnoredReminders, opt => opt.Ignore())
                    .ForMember((target) => target.ActionHistoryUserDefines, opt => opt.Ignore());
            }
            private static void CreateMapperConfigurationForClassesMtoS(IMapperConfiguration c)
            {
                c.CreateMap<OldEntities.Models.Marker, NewEntities.Models.Marker>();
                c.CreateMap<OldEntities.Models.MarkerTemplate, NewEntities.Models.MarkerTemplate>();
                c.CreateMap<OldEntities.Models.MarkerTemplateLastUsed, NewEntities.Models.MarkerTemplateLastUsed>();
                // The service-mode flags, FilePath and Features are not derived here and keep the
                // target's default values; IsImported is set to false.
                c.CreateMap<OldEntities.Models.MethodTemplate, NewEntities.Models.MethodTemplate>()
                    .ForMember((target) => target.Features, opt => opt.Ignore())
                    .ForMember((target) => target.FilePath, opt => opt.Ignore())
                    .ForMember((target) => target.IsServiceModeRequiredToRun, opt => opt.Ignore())
                    .ForMember((target) => target.IsServiceModeRequiredToView, opt => opt.Ignore())
                    .ForMember((target) => target.IsImported, opt => opt.UseValue(false));
                c.CreateMap<OldEntities.Models.MethodTemplateVersion, NewEntities.Models.MethodTemplateVersion>();
                c.CreateMap<OldEntities.Models.PublishedProcedure, NewEntities.Models.PublishedProcedure>();
                // Mirrors the Folder map for published folders: links skipped, IsExpanded set to
                // false.
                c.CreateMap<OldEntities.Models.PublishedFolder, NewEntities.Models.PublishedFolder>()
                    .ForMember((target) => target.NormalChildFolders, opt => opt.Ignore())
                    .ForMember((target) => target.PublishedParentFolder, opt => opt.Ignore())
                    .ForMember((target) => target.IsExpanded, opt => opt.UseValue(false))
                    .ForMember((target) => target.ParentFolder, opt => opt.Ignore());
                // PublishedVersionStatus and EffectiveDateDisplayValue have no source and are left
                // unset.
                c.CreateMap<OldEntities.Models.PublishedVersion, NewEntities.Models.PublishedVersion>()
                    .ForMember((target) => target.PublishedVersionStatus, opt => opt.Ignore())
                    .ForMember((target) => target.EffectiveDateDisplayValue, opt => opt.Ignore());
            }
            private static void CreateMapperConfigurationForClassesRtoX(IMapperConfiguration c)
            {
                c.CreateMap<OldEntities.Models.ReportPoint, NewEntities.Models.ReportPoint>();
                // The 2.1 run carries no published-procedure data, so these links and the
                // transient template member are left empty on the 2.2 run.
                c.CreateMap<OldEntities.Models.Run, NewEntities.Models.Run>()
                    .ForMember((target) => target.PublishedVersion, opt => opt.Ignore())
                    .ForMember((target) => target.PublishedProcedureId, opt => opt.Ignore())
                    .ForMember((target) => target.PublishedProcedureVersion, opt => opt.Ignore())
                    .ForMember((target) => target.Features, opt => opt.Ignore())
                    .ForMember((target) => target.TransientMethodTemplateDoNotAccessDirectly, opt => opt.Ignore());
                c.CreateMap<OldEntities.Models.ReferenceFlowCellMapping, NewEntities.Models.ReferenceFlowCellMapping>();
                c.CreateMap<OldEntities.Models.RunMetaData, NewEntities.Models.RunMetaData>();
                // ServiceModeRequiredForView is excluded from name matching because the AfterMap
                // sets it from the source value.
                c.CreateMap<OldEntities.Models.RunType, NewEntities.Models.RunType>()
                    .ForMember((target) => target.ActionHistoryIgnoredReminders, opt => opt.Ignore())
                    .ForMember((target) => target.ServiceModeRequiredForView, opt => opt.Ignore())
                    .AfterMap(SetServiceModeRequiredForView);
                c.CreateMap<OldEntities.Models.Spot, NewEntities.Models.Spot>();
                c.CreateMap<OldEntities.Models.TimeCorrection, NewEntities.Models.TimeCorrection>();
                // The version map skips the reverse collections of data and published items tied
                // to a version.
                c.CreateMap<OldEntities.Models.Version, NewEntities.Models.Version>()
                    .ForMember((target) => target.EvaluationDatas, opt => opt.Ignore())
                    .ForMember((target) => target.EvaluationProtectedDatas, opt => opt.Ignore())
                    .ForMember((target) => target.PublishedMethodTemplates, opt => opt.Ignore())
                    .ForMember((target) => target.PublishedEvaluationTemplates, opt => opt.Ignore())
                    .ForMember((target) => target.PublishedVersions, opt => opt.Ignore());
                c.CreateMap<OldEntities.Models.XDeltaValue, NewEntities.Models.XDeltaValue>();
            }
            /// <summary>
            /// Adjusts the ServiceModeRequired flag copied from the source for a few ToolDriver run
            /// types and keeps the original value in ServiceModeRequiredForView.
            /// </summary>
            private static void SetServiceModeRequiredForView(OldEntities.Models.RunType source, NewEntities.Models.RunType target)
            {
                // Normalize and the two Shutdown types under ToolDriver no longer need service
                // mode, whatever the source said.
                if (source.Application == "ToolDriver")
                {
                    if (source.TypeOfRun == "Normalize" 
                        || source.TypeOfRun == "Shutdown112"
                        || source.TypeOfRun == "Shutdown114")
                    {
                        target.ServiceModeRequired = false;
                    }
                }
                // The two Refresh types under ToolDriver always need service mode; run types not
                // listed in either check keep the value mapped from the source.
                if (source.Application == "ToolDriver")
                {
                    if (source.TypeOfRun == "Refresh112"
                        || source.TypeOfRun == "Refresh114")
                    {
                        target.ServiceModeRequired = true;
                    }
                }
                // Reads the source, not the adjusted target, so the old value survives here. For
                // example, a ToolDriver Normalize type with ServiceModeRequired true ends with
                // ServiceModeRequired false and ServiceModeRequiredForView true.
                target.ServiceModeRequiredForView = source.ServiceModeRequired;
            }
        }
    }
}
