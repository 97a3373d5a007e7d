/*
 * Converts a 2.2 prediction model graph into the current entity types with AutoMapper, then fills
 * in default classification names. The constructor builds, validates and stores one mapper; Map
 * runs it and passes the result to ClassificationNamesFactory before returning it. The
 * configurator drops source fields the new types do not take, gives new fields fixed starting
 * values, and leaves metrics and row versions at whatever the parameterless target constructors
 * set.
 */
using AutoMapper;
using Solrato.Platform20.DAL.Entity.DataGenerators;
using Solrato.Platform20.DAL.Entity.MachineLearningModels;
using Version2_2 = Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version2_2;

namespace Solrato.Platform20.DAL.Entity.Version.Conversion.MachineLearning
{
    public class MachineLearningModelsConverter22To23
    {
        private readonly AutoMapper.IMapper _mapper;

        public MachineLearningModelsConverter22To23()
        {
            var config = new AutoMapper.MapperConfiguration(c =>
            {
                c.AllowNullCollections = true;
                c.AllowNullDestinationValues = true;
                c.DisableConstructorMapping();
                MapperConfigurator.CreateMapperConfiguration(c);
            });
            // Throws if any target member lacks a source or an explicit rule, so each member added
            // in the new types needs an Ignore or UseValue below.
            config.AssertConfigurationIsValid();
            _mapper = config.CreateMapper();
        }

        public PredictionModel Map(Version2_2.MachineLearningModels.PredictionModel source)
        {
            // The map leaves ClassificationNames untouched, so this call must come after it to
            // populate them.
            var predictionModel = _mapper.Map<PredictionModel>(source);
            ClassificationNamesFactory.AddDefaultClassificationNames(predictionModel);        
            return predictionModel;
        }
        
        static class MapperConfigurator
        {
            internal static void CreateMapperConfiguration(IMapperConfiguration c)
            {
                // CompatibilityVersion is dropped, and every converted model starts at
                // ApplicationVersion 1.
                c.CreateMap<Version2_2.MachineLearningModels.PredictionModel, PredictionModel>()
                    .ForSourceMember(s => s.CompatibilityVersion, opts => opts.Ignore())
                    .ForMember(d => d.ApplicationVersion, opts => opts.UseValue(1))
                    .ForMember(d => d.ClassificationNames, opts => opts.Ignore());
                
                // Accuracy from 2.2 versions is not carried over.
                c.CreateMap<Version2_2.MachineLearningModels.PredictionModelVersion, PredictionModelVersion>()
                    .ForSourceMember(s => s.Accuracy, opts => opts.Ignore());

                // Metrics is not copied and MetricsVersion is set to 0; RowVersion is left unset
                // here and on the training data and link types.
                c.CreateMap<Version2_2.MachineLearningModels.MachineLearningModel, MachineLearningModel>()
                    .ForMember(d => d.Metrics, opts => opts.Ignore())
                    .ForMember(d => d.MetricsVersion, opts => opts.UseValue(0))
                    .ForMember(d => d.RowVersion, opts => opts.Ignore());
                c.CreateMap<Version2_2.MachineLearningModels.PredictionModelApplicationType, PredictionModelApplicationType>();
                c.CreateMap<Version2_2.MachineLearningModels.MachineLearningModelTrainingDataMap, MachineLearningModelTrainingDataMap>()
                    .ForMember(d => d.RowVersion, opts => opts.Ignore());
                c.CreateMap<Version2_2.MachineLearningModels.TrainingData, TrainingData>()
                    .ForMember(d => d.RowVersion, opts => opts.Ignore());
                c.CreateMap<Version2_2.MachineLearningModels.CompressionAlgorithm, CompressionAlgorithm>();
            }
        }
    }
}
