/*
 * Maps EvaluationData to its table with an XML definition column and a row-version concurrency
 * token. Creator, modifier and version are optional links stored in foreign-key columns that have
 * no matching entity properties. Each record is the dependent side of a one-to-zero-or-one link to
 * its Evaluation and is removed when that Evaluation is deleted.
 */
using System.Data.Entity.ModelConfiguration;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Mapping
{
    /// <summary>
    /// Mapping für alle benötigten Informationen für ein EvaluationData.<see cref="EvaluationData"/>.
    /// </summary>
    public class EvaluationDataMap : EntityTypeConfiguration<EvaluationData>
    {
        /// <summary>
        /// Erstellt eine neue Instanz der <see cref="EvaluationDataMap "/> Klasse.
        /// </summary>
        public EvaluationDataMap()
        {
            //PrimaryKey configuration
            HasKey(t => t.EvaluationId);

            // Properties
            Property(t => t.Description)
                .HasMaxLength(1000);

            // Stores Definition in a SQL Server xml column, so the database accepts only
            // well-formed XML there.
            Property(t => t.Definition)
                .HasColumnType("xml");

            // This is the same eight-byte rowversion concurrency check that the other mappings
            // use.
            Property(t => t.RowVersion)
                .IsFixedLength()
                .HasMaxLength(8)
                .IsRowVersion();

            // Table & Column Mappings
            ToTable("EvaluationData");
            Property(t => t.EvaluationId).HasColumnName("EvaluationId");
            Property(t => t.Description).HasColumnName("Description");
            Property(t => t.Definition).HasColumnName("Definition");
            Property(t => t.DefinitionVersion).HasColumnName("DefinitionVersion");
            Property(t => t.CreatedDate).HasColumnName("CreatedDate");
            Property(t => t.ModifiedDate).HasColumnName("ModifiedDate");
            Property(t => t.RowVersion).HasColumnName("RowVersion");

            // MapKey creates a nullable CreatedBy column without a foreign-key property on the
            // entity, so the link is set only through the navigation property.
            HasOptional(t => t.SolratoUserCreatedBy)
                .WithMany(t => t.EvaluationDatasCreatedBy)
                .Map(t => t.MapKey("CreatedBy"));

            HasOptional(t => t.SolratoUserModifiedBy)
                .WithMany(t => t.EvaluationDatasModifiedBy)
                .Map(t => t.MapKey("ModifiedBy"));

            // Like the user links, the version link is stored in a VersionId column that has no
            // property.
            HasOptional(t => t.Version)
                .WithMany(t => t.EvaluationDatas)
                .Map(t => t.MapKey("VersionId"));

            // EvaluationData is the dependent side here, so its key EvaluationId also serves as
            // the foreign key to Evaluation. Deleting an Evaluation cascades to its
            // EvaluationData.
            HasRequired(t => t.Evaluation)
                .WithOptional(t => t.EvaluationData)
                .WillCascadeOnDelete();
        }
    }
}
