/*
 * Configures how Entity Framework maps ActivityHistory to the ACTIVITYHISTORY table. It sets
 * column names and length limits, a row-version concurrency column, and three associations whose
 * foreign key columns exist only in the table, not as entity properties.
 */
using System.Data.Entity.ModelConfiguration;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Mapping
{
	public class ActivityHistoryMap : EntityTypeConfiguration<ActivityHistory>
	{
		public ActivityHistoryMap()
		{
			HasKey(t => t.ActivityHistoryId);
			Property(t => t.StopDate).IsOptional();
			Property(t => t.ExitCode).HasMaxLength(30);
			Property(t => t.ErrorDescription).HasMaxLength(300);
			Property(t => t.Name).HasMaxLength(100).IsRequired();
			// An 8-byte fixed-length rowversion that the database generates; Entity Framework uses
			// it as a concurrency token, so an update fails if the row changed since it was read.
			Property(t => t.RowVersion).IsFixedLength().HasMaxLength(8).IsRowVersion();
			ToTable("ACTIVITYHISTORY");
			Property(t => t.StartDate).HasColumnName("STARTDATE");
			Property(t => t.StopDate).HasColumnName("STOPDATE");
			Property(t => t.State).HasColumnName("STATE");
			Property(t => t.ExitCode).HasColumnName("EXITCODE");
			Property(t => t.ErrorDescription).HasColumnName("ERRORDESCRIPTION");
			Property(t => t.Name).HasColumnName("NAME");
			Property(t => t.ExternalId).HasColumnName("EXTERNALID");
			Property(t => t.RowVersion).HasColumnName("ROWVERSION");
			// Required, so every history row must reference a user through USERID.
			HasRequired(t => t.SolratoUser)
				.WithMany(t => t.ActivityHistories)
				.Map(t =>
				{
					t.MapKey("USERID");
				});
			// Column order must match the order of the Instrument key parts, so INSTRUMENTID pairs
			// with the first key part and INSTRUMENTVERSION with the second.
			HasRequired(t => t.Instrument)
				.WithMany(t => t.ActivityHistories)
				.Map(d =>
				{
					d.MapKey("INSTRUMENTID", "INSTRUMENTVERSION");
				});
			// Optional, so RUNTYPEID is nullable and a history row may have no run type.
			HasOptional(t => t.RunType)
				.WithMany(t => t.ActivityHistories)
				.Map(t =>
				{
					t.MapKey("RUNTYPEID");
				});
		}
	}
}
