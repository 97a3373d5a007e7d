/*
 * Maps Version rows to the VERSION table: a product name of at most 50 characters, four required
 * version parts and a row-version concurrency column.
 */
using System.Data.Entity.ModelConfiguration;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Mapping
{
    public class VersionMap: EntityTypeConfiguration<Version>
	{
	    public VersionMap()
	    {
            HasKey(t => t.VersionId);
			Property(t => t.ProductName).IsRequired().HasMaxLength(50);
		    Property(t => t.Version1).IsRequired();
		    Property(t => t.Version2).IsRequired();
		    Property(t => t.Version3).IsRequired();
		    Property(t => t.Version4).IsRequired();
			Property(t => t.RowVersion).IsFixedLength().HasMaxLength(8).IsRowVersion();
			ToTable("VERSION");
	        Property(t => t.VersionId).HasColumnName("VERSIONID");
            // The ProductName property is stored in the SOFTWAREVERSION column, so queries written
            // against the table must use that column name.
            Property(t => t.ProductName).HasColumnName("SOFTWAREVERSION");
            Property(t => t.Version1).HasColumnName("VERSION1");
            Property(t => t.Version2).HasColumnName("VERSION2");
            Property(t => t.Version3).HasColumnName("VERSION3");
            Property(t => t.Version4).HasColumnName("VERSION4");
	        Property(t => t.RowVersion).HasColumnName("ROWVERSION");
	    }
	}
}
