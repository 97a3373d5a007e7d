/*
 * Maps FeatureMethodTemplate rows, each a single Value attached to one method template, to the
 * FEATUREMETHODTEMPLATE table.
 */
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Mapping
{
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Data.Entity.ModelConfiguration;
    using Entity.Models;

    public class FeatureMethodTemplateMap : EntityTypeConfiguration<FeatureMethodTemplate>
    {
        public FeatureMethodTemplateMap()
        {
            // Primary Key
            HasKey(f => new {f.MethodTemplateId, f.Value});

            // Table & Column Mappings
            ToTable("FEATUREMETHODTEMPLATE");

            Property(t => t.MethodTemplateId).HasColumnName("METHODTEMPLATEID");
            Property(t => t.Value).HasColumnName("VALUE");

            // Relationships

            HasRequired(t => t.MethodTemplate)
                .WithMany(t => t.Features)
                .HasForeignKey(t => t.MethodTemplateId);
        }
    }
}
