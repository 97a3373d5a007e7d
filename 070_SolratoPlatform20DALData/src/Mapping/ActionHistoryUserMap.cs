/*
 * Configures the ActionHistoryUser table for Entity Framework. Id is generated by the database,
 * and user, event type, time, identity name, machine name and client type are required. Identity
 * name and machine name are capped at 200 characters, and each property is then bound to a column
 * of the same name.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Mapping
{
    public class ActionHistoryUserMap : EntityTypeConfiguration<ActionHistoryUser>
    {
        public ActionHistoryUserMap()
        {
            Property(t => t.Id)
                .HasDatabaseGeneratedOption(DatabaseGeneratedOption.Identity);
            Property(t => t.UserId)
                .IsRequired();
            Property(t => t.EventType)
                .IsRequired();
            Property(t => t.Time)
                .IsRequired();
            Property(t => t.IdentityName)
                .IsRequired();
            Property(t => t.IdentityName)
                .HasMaxLength(200);
            // As with IdentityName, the required and length rules come from separate calls on the
            // same property configuration, and both apply.
            Property(t => t.MachineName)
                .IsRequired();
            Property(t => t.MachineName)
                .HasMaxLength(200);
            Property(t => t.ClientType)
                .IsRequired();
            ToTable("ActionHistoryUser");
            Property(t => t.Id)
                .HasColumnName("Id");
            Property(t => t.UserId)
                .HasColumnName("UserId");
            Property(t => t.EventType)
                .HasColumnName("EventType");
            Property(t => t.Time)
                .HasColumnName("Time");
            Property(t => t.IdentityName)
                .HasColumnName("IdentityName");
            Property(t => t.MachineName)
                .HasColumnName("MachineName");
            Property(t => t.ClientType)
                .HasColumnName("ClientType");
        }
    }
}
