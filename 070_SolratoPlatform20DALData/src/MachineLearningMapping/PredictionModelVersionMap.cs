/*
 * Configures Entity Framework to map PredictionModelVersion onto the
 * MachineLearning.PredictionModelVersion table. Each version is keyed by model and version number
 * and must belong to one prediction model. RowVersion is an 8-byte, database-maintained
 * concurrency token, so saving a stale copy of a version fails.
 */
using System.Data.Entity.ModelConfiguration;
using Solrato.Platform20.DAL.Entity.MachineLearningModels;

namespace Solrato.Platform20.DAL.Data.MachineLearningMapping
{
    /// <summary>
    ///     PredictionModelVersion  mapping class for fluid api.
    /// </summary>
    public class PredictionModelVersionMap : EntityTypeConfiguration<PredictionModelVersion>
    {
        /// <summary>
        ///     Initializes a new instance of the PredictionModelVersionMap class.
        /// </summary>
        public PredictionModelVersionMap()
        {
            // Version is only part of the key. The same number can repeat across models but only
            // once per model: (A, 1) and (B, 1) can coexist, while a second (A, 1) is rejected.
            HasKey(t => new { t.PredictionModelId, t.Version });

            Property(t => t.Comment)
                .HasMaxLength(300);

            // A version can be stored with no accuracy value.
            Property(t => t.Accuracy)
                .IsOptional();

            // Optimistic Concurrency Token
            Property(t => t.RowVersion)
                .IsFixedLength()
                .HasMaxLength(8)
                .IsRowVersion();

            // define the relationship
            HasRequired(t => t.PredictionModel)
                .WithMany(a => a.PredictionModelVersions)
                .HasForeignKey(t => t.PredictionModelId);

            // Table & Column Mappings
            ToTable("PredictionModelVersion", "MachineLearning");
            Property(t => t.PredictionModelId).HasColumnName("PredictionModelId");
            Property(t => t.Version).HasColumnName("Version");
            Property(t => t.Accuracy).HasColumnName("Accuracy");
            Property(t => t.Comment).HasColumnName("Comment");
            Property(t => t.CreatedDate).HasColumnName("CreatedDate");
            Property(t => t.UserId).HasColumnName("UserId");
        }
    }
}
