/*
 * Maps instruments to the INSTRUMENT table, with a row version for optimistic concurrency and
 * optional links to a Chip and an Ifc.
 */
using System.Data.Entity.ModelConfiguration;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Mapping
{
    /// <summary>
    /// An instrument is identified by id and version together, as RunMap's and ActivityHistoryMap's
    /// MapKey("INSTRUMENTID", "INSTRUMENTVERSION") expect.
    /// </summary>
    public class InstrumentMap : EntityTypeConfiguration<Instrument>
    {
        public InstrumentMap()
        {
            HasKey(t => new { t.InstrumentId, t.Version });

            // IsRowVersion makes this 8-byte column a concurrency token that the database sets, so
            // an update from a stale copy matches no row and Entity Framework reports a
            // concurrency failure.
            Property(t => t.RowVersion)
                .IsRequired()
                .IsFixedLength()
                .HasMaxLength(8)
                .IsRowVersion();

            ToTable("INSTRUMENT");
            Property(t => t.InstrumentId).HasColumnName("INSTRUMENTID");
            Property(t => t.Version).HasColumnName("INSTRUMENTVERSION");
            Property(t => t.Name).HasColumnName("NAME");
            Property(t => t.ProcessingUnit).HasColumnName("PROCESSINGUNIT");
            Property(t => t.Type).HasColumnName("TYPE");
            Property(t => t.Active).HasColumnName("ACTIVE");
            Property(t => t.Hotel).HasColumnName("HOTEL");
            Property(t => t.Status).HasColumnName("STATUS");
            Property(t => t.Description).HasColumnName("DESCRIPTION");
            Property(t => t.RowVersion).HasColumnName("ROWVERSION");

            // A chip is referenced by two columns, id and version, with no foreign key property on
            // the entity; both may be null because the link is optional.
            HasOptional(t => t.Chip)
                .WithMany(t => t.Instruments)
                .Map(t => t.MapKey("CHIPID", "CHIPVERSION"));

            HasOptional(t => t.Ifc)
                .WithMany(t => t.Instruments)
                .Map(t => t.MapKey("IFCID"));
        }
    }
}
