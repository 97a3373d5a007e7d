/*
 * Configures the ActionHistorySignaturesConfig table for Entity Framework. Id is the key, every
 * other configured property is required, and IdentityName and Comment are capped at 200 and 1000
 * characters. The second block binds each property to a column with its own name.
 */
using System.Data.Entity.ModelConfiguration;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Mapping
{
    public class ActionHistorySignaturesConfigMap : EntityTypeConfiguration<ActionHistorySignaturesConfig>
    {
        public ActionHistorySignaturesConfigMap()
        {
            // Primary Key
            HasKey(t => t.Id);

            Property(t => t.SignatureConfigId)
                .IsRequired();
            Property(t => t.UserId)
                .IsRequired();
            Property(t => t.IdentityName)
                .HasMaxLength(200)
                .IsRequired();
            Property(t => t.ArtifactType)
                .IsRequired();
            Property(t => t.Comment)
               .HasMaxLength(1000)
               .IsRequired();
            Property(t => t.Time)
                .IsRequired();

            // Id gets no column mapping here, so its column is named by convention after the
            // property.
            ToTable("ActionHistorySignaturesConfig");
            Property(t => t.SignatureConfigId).HasColumnName("SignatureConfigId");
            Property(t => t.UserId).HasColumnName("UserId");
            Property(t => t.IdentityName).HasColumnName("IdentityName");
            Property(t => t.ArtifactType).HasColumnName("ArtifactType");
            Property(t => t.Comment).HasColumnName("Comment");
            Property(t => t.Time).HasColumnName("Time");            
        }
    }
}
