/*
 * Configures Entity Framework to map PredictionModel onto the MachineLearning.PredictionModel
 * table. Id is the key; Name, ApplicationType and CompatibilityVersion are required; Name and
 * Description have length limits.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.Infrastructure.Annotations;
using System.Data.Entity.ModelConfiguration;
using Solrato.Platform20.DAL.Entity.MachineLearningModels;

namespace Solrato.Platform20.DAL.Data.MachineLearningMapping
{
    /// <summary>
    ///     Prediction model mapping class for fluid api.
    /// </summary>
    public class PredictionModelMap : EntityTypeConfiguration<PredictionModel>
    {
        /// <summary>
        ///     Initializes a new instance of the PredictionModelMap class.
        /// </summary>
        public PredictionModelMap()
        {
            HasKey(t => t.Id);

            // The unique index makes the database reject a second model with the same name. The
            // 100-character limit keeps Name a bounded column that can serve as an index key.
            Property(t => t.Name)
                .IsRequired()
                .HasMaxLength(100)
                .HasColumnAnnotation(
                    "Index", new IndexAnnotation(new IndexAttribute { IsUnique = true }));

            Property(t => t.ApplicationType)
                .IsRequired();

            Property(t => t.CompatibilityVersion)
                .IsRequired();

            // Description is optional and may hold up to 300 characters.
            Property(t => t.Description)
                .HasMaxLength(300);

            // Table & Column Mappings
            ToTable("PredictionModel", "MachineLearning");
            Property(t => t.Id).HasColumnName("Id");
            Property(t => t.Name).HasColumnName("Name");
            Property(t => t.Description).HasColumnName("Description");
            Property(t => t.ApplicationType).HasColumnName("ApplicationType");
            Property(t => t.CompatibilityVersion).HasColumnName("CompatibilityVersion");
            Property(t => t.IsReadOnly).HasColumnName("IsReadOnly");
        }
    }
}
