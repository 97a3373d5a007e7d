/*
 * Configures how Entity Framework stores ReportPoint entities in the REPORTPOINT table, with a
 * required Name of at most 50 characters, a required link to a curve and an optional link to
 * inject data.
 */
using System.Data.Entity.ModelConfiguration;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Mapping
{
	/// <summary>
	/// Provides the mapping for <see cref="ReportPoint"/>.
	/// </summary>
	public class ReportPointMap : EntityTypeConfiguration<ReportPoint>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ReportPointMap"/> class.
		/// </summary>
		public ReportPointMap()
		{
			// Primary Key
			this.HasKey(t => t.ReportPointId);

			// Properties
			this.Property(t => t.Name)
				.IsRequired()
				.HasMaxLength(50);

			// Table & Column Mappings
			this.ToTable("REPORTPOINT");
			// Each column is named explicitly in upper case, matching the table name.
			this.Property(t => t.ReportPointId).HasColumnName("REPORTPOINTID");
			this.Property(t => t.Time).HasColumnName("TIME");
			this.Property(t => t.Window).HasColumnName("WINDOW");
			this.Property(t => t.BaseLine).HasColumnName("BASELINE");
			this.Property(t => t.AbsoluteResponse).HasColumnName("ABSOLUTERESPONSE");
			this.Property(t => t.Slope).HasColumnName("SLOPE");
			this.Property(t => t.SD).HasColumnName("SD");
			this.Property(t => t.Lrsd).HasColumnName("LRSD");
			this.Property(t => t.MinValue).HasColumnName("MINVALUE");
			this.Property(t => t.MaxValue).HasColumnName("MAXVALUE");
			this.Property(t => t.MeanValue).HasColumnName("MEANVALUE");
			this.Property(t => t.RelativeResponse).HasColumnName("RELATIVERESPONSE");
			this.Property(t => t.Name).HasColumnName("NAME");

			// Relationships
			this.HasRequired(t => t.Curve)
				.WithMany(t => t.ReportPoints)
				.Map(t => t.MapKey("CURVEID"));
			// INJECTDATAID is nullable, so a report point can exist without inject data, while
			// CURVEID from the required Curve link cannot be null.
			this.HasOptional(t => t.InjectData)
				.WithMany(t => t.ReportPoints)
				.Map(t => t.MapKey("INJECTDATAID"));
		}
	}
}
