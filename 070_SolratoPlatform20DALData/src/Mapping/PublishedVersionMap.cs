/*
 * Configures how Entity Framework stores PublishedVersion entities: a two-part key, string length
 * limits, explicit column names in the PublishedVersion table, and five links to related entities,
 * three required and one optional using hidden key columns plus one using a key property.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Data.Entity.ModelConfiguration;
using System.Diagnostics.CodeAnalysis;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Mapping
{
	/// <summary>
	/// Provides EF configuration for <see cref="PublishedVersion"/>.
	/// </summary>
	public class PublishedVersionMap : EntityTypeConfiguration<PublishedVersion>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PublishedVersionMap"/> class.
		/// </summary>
		[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "EntityFramework requires excessive class coupling")]
		public PublishedVersionMap()
		{
			// Rows are identified by procedure plus version number, so a VersionNumber may repeat
			// across procedures, for example (7, 1) and (8, 1), but not within one procedure.
			this.HasKey(t => new { t.PublishedProcedureId, t.VersionNumber });

			// These limits set the column sizes.
			this.Property(t => t.Description)
			    .HasMaxLength(1000);
			this.Property(t => t.Comment)
			    .HasMaxLength(1000);
			this.Property(t => t.MethodTemplateName)
			    .HasMaxLength(100);
			this.Property(t => t.EvaluationTemplateName)
			    .HasMaxLength(100);
			this.Property(t => t.EffectiveDate)
			    .IsOptional();

			this.ToTable("PublishedVersion");
			this.Property(t => t.PublishedProcedureId).HasColumnName("PublishedProcedureId");
			this.Property(t => t.VersionNumber).HasColumnName("VersionNumber");
			this.Property(t => t.Description).HasColumnName("Description");
			this.Property(t => t.Comment).HasColumnName("Comment");
			this.Property(t => t.MethodTemplateName).HasColumnName("MethodTemplateName");
			this.Property(t => t.EvaluationTemplateName).HasColumnName("EvaluationTemplateName");
			this.Property(t => t.CreatedDate).HasColumnName("CreatedDate");
			this.Property(t => t.EffectiveDate).HasColumnName("EffectiveDate");
			this.Property(t => t.Status).HasColumnName("Status");

			// MapKey adds a CreatedBy foreign key column that has no property on the entity, so
			// the link is set only through the navigation property.
			this.HasRequired(t => t.CreatedBy)
			    .WithMany(t => t.PublishedVersions)
			    .Map(t => t.MapKey("CreatedBy"));

			this.HasRequired(t => t.Version)
			    .WithMany(t => t.PublishedVersions)
			    .Map(t => t.MapKey("VersionId"));

			// This link instead reuses the key property PublishedProcedureId as its foreign key.
			this.HasRequired(t => t.PublishedProcedure)
			    .WithMany(t => t.PublishedVersions)
			    .HasForeignKey(s => s.PublishedProcedureId);

			// With cascade off, deleting a template version does not delete the published versions
			// that point to it.
			this.HasRequired(t => t.MethodTemplateVersion)
			    .WithMany(t => t.PublishedVersions)
			    .Map(t => t.MapKey("MethodTemplateVersionId"))
			    .WillCascadeOnDelete(false);

			// Being optional, EvaluationTemplateVersionId is nullable, so a published version may
			// have no evaluation template.
			this.HasOptional(t => t.EvaluationTemplateVersion)
			    .WithMany(t => t.PublishedVersions)
			    .Map(t => t.MapKey("EvaluationTemplateVersionId"))
			    .WillCascadeOnDelete(false);
		}
	}
}
