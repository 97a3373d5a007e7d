/*
 * Maps Cycle to the CYCLE table for Entity Framework, giving the key, column names and length
 * limits for title and step name, and tying each cycle to one Run.
 */
using System.Data.Entity.ModelConfiguration;

using Solrato.Platform20.DAL.Entity.Models;

// ReSharper disable once CheckNamespace
namespace Solrato.Platform20.DAL.Data.Mapping
{
    public class CycleMap : EntityTypeConfiguration<Cycle>
    {
        public CycleMap()
        {                                    
            this.HasKey(t => t.CycleId);
            this.Property(t => t.Title).HasMaxLength(100);
            this.Property(t => t.StepName).HasMaxLength(50);
            this.ToTable("CYCLE");
            this.Property(t => t.CycleId).HasColumnName("CYCLEID");
            this.Property(t => t.CycleNumber).HasColumnName("CYCLENUMBER");
            this.Property(t => t.Title).HasColumnName("TITLE");
            this.Property(t => t.StepName).HasColumnName("STEPNAME");
            this.Property(t => t.StepPurpose).HasColumnName("STEPPURPOSE");
            this.Property(t => t.Temperature).HasColumnName("TEMPERATURE");
            this.Property(t => t.Locked).HasColumnName("Locked");
            // Every cycle needs a Run; RUNID is a foreign key held only in the table, and
            // Run.Cycles is the collection on the other side.
            this.HasRequired(t => t.Run).WithMany(t => t.Cycles).Map(t => t.MapKey("RUNID"));
        }
    }
}
