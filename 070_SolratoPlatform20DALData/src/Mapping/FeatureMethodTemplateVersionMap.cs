/*
 * Maps FeatureMethodTemplateVersion, giving each method template version a set of distinct Value
 * entries stored in its own table.
 */
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Mapping
{
    using System.Data.Entity.ModelConfiguration;

    public class FeatureMethodTemplateVersionMap : EntityTypeConfiguration<FeatureMethodTemplateVersion>
    {
        public FeatureMethodTemplateVersionMap()
        {
            // Primary Key
            HasKey(t => new { t.MethodTemplateVersionId, t.Value });

            // Table & Column Mappings
            ToTable("FeatureMethodTemplateVersion");
            Property(t => t.MethodTemplateVersionId).HasColumnName("MethodTemplateVersionId");
            Property(t => t.Value).HasColumnName("Value");

            // Relationships
            HasRequired(t => t.MethodTemplateVersion)
                .WithMany(t => t.Features)
                .HasForeignKey(t => t.MethodTemplateVersionId);
        }
    }
}
