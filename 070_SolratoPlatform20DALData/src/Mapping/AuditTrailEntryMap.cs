/*
 * Maps AuditTrailEntry to the AuditTrailEntry table, with length limits on the text columns. It
 * also links entries many-to-many with EvaluationDataVersions through a separate join table.
 */
using System.Data.Entity.Infrastructure.Annotations;
using System.Data.Entity.ModelConfiguration;
using System.Data.Entity.ModelConfiguration.Conventions;
using System.ComponentModel.DataAnnotations.Schema;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Mapping
{
    /// <summary>
    /// Mapping für alle benötigten Informationen für ein AuditTrailEntry.<see cref="AuditTrailEntry"/>.
    /// </summary>
    public class AuditTrailEntryMap : EntityTypeConfiguration<AuditTrailEntry>
    {
        /// <summary>
        /// Erstellt eine neue Instanz der <see cref="AuditTrailEntryMap "/> Klasse.
        /// </summary>
        public AuditTrailEntryMap()
        {
            HasKey(t => t.AuditTrailEntryId);

            // Action is limited to 500 characters and Comment, below, to 1000.
            Property(t => t.Action)
                .HasMaxLength(500);

            Property(t => t.Comment)
                .HasMaxLength(1000);

            // Table & Column Mappings
            ToTable("AuditTrailEntry");
            Property(t => t.AuditTrailEntryId).HasColumnName("AuditTrailEntryId");
            Property(t => t.Action).HasColumnName("Action");
            Property(t => t.Comment).HasColumnName("Comment");
            Property(t => t.ActionDate).HasColumnName("ActionDate");

            // The join table holds one key column for the entry and two for the version. This
            // means an EvaluationDataVersion is identified by a two-part key, and the right-key
            // names must follow the order of that key.
            HasMany(t => t.EvaluationDataVersions)
                .WithMany(t => t.AuditTrailEntrys)
                .Map(m =>
                {
                    m.ToTable("AuditTrailToEvaluationVersionMap");
                    m.MapLeftKey("AuditTrailEntryId");
                    m.MapRightKey("EvaluationId", "VersionNumber");
                });
        }
    }
}
