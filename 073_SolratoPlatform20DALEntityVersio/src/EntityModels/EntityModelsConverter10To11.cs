/*
 * Builds one AutoMapper mapper that copies version 1.0 entity models into their version 1.1
 * counterparts. The constructor registers a map for each 1.0 model type, ignores or fills in the
 * 1.1 members that are set apart, validates the whole configuration and keeps the resulting mapper
 * in a readonly field. Four Map overloads expose it for runs, evaluations, method templates and
 * evaluation templates.
 */
using System;
using AutoMapper;
using Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_0.Models;
using Version1_0 = Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_0;
using Version1_1 = Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_1;

namespace Solrato.Platform20.DAL.Entity.Version.Conversion.EntityModels
{
    public class EntityModelsConverter10To11
    {
        #region Constructor

        public EntityModelsConverter10To11()
        {
            // Maps are registered for the nested types as well as the four root types, because
            // AutoMapper converts referenced objects and collection elements through their own
            // registered maps.
            var mapperConfig = new MapperConfiguration(
                cfg =>
                    {
                        // With these flags, a null collection or member in the 1.0 object stays
                        // null in the 1.1 object instead of becoming an empty collection or a
                        // default value.
                        cfg.AllowNullCollections = true;
                        cfg.AllowNullDestinationValues = true;

                        cfg.CreateMap<ActivityHistory, Version1_1.Models.ActivityHistory>();
                        // Ignore keeps ClientType out of the mapping, so it keeps whatever the 1.1
                        // type sets on construction and validation does not report it as unmapped;
                        // Features and DilutionFactor below are handled the same way.
                        cfg.CreateMap<AllowedClientVersion, Version1_1.Models.AllowedClientVersion>().ForMember(target => target.ClientType, opt => { opt.Ignore(); });
                        cfg.CreateMap<Version1_0.Models.Axistype, Version1_1.Models.Axistype>();
                        cfg.CreateMap<SolratoUser, Version1_1.Models.SolratoUser>();
                        cfg.CreateMap<Chip, Version1_1.Models.Chip>();
                        cfg.CreateMap<ChipSpot, Version1_1.Models.ChipSpot>();
                        cfg.CreateMap<Curve, Version1_1.Models.Curve>();
                        cfg.CreateMap<CurveMetaData, Version1_1.Models.CurveMetaData>();
                        cfg.CreateMap<Run, Version1_1.Models.Run>().ForMember(target => target.Features, opt => { opt.Ignore(); });
                        cfg.CreateMap<Cycle, Version1_1.Models.Cycle>();
                        cfg.CreateMap<CycleEvent, Version1_1.Models.CycleEvent>();
                        cfg.CreateMap<CycleMetaData, Version1_1.Models.CycleMetaData>();
                        cfg.CreateMap<DbVersion, Version1_1.Models.DbVersion>();
                        cfg.CreateMap<DetectorRead, Version1_1.Models.DetectorRead>();
                        cfg.CreateMap<Dip, Version1_1.Models.Dip>();
                        cfg.CreateMap<DipWarning, Version1_1.Models.DipWarning>();
                        cfg.CreateMap<Version1_0.Models.Evaluation, Version1_1.Models.Evaluation>().ForMember(target => target.Features, opt => { opt.Ignore(); });
                        cfg.CreateMap<EvaluationTemplate, Version1_1.Models.EvaluationTemplate>().ForMember(target => target.Features, opt => { opt.Ignore(); });
                        cfg.CreateMap<FavoriteFolder, Version1_1.Models.FavoriteFolder>();
                        cfg.CreateMap<Folder, Version1_1.Models.Folder>();
                        cfg.CreateMap<Ifc, Version1_1.Models.Ifc>();
                        cfg.CreateMap<InjectData, Version1_1.Models.InjectData>().ForMember(target => target.DilutionFactor, opt => { opt.Ignore(); });
                        cfg.CreateMap<InjectMetaData, Version1_1.Models.InjectMetaData>();
                        // Type is computed from a constant rather than from src, so every
                        // converted instrument gets the same InstrumentType value.
                        cfg.CreateMap<Instrument, Version1_1.Models.Instrument>().ForMember(target => target.Type, opt => { opt.MapFrom(src => Version1_1.Models.InstrumentType.Solrato8K); });
                        cfg.CreateMap<Marker, Version1_1.Models.Marker>();
                        cfg.CreateMap<MarkerTemplate, Version1_1.Models.MarkerTemplate>();
                        cfg.CreateMap<MarkerTemplateLastUsed, Version1_1.Models.MarkerTemplateLastUsed>();
                        cfg.CreateMap<MethodTemplate, Version1_1.Models.MethodTemplate>().ForMember(target => target.Features, opt => { opt.Ignore(); });
                        cfg.CreateMap<ReportPoint, Version1_1.Models.ReportPoint>();
                        cfg.CreateMap<RunMetaData, Version1_1.Models.RunMetaData>();
                        cfg.CreateMap<RunType, Version1_1.Models.RunType>();
                        cfg.CreateMap<Spot, Version1_1.Models.Spot>();
                        cfg.CreateMap<TimeCorrection, Version1_1.Models.TimeCorrection>();
                        cfg.CreateMap<UserParameter, Version1_1.Models.UserParameter>();
                        // ProductName is likewise set to one constant string for every converted
                        // version record.
                        cfg.CreateMap<Version1_0.Models.Version, Version1_1.Models.Version>().ForMember(target => target.ProductName, opt => { opt.MapFrom(src => "Solrato 8K"); });
                        cfg.CreateMap<XDeltaValue, Version1_1.Models.XDeltaValue>();
                    });

            // Throws here if any destination member of a registered map is neither matched,
            // ignored nor given an explicit source, so a broken map fails when the converter is
            // built rather than partway through a conversion.
            mapperConfig.AssertConfigurationIsValid();

            _mapper = mapperConfig.CreateMapper();
        }

        #endregion

        #region Public and private methods
        /// <summary>
        /// Converts a 1.0 run together with everything it references through the registered maps;
        /// the other three overloads do the same for their root types.
        /// </summary>
        public Version1_1.Models.Run Map(Run source)
        {
            return _mapper.Map<Version1_1.Models.Run>(source);
        }

        public Version1_1.Models.Evaluation Map(Version1_0.Models.Evaluation source)
        {
            return _mapper.Map<Version1_1.Models.Evaluation>(source);
        }

        public Version1_1.Models.MethodTemplate Map(MethodTemplate source)
        {
            return _mapper.Map<Version1_1.Models.MethodTemplate>(source);
        }

        public Version1_1.Models.EvaluationTemplate Map(EvaluationTemplate source)
        {
            return _mapper.Map<Version1_1.Models.EvaluationTemplate>(source);
        }

        #endregion

        #region Property and indexer

        /// <summary>
        /// Built once per converter from the validated configuration and shared by all four Map
        /// overloads.
        /// </summary>
        private readonly IMapper _mapper;

        #endregion
    }
}
