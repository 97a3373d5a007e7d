/*
 * Converts a 2.0 prediction model graph into its 2.1 counterpart with AutoMapper, copying members
 * by matching name. The constructor builds and validates one mapping configuration and keeps the
 * resulting mapper, which Map reuses on each call. The nested configurator registers a map for
 * each type reached from the prediction model, so AutoMapper can descend into its versions,
 * models, training data and their links.
 */
using AutoMapper;
using Version2_0 = Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version2_0;
using Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version2_1.MachineLearningModels;

namespace Solrato.Platform20.DAL.Entity.Version.Conversion.MachineLearning
{
    public class MachineLearningModelsConverter20To21
    {
        private readonly AutoMapper.IMapper _mapper;

        public MachineLearningModelsConverter20To21()
        {
            var config = new AutoMapper.MapperConfiguration(c =>
            {
                // Null collections in the source stay null in the target instead of becoming empty
                // ones.
                c.AllowNullCollections = true;
                c.AllowNullDestinationValues = true;
                // Targets are built through parameterless constructors and filled member by
                // member, not by matching constructor parameters.
                c.DisableConstructorMapping();
                MapperConfigurator.CreateMapperConfiguration(c);
            });
            // Throws during construction if any target member has neither a source member nor an
            // explicit rule, so a schema mismatch surfaces before any data is converted.
            config.AssertConfigurationIsValid();
            _mapper = config.CreateMapper();
        }

        public PredictionModel Map(Version2_0.MachineLearningModels.PredictionModel source)
        {
            return _mapper.Map<PredictionModel>(source);
        }
        
        static class MapperConfigurator
        {
            internal static void CreateMapperConfiguration(IMapperConfiguration c)
            {
                c.CreateMap<Version2_0.MachineLearningModels.PredictionModel, PredictionModel>();
                c.CreateMap<Version2_0.MachineLearningModels.PredictionModelVersion, PredictionModelVersion>();
                c.CreateMap<Version2_0.MachineLearningModels.MachineLearningModel, MachineLearningModel>();
                c.CreateMap<Version2_0.MachineLearningModels.PredictionModelApplicationType, PredictionModelApplicationType>();
                c.CreateMap<Version2_0.MachineLearningModels.CompressionAlgorithm, CompressionAlgorithm>();
                c.CreateMap<Version2_0.MachineLearningModels.TrainingData, TrainingData>();
                c.CreateMap<Version2_0.MachineLearningModels.MachineLearningModelTrainingDataMap, MachineLearningModelTrainingDataMap>();
            }
        }
    }
}
