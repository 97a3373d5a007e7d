/*
 * Maps prediction-model history entries to the ActionHistoryPredictionModel table under Entity
 * Framework 6. It has the same required fields and value limits as the method-template history
 * mapping, but no folder fields, and it adds an optional version number. The database assigns Id
 * as an identity on insert.
 */
using System.Data.Entity.ModelConfiguration;

using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Mapping
{
    public class ActionHistoryPredictionModelMap : EntityTypeConfiguration<ActionHistoryPredictionModel>
    {
        /// <summary>
        /// Because Id is an identity, the application leaves it unset; after SaveChanges it holds
        /// the value the database generated.
        /// </summary>
        public ActionHistoryPredictionModelMap()
        {
            // Primary Key
            Property(t => t.Id).IsRequired()
                .HasDatabaseGeneratedOption(System.ComponentModel.DataAnnotations.Schema.DatabaseGeneratedOption.Identity);

            Property(t => t.PredictionModelId).IsRequired();

            Property(t => t.EventType).IsRequired();

            Property(t => t.Time).IsRequired();

            Property(t => t.Name).IsRequired().HasMaxLength(100);

            Property(t => t.BeforeValue).HasMaxLength(200);

            Property(t => t.AfterValue).HasMaxLength(200);

            Property(t => t.IdentityName).HasMaxLength(200);

            // IsOptional makes VersionNumber a nullable column, so an entry can be stored with no
            // version.
            Property(t => t.VersionNumber).IsOptional();
            // Table & Column Mappings
            ToTable("ActionHistoryPredictionModel");
            Property(t => t.Id).HasColumnName("Id");
            Property(t => t.PredictionModelId).HasColumnName("PredictionModelId");
            // VersionNumber is mapped right after the model id, but column order in generated
            // tables follows EF's own rules, not the order of these calls.
            Property(t => t.VersionNumber).HasColumnName("VersionNumber");
            Property(t => t.Name).HasColumnName("Name");
            Property(t => t.EventType).HasColumnName("EventType");
            Property(t => t.Time).HasColumnName("Time");
            Property(t => t.BeforeValue).HasColumnName("BeforeValue");
            Property(t => t.AfterValue).HasColumnName("AfterValue");
            Property(t => t.IdentityName).HasColumnName("IdentityName");
            Property(t => t.IsImported).HasColumnName("IsImported");
        }
    }
}
