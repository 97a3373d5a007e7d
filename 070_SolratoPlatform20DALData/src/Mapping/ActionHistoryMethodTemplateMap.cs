/*
 * Maps method-template history entries to the ActionHistoryMethodTemplate table under Entity
 * Framework 6. Each entry holds a template id, event type, time and name, plus before and after
 * values and folder locations, so one change is stored as a from-to pair. The database assigns Id
 * as an identity on insert.
 */
using System.Data.Entity.ModelConfiguration;

using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Mapping
{
    public class ActionHistoryMethodTemplateMap : EntityTypeConfiguration<ActionHistoryMethodTemplate>
    {
        /// <summary>
        /// Length limits set here become column sizes when the schema is generated and are checked
        /// by validation on save, so a 101-character Name is rejected before it reaches the
        /// database.
        /// </summary>
        public ActionHistoryMethodTemplateMap()
        {
            // Primary Key
            Property(t => t.Id).IsRequired()
                .HasDatabaseGeneratedOption(System.ComponentModel.DataAnnotations.Schema.DatabaseGeneratedOption.Identity);

            Property(t => t.MethodTemplateId).IsRequired();

            Property(t => t.EventType).IsRequired();

            Property(t => t.Time).IsRequired();

            Property(t => t.Name).IsRequired().HasMaxLength(100);

            Property(t => t.MethodTemplateType).IsRequired();

            Property(t => t.BeforeValue).HasMaxLength(200);

            // Folder paths allow 2000 characters, against 200 for the plain before and after
            // values.
            Property(t => t.BeforeFolderPath).HasMaxLength(2000);

            Property(t => t.AfterValue).HasMaxLength(200);

            Property(t => t.AfterFolderPath).HasMaxLength(2000);

            // Unlike the ignored-reminder mapping, IdentityName is not marked required here, so an
            // entry can be saved with a null identity.
            Property(t => t.IdentityName).HasMaxLength(200);
            // Table & Column Mappings
            ToTable("ActionHistoryMethodTemplate");
            // These names match the property names, but stating them fixes the mapping, so
            // renaming a property later leaves its column name unchanged.
            Property(t => t.Id).HasColumnName("Id");
            Property(t => t.MethodTemplateId).HasColumnName("MethodTemplateId");
            Property(t => t.Name).HasColumnName("Name");
            Property(t => t.EventType).HasColumnName("EventType");
            Property(t => t.Time).HasColumnName("Time");
            Property(t => t.BeforeValue).HasColumnName("BeforeValue");
            Property(t => t.BeforeFolderId).HasColumnName("BeforeFolderId");
            Property(t => t.BeforeFolderPath).HasColumnName("BeforeFolderPath");
            Property(t => t.AfterValue).HasColumnName("AfterValue");
            Property(t => t.AfterFolderId).HasColumnName("AfterFolderId");
            Property(t => t.AfterFolderPath).HasColumnName("AfterFolderPath");
            Property(t => t.IdentityName).HasColumnName("IdentityName");
            Property(t => t.IsImported).HasColumnName("IsImported");
        }
    }
}
