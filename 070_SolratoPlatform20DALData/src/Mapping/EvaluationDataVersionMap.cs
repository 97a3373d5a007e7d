/*
 * Configures how Entity Framework stores EvaluationDataVersion rows: a key made from the
 * evaluation and its version number, column names and types, and links to the creating and
 * modifying users, a version and the owning evaluation.
 */
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Mapping
{
    using System;
    using System.Data.Entity.ModelConfiguration;

    internal class EvaluationDataVersionMap : EntityTypeConfiguration<EvaluationDataVersion>
    {
        public EvaluationDataVersionMap()
        {
            // Primary Key
            HasKey(t => new { t.EvaluationId, t.VersionNumber });

            // Properties
            Property(t => t.Description).HasMaxLength(1000);

            // Stored as the SQL Server xml type, so the database rejects a Definition that is not
            // well-formed XML.
            Property(t => t.Definition).HasColumnType("xml");

            // Table & Column Mappings
            ToTable("EvaluationDataVersion");
            Property(t => t.EvaluationId).HasColumnName("EvaluationId");
            Property(t => t.VersionNumber).HasColumnName("VersionNumber");
            Property(t => t.Description).HasColumnName("Description");
            Property(t => t.Definition).HasColumnName("Definition");
            Property(t => t.DefinitionVersion).HasColumnName("DefinitionVersion");
            Property(t => t.CreatedDate).HasColumnName("CreatedDate");
            Property(t => t.ModifiedDate).HasColumnName("ModifiedDate");
            Property(t => t.VersionComment).HasColumnName("VersionComment");

            // Relationships
            HasOptional(t => t.SolratoUserCreatedBy)
                .WithMany(t => t.EvaluationProtectedDatasCreatedBy)
                .Map(t => t.MapKey("CreatedBy"));

            HasOptional(t => t.SolratoUserModifiedBy)
                .WithMany(t => t.EvaluationProtectedDatasModifiedBy)
                .Map(t => t.MapKey("ModifiedBy"));

            HasOptional(t => t.Version)
                .WithMany(t => t.EvaluationProtectedDatas)
                .Map(t => t.MapKey("VersionId"));

            // EvaluationId is part of the key and also the required foreign key, so a version
            // cannot exist without its evaluation.
            HasRequired(t => t.Evaluation)
                .WithMany(t => t.EvaluationDataVersions)
                .HasForeignKey(d => d.EvaluationId);
        }
    }
}
