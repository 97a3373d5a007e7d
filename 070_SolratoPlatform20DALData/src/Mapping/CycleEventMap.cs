/*
 * Tells Entity Framework how CycleEvent maps to the CYCLEEVENT table, with its key, column names
 * and a 100-character limit on the event parameters.
 */
using System.Data.Entity.ModelConfiguration;

using Solrato.Platform20.DAL.Entity.Models;

// ReSharper disable once CheckNamespace
namespace Solrato.Platform20.DAL.Data.Mapping
{
    public class CycleEventMap : EntityTypeConfiguration<CycleEvent>
    {
        public CycleEventMap()
        {
            this.HasKey(t => t.CycleEventId);
            this.Property(t => t.EventParameters).HasMaxLength(100);
            this.ToTable("CYCLEEVENT");
            this.Property(t => t.EventTime).HasColumnName("EVENTTIME");
            this.Property(t => t.EventId).HasColumnName("EVENTID");
            this.Property(t => t.EventParameters).HasColumnName("EVENTPARAMETERS");
            this.Property(t => t.CycleEventId).HasColumnName("CYCLEEVENTID");
            // Each event needs a Cycle, and the CYCLEID foreign key lives only in the table, with
            // no matching property on CycleEvent.
            this.HasRequired(t => t.Cycle).WithMany(t => t.CycleEvents).Map(t => t.MapKey("CYCLEID"));
        }
    }
}
