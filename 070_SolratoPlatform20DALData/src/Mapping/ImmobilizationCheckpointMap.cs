/*
 * Maps ImmobilizationCheckpoint entities to the ImmobilizationCheckpoint table, keyed by
 * ImmobilizationCheckpointId, with no length, required or relationship rules.
 */
using System.Data.Entity.ModelConfiguration;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Mapping
{
    public class ImmobilizationCheckpointMap : EntityTypeConfiguration<ImmobilizationCheckpoint>
    {
        public ImmobilizationCheckpointMap()
        {
            // Primary Key
            HasKey(t => t.ImmobilizationCheckpointId);

            // Table & Column Mappings
            ToTable("ImmobilizationCheckpoint");
            Property(t => t.ImmobilizationCheckpointId).HasColumnName("ImmobilizationCheckpointId");
            // IsBlocking and Result keep their property names as column names, so these mappings
            // only make the convention explicit.
            Property(t => t.IsBlocking).HasColumnName("IsBlocking");
            Property(t => t.Result).HasColumnName("Result");
        }
    }
}
