/*
 * Configures Entity Framework to map MachineLearningModel onto the
 * MachineLearning.MachineLearningModel table. Id is the key, Model and Type are required, and each
 * row must belong to exactly one prediction model version.
 */
using System.Data.Entity.ModelConfiguration;
using Solrato.Platform20.DAL.Entity.MachineLearningModels;

namespace Solrato.Platform20.DAL.Data.MachineLearningMapping
{
    /// <summary>
    ///     Machine Learning Model mapping class for fluid API.
    /// </summary>
    public class MachineLearningModelMap : EntityTypeConfiguration<MachineLearningModel>
    {
        /// <summary>
        ///     Initializes a new instance of the MachineLearningModelMap class.
        /// </summary>
        public MachineLearningModelMap()
        {
            HasKey(t => t.Id);

            Property(t => t.Model)
                .IsRequired();

            Property(t => t.Type)
                .IsRequired();

            // The composite foreign key lists PredictionModelId first and
            // PredictionModelVersionKey second. Entity Framework pairs these by position with the
            // version's key (PredictionModelId, Version), so changing either order breaks the
            // relationship.
            HasRequired(t => t.PredictionModelVersion)
                .WithMany(a => a.MachineLearningModels)
                .HasForeignKey(t => new { t.PredictionModelId, t.PredictionModelVersionKey });

            // Table & Column Mappings
            ToTable("MachineLearningModel", "MachineLearning");
            Property(t => t.Id).HasColumnName("Id");
            Property(t => t.PredictionModelId).HasColumnName("PredictionModelId");
            Property(t => t.PredictionModelVersionKey).HasColumnName("PredictionModelVersionKey");
            Property(t => t.Model).HasColumnName("Model");
            // CompressionAlgorithm is given only a column name. Whether it may be null therefore
            // follows from its property type.
            Property(t => t.CompressionAlgorithm).HasColumnName("CompressionAlgorithm");
            Property(t => t.Type).HasColumnName("Type");
        }
    }
}
