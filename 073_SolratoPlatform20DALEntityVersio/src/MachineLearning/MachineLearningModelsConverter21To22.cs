/*
 * Converts a 2.1 prediction model graph to 2.2 with AutoMapper, copying members by name.
 * Construction configures, validates and stores one mapper that Map reuses. The only departures
 * from a plain copy are on the prediction model and its versions, whose IsImported flag is set to
 * false on every converted object.
 */
using AutoMapper;
using Version2_1 = Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version2_1;
using Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version2_2.MachineLearningModels;

namespace Solrato.Platform20.DAL.Entity.Version.Conversion.MachineLearning
{
    public class MachineLearningModelsConverter21To22
    {
        private readonly AutoMapper.IMapper _mapper;

        public MachineLearningModelsConverter21To22()
        {
            var config = new AutoMapper.MapperConfiguration(c =>
            {
                // Null source collections stay null rather than becoming empty, and null members
                // pass through, as in the other converters.
                c.AllowNullCollections = true;
                c.AllowNullDestinationValues = true;
                c.DisableConstructorMapping();
                MapperConfigurator.CreateMapperConfiguration(c);
            });
            // Fails fast during construction if a 2.2 member is left without a source or a rule;
            // the explicit IsImported rules below count as mappings for this check.
            config.AssertConfigurationIsValid();
            _mapper = config.CreateMapper();
        }

        public PredictionModel Map(Version2_1.MachineLearningModels.PredictionModel source)
        {
            return _mapper.Map<PredictionModel>(source);
        }
        
        static class MapperConfigurator
        {
            internal static void CreateMapperConfiguration(IMapperConfiguration c)
            {
                // Every model converted from 2.1 is marked as not imported, whatever the source
                // holds.
                c.CreateMap<Version2_1.MachineLearningModels.PredictionModel, PredictionModel>()
                    .ForMember(target => target.IsImported, opt => opt.UseValue(false));
                
                // The same rule applies to each version, so a model and its versions agree on the
                // flag.
                c.CreateMap<Version2_1.MachineLearningModels.PredictionModelVersion, PredictionModelVersion>()
                    .ForMember(target => target.IsImported, opt => opt.UseValue(false));
                
                c.CreateMap<Version2_1.MachineLearningModels.MachineLearningModel, MachineLearningModel>();
                c.CreateMap<Version2_1.MachineLearningModels.PredictionModelApplicationType, PredictionModelApplicationType>();
                c.CreateMap<Version2_1.MachineLearningModels.MachineLearningModelTrainingDataMap, MachineLearningModelTrainingDataMap>();
                c.CreateMap<Version2_1.MachineLearningModels.TrainingData, TrainingData>();
                c.CreateMap<Version2_1.MachineLearningModels.CompressionAlgorithm, CompressionAlgorithm>();
            }
        }
    }
}
