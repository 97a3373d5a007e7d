/*
 * Maps published-procedure history entries to the ActionHistoryPublishedProcedure table under
 * Entity Framework 6. It combines the folder before-and-after fields of the method-template
 * history with the optional version number of the prediction-model history. It also adds an
 * IsGxpMode flag and an optional link to a signature, with the key column kept on this table.
 */
using System.Data.Entity.ModelConfiguration;

using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Mapping
{
    public class ActionHistoryPublishedProcedureMap : EntityTypeConfiguration<ActionHistoryPublishedProcedure>
    {
        /// <summary>
        /// WithOptionalDependent makes this history row the dependent side: it holds a nullable
        /// SignatureId column, the model treats each signature as linked to at most one entry, and
        /// the signature gets no navigation back.
        /// </summary>
        public ActionHistoryPublishedProcedureMap()
        {
            // Primary Key
            Property(t => t.Id).IsRequired()
                .HasDatabaseGeneratedOption(System.ComponentModel.DataAnnotations.Schema.DatabaseGeneratedOption.Identity);

            Property(t => t.PublishedProcedureId).IsRequired();

            Property(t => t.EventType).IsRequired();

            Property(t => t.Time).IsRequired();

            Property(t => t.Name).IsRequired().HasMaxLength(100);

            Property(t => t.BeforeValue).HasMaxLength(200);

            Property(t => t.BeforeFolderPath).HasMaxLength(2000);

            Property(t => t.AfterValue).HasMaxLength(200);

            Property(t => t.AfterFolderPath).HasMaxLength(2000);

            Property(t => t.IdentityName).HasMaxLength(200);

            // VersionNumber is nullable, so entries can be saved without a version.
            Property(t => t.VersionNumber).IsOptional();
            // Table & Column Mappings
            ToTable("ActionHistoryPublishedProcedure");
            Property(t => t.Id).HasColumnName("Id");
            Property(t => t.PublishedProcedureId).HasColumnName("PublishedProcedureId");
            Property(t => t.VersionNumber).HasColumnName("VersionNumber");
            Property(t => t.Name).HasColumnName("Name");
            Property(t => t.EventType).HasColumnName("EventType");
            Property(t => t.Time).HasColumnName("Time");
            Property(t => t.BeforeValue).HasColumnName("BeforeValue");
            // Folder ids get no length or required rule, so their nullability follows from their
            // property types alone.
            Property(t => t.BeforeFolderId).HasColumnName("BeforeFolderId");
            Property(t => t.BeforeFolderPath).HasColumnName("BeforeFolderPath");
            Property(t => t.AfterValue).HasColumnName("AfterValue");
            Property(t => t.AfterFolderId).HasColumnName("AfterFolderId");
            Property(t => t.AfterFolderPath).HasColumnName("AfterFolderPath");
            Property(t => t.IdentityName).HasColumnName("IdentityName");
            Property(t => t.IsImported).HasColumnName("IsImported");
            // IsGxpMode, like IsImported, is only given a column name, so whether it allows null
            // depends on its property type in the entity class.
            Property(t => t.IsGxpMode).HasColumnName("IsGxpMode");

            // Relationships
            HasOptional(t => t.Signature)
                .WithOptionalDependent()
                .Map(t => t.MapKey("SignatureId"));
        }
    }
}
