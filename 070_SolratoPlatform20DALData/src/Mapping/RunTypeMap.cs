/*
 * Configures how Entity Framework maps the RunType entity to the RUNTYPE table. It sets the key,
 * which strings are required and how long they may be, an 8-byte row version used as a concurrency
 * token, and the upper-case column names.
 */
using System.Data.Entity.ModelConfiguration;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Mapping
{
    /// <summary>
    /// Maps a <see cref="RunType"/>-entity for Entity Framework Code First generation.
    /// </summary>
    public class RunTypeMap : EntityTypeConfiguration<RunType>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RunTypeMap"/> class.
        /// </summary>
        public RunTypeMap()
        {
            // Primary Key
            this.HasKey(t => t.RunTypeId);

            // Properties
            this.Property(t => t.Application)
                .IsRequired()
                .HasMaxLength(100);

            this.Property(t => t.TypeOfRun)
                .IsRequired()
                .HasMaxLength(50);

            // IsRequired makes the SERVICEMODEREQUIRED column not null, and it does not set a
            // length.
            this.Property(t => t.ServiceModeRequired)
                .IsRequired();

            this.Property(t => t.Description)
                .HasMaxLength(150);

            // The database sets this value on each write, and a stale value makes an update fail
            // with a concurrency exception.
            this.Property(t => t.RowVersion)
                .IsFixedLength()
                .HasMaxLength(8)
                .IsRowVersion();

            // Table & Column Mappings
            this.ToTable("RUNTYPE");
            this.Property(t => t.RunTypeId).HasColumnName("RUNTYPEID");
            this.Property(t => t.Application).HasColumnName("APPLICATION");
            // The property is named TypeOfRun, but its column is named TYPE.
            this.Property(t => t.TypeOfRun).HasColumnName("TYPE");
            this.Property(t => t.ServiceModeRequired).HasColumnName("SERVICEMODEREQUIRED");
            this.Property(t => t.Description).HasColumnName("DESCRIPTION");
            this.Property(t => t.RowVersion).HasColumnName("ROWVERSION");
        }
    }
}
