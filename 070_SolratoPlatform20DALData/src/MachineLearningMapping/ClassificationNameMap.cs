/*
 * Configures how Entity Framework 6 maps ClassificationName to the
 * MachineLearning.ClassificationName table. It uses Id as the key and requires the index, the type
 * and the model id. It caps the length of the two user-defined texts. It sets a required link to
 * PredictionModel through PredictionModelId, so each row belongs to one model that lists it in
 * ClassificationNames.
 */
using System.Data.Entity.ModelConfiguration;
using Solrato.Platform20.DAL.Entity.MachineLearningModels;

namespace Solrato.Platform20.DAL.Data.MachineLearningMapping
{
    public class ClassificationNameMap : EntityTypeConfiguration<ClassificationName>
    {
        public ClassificationNameMap()
        {
            // Primary Key
            HasKey(t => t.Id);

            // Properties
            Property(t => t.ClassificationIndex)
                .IsRequired();

            Property(t => t.ClassificationType)
                .IsRequired();

            Property(t => t.Id)
                .IsRequired();

            Property(t => t.PredictionModelId)
                .IsRequired();

            // RowVersion is an 8-byte fixed-length rowversion column that the database sets on
            // each write. EF adds it to update and delete conditions, so SaveChanges fails with a
            // concurrency error if the row changed since it was loaded.
            Property(t => t.RowVersion)
                .IsFixedLength()
                .HasMaxLength(8)
                .IsRowVersion();

            // Name and purpose are not required and may stay null; only their lengths are capped,
            // at 100 and 500 characters.
            Property(t => t.UserDefinedName)
                .HasMaxLength(100);

            Property(t => t.UserDefinedPurpose)
                .HasMaxLength(500);

            // Relationships
            HasRequired(t => t.PredictionModel)
                .WithMany(a => a.ClassificationNames)
                .HasForeignKey(t => t.PredictionModelId);

            // Table & Column Mappings
            ToTable("ClassificationName", "MachineLearning");
            // Each column name equals its property name, so these calls only make the default
            // naming explicit.
            Property(t => t.ClassificationIndex).HasColumnName("ClassificationIndex");
            Property(t => t.ClassificationType).HasColumnName("ClassificationType");
            Property(t => t.Id).HasColumnName("Id");
            Property(t => t.PredictionModelId).HasColumnName("PredictionModelId");
            Property(t => t.RowVersion).HasColumnName("RowVersion");
            Property(t => t.UserDefinedName).HasColumnName("UserDefinedName");
            Property(t => t.UserDefinedPurpose).HasColumnName("UserDefinedPurpose");
        }
    }
}
