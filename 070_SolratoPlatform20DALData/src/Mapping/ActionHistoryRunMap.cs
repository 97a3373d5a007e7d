/*
 * Configures how Entity Framework stores ActionHistoryRun entities in the ActionHistoryRun table.
 * The first block sets generation, required and length rules, the second binds each property to a
 * column of the same name, and the last adds an optional link to ActivityHistory. Calls on the
 * same property add to one configuration rather than replace each other.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Mapping
{
    public class ActionHistoryRunMap : EntityTypeConfiguration<ActionHistoryRun>
    {
        public ActionHistoryRunMap()
        {
            // No HasKey is given, so the key comes from the Code First convention for a property
            // named Id. The database fills it on insert and Entity Framework reads the value back.
            Property(t => t.Id)
                .HasDatabaseGeneratedOption(DatabaseGeneratedOption.Identity);
            Property(t => t.RunId)
                .IsRequired();
            Property(t => t.EventType)
                .IsRequired();
            Property(t => t.Time)
                .IsRequired();
            Property(t => t.Name)
                .HasMaxLength(100);
            Property(t => t.BeforeValue)
                .HasMaxLength(200);
            Property(t => t.BeforeFolderPath)
                .HasMaxLength(2000);
            Property(t => t.AfterValue)
                .HasMaxLength(200);
            Property(t => t.AfterFolderPath)
                .HasMaxLength(2000);
            Property(t => t.IdentityName)
                .HasMaxLength(200);

            ToTable("ActionHistoryRun");
            Property(t => t.Id)
                .HasColumnName("Id");
            Property(t => t.RunId)
                .HasColumnName("RunId");
            Property(t => t.Name )
                .HasColumnName("Name");
            Property(t => t.EventType)
                .HasColumnName("EventType");
            Property(t => t.Time)
                .HasColumnName("Time");
            Property(t => t.BeforeValue)
                .HasColumnName("BeforeValue");
            // BeforeFolderId, AfterFolderId, IsImported and IsGxpMode get only a column name, so
            // their nullability and size follow the property types.
            Property(t => t.BeforeFolderId)
                .HasColumnName("BeforeFolderId");
            Property(t => t.BeforeFolderPath)
                .HasColumnName("BeforeFolderPath");
            Property(t => t.AfterValue)
                .HasColumnName("AfterValue");
            Property(t => t.AfterFolderId)
                .HasColumnName("AfterFolderId");
            Property(t => t.AfterFolderPath)
                .HasColumnName("AfterFolderPath");
            Property(t => t.IdentityName)
                .HasColumnName("IdentityName");
            Property(t => t.IsImported)
                .HasColumnName("IsImported");
            Property(t => t.IsGxpMode)
                .HasColumnName("IsGxpMode");

            // The entity has no foreign-key property for this link. MapKey adds a hidden
            // ActivityHistoryId column, which holds null for a run with no activity history.
            HasOptional(t => t.ActivityHistory)
                .WithMany(t => t.ActionHistoryRuns)
                .Map(t =>
                {
                     t.MapKey("ActivityHistoryId");
                });
        }
    }
}
