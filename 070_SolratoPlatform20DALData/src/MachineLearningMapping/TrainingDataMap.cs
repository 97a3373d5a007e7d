using System.Data.Entity.ModelConfiguration;
using Solrato.Platform20.DAL.Entity.MachineLearningModels;

namespace Solrato.Platform20.DAL.Data.MachineLearningMapping
{
    /// <summary>
    /// Training Data mapping class for fluid api.
    /// </summary>
    public class TrainingDataMap : EntityTypeConfiguration<TrainingData>
    {
        /// <summary>
        /// Initializes a new instance of the TrainingDataMap class.
        /// </summary>
        public TrainingDataMap()
        {
            // CreatedDate, Index and Data must all be set. CompressionAlgorithm stays optional.
            HasKey(t => t.Id);

            Property(t => t.CreatedDate)
                .IsRequired();

            Property(t => t.Index)
                .IsRequired();

            Property(t => t.Data)
                .IsRequired();

            // Table & Column Mappings
            ToTable("TrainingData", "MachineLearning");
            // The Index column name is also an SQL keyword, so the column name may need quoting
            // when it is written by hand.
            Property(t => t.Id).HasColumnName("Id");
            Property(t => t.CreatedDate).HasColumnName("CreatedDate");
            Property(t => t.Index).HasColumnName("Index");
            Property(t => t.Data).HasColumnName("Data");
            Property(t => t.CompressionAlgorithm).HasColumnName("CompressionAlgorithm");
        }
    }
}
