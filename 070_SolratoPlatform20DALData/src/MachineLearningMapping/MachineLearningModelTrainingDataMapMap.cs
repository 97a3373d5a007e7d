using System.Data.Entity.ModelConfiguration;
using Solrato.Platform20.DAL.Entity.MachineLearningModels;

namespace Solrato.Platform20.DAL.Data.MachineLearningMapping
{
    /// <summary>
    ///     Machine Learning Model Training Data Map mapping class
    /// </summary>
    public class MachineLearningModelTrainingDataMapMap : EntityTypeConfiguration<MachineLearningModelTrainingDataMap>
    {
        /// <summary>
        ///     Initializes a new instance of the MachineLearningModelTrainingDataMapMap class.
        /// </summary>
        public MachineLearningModelTrainingDataMapMap()
        {
            // A trained model can reference the same training data only once, because the pair of
            // both ids is the key.
            HasKey(t => new { t.MachineLearningModelId, t.TrainingDataId });

            // The map links trained models to training data many-to-many, and both sides are
            // required.
            HasRequired(t => t.MachineLearningModel)
                .WithMany(t => t.ModelTrainingDataMaps)
                .HasForeignKey(t => t.MachineLearningModelId);

            HasRequired(t => t.TrainingData)
                .WithMany(t => t.MachineLearningModelTrainingDataMaps)
                .HasForeignKey(t => t.TrainingDataId);

            // Table & Column Mappings
            ToTable("MachineLearningModelTrainingDataMap", "MachineLearning");
        }
    }
}
