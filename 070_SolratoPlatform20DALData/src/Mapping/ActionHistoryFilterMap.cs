/*
 * Configures Entity Framework's mapping of ActionHistoryFilter records. It stores FilterData in an
 * xml column and ties every filter to exactly one SolratoUser.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Mapping
{
    public class ActionHistoryFilterMap : EntityTypeConfiguration<ActionHistoryFilter>
    {
        public ActionHistoryFilterMap()
        {
            this.Property(t => t.Id).HasDatabaseGeneratedOption(DatabaseGeneratedOption.Identity);

            this.Property(t => t.Name).IsRequired().HasMaxLength(100);

            this.Property(t => t.Description).HasMaxLength(200);

            this.Property(t => t.LastUsedDate).IsRequired();

            // HasColumnType("xml") makes the column the SQL Server xml type, so the stored content
            // must be well-formed XML or the database rejects it.
            this.Property(t => t.FilterData).IsRequired().HasColumnType("xml");

            this.ToTable(nameof(ActionHistoryFilter));

            this.Property(t => t.Id).HasColumnName(nameof(ActionHistoryFilter.Id));

            this.Property(t => t.Name).HasColumnName(nameof(ActionHistoryFilter.Name));

            this.Property(t => t.Description).HasColumnName(nameof(ActionHistoryFilter.Description));

            this.Property(t => t.LastUsedDate).HasColumnName(nameof(ActionHistoryFilter.LastUsedDate));

            this.Property(t => t.FilterData).HasColumnName(nameof(ActionHistoryFilter.FilterData));

            // An independent association: the NOT NULL UserId column holds the owner's key without
            // a foreign-key property on the entity. SolratoUser.ActionHistoryFilters lists each
            // user's filters.
            this.HasRequired(t => t.SolratoUser).WithMany(t => t.ActionHistoryFilters).Map(t => t.MapKey("UserId"));
        }
    }
}
