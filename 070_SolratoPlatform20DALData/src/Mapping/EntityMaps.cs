/*
 * Entity Framework 6 fluent mappings that tie the platform's entity classes to their upper-case
 * database tables and columns, covering keys, text length limits, row-version concurrency columns
 * and the relationships between users, chips, spots, curves, axis types and curve metadata. Each
 * class is a configuration that takes effect only once it is added to a model builder's
 * configurations while the context builds its model. Several relationships use MapKey, so their
 * foreign-key columns live only in the database and have no property on the entity.
 */
using System.Data.Entity.ModelConfiguration;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Mapping
{

    /// <summary>
    /// Maps one marker template record per user to MARKERTEMPLATELASTUSED; the relationship at the
    /// end makes it a one-to-zero-or-one link whose USERID column is hidden from the entity.
    /// </summary>
    public class MarkerTemplateLastUsedMap : EntityTypeConfiguration<MarkerTemplateLastUsed>
    {
        public MarkerTemplateLastUsedMap()
        {
            // Primary Key
            HasKey(t => t.Id);

            // Properties
            Property(t => t.Name)
                .IsRequired()
                .HasMaxLength(60);

            // IsRowVersion marks an 8-byte store-generated column that EF adds to the WHERE clause
            // of updates and deletes, so a row changed by someone else since it was loaded makes
            // SaveChanges throw a concurrency exception. No HasColumnName follows for it here, so
            // the column keeps the property name.
            Property(t => t.RowVersion)
                .IsRequired()
                .IsFixedLength()
                .HasMaxLength(8)
                .IsRowVersion();

            // Table & Column Mappings
            ToTable("MARKERTEMPLATELASTUSED");

            // Column names are set one by one; properties without a mapping fall back to their own
            // names.
            Property(t => t.Id)
                .HasColumnName("ID");

            Property(t => t.Name)
                .HasColumnName("NAME");


            // Relationships
            HasRequired(t => t.User)
                .WithOptional(t => t.LastUsedMarkerTemplate)
                .Map(t => t.MapKey("USERID"));

        }
    }

    /// <summary>
    /// Axis type lookup table. Curves refer to it twice, for the X and the Y axis, through the
    /// navigation collections set up in CurveMap.
    /// </summary>
    public class AxisTypeMap : EntityTypeConfiguration<Axistype>
    {
        public AxisTypeMap()
        {
            // Primary Key
            HasKey(t => t.Axistypeid);

            // Properties
            Property(t => t.Type)
                .IsRequired()
                .HasMaxLength(25);

            Property(t => t.Unit)
                .IsRequired()
                .HasMaxLength(25);

            // Table & Column Mappings
            ToTable("AXISTYPE");

            // Maps to the primary key column.
            Property(t => t.Axistypeid)
                .HasColumnName("AXISTYPEID");

            Property(t => t.Type)
                .HasColumnName("TYPE");

            Property(t => t.Unit)
                .HasColumnName("UNIT");
        }
    }
    /// <summary>
    /// Users are keyed by UserId; IdentityName and FullName are both required and capped at 200
    /// characters.
    /// </summary>
    public class SolratoUserMap : EntityTypeConfiguration<SolratoUser>
    {
        public SolratoUserMap()
        {
            // Primary Key
            HasKey(t => t.UserId);

            // Properties
            Property(t => t.IdentityName)
                .IsRequired()
                .HasMaxLength(200);

            Property(t => t.FullName)
                .IsRequired()
                .HasMaxLength(200);

            // Same 8-byte concurrency column as in the other row-versioned maps here.
            Property(t => t.RowVersion)
                .IsRequired()
                .IsFixedLength()
                .HasMaxLength(8)
                .IsRowVersion();

            // Table & Column Mappings
            ToTable("SOLRATOUSER");

            Property(t => t.UserId)
                .HasColumnName("USERID");

            Property(t => t.IdentityName)
                .HasColumnName("IDENTITYNAME");

            Property(t => t.FullName)
                .HasColumnName("FULLNAME");

            Property(t => t.RowVersion)
                .HasColumnName("ROWVERSION");
        }
    }
    /// <summary>
    /// Chips have a composite key of ChipId plus ChipVersion, so the same ChipId may appear once
    /// per version; anything referencing a chip must supply both parts.
    /// </summary>
    public class ChipMap : EntityTypeConfiguration<Chip>
    {
        public ChipMap()
        {
            // Primary Key
            HasKey(t => new { t.ChipId, t.ChipVersion });

            // Properties
            Property(t => t.LotNumber)
                .IsRequired()
                .HasMaxLength(100);

            Property(t => t.Name)
                .IsRequired()
                .HasMaxLength(100);

            Property(t => t.ChipType)
                .IsRequired()
                .HasMaxLength(100);

            // Comments has no IsRequired, so it may be null, but is capped at 1000 characters.
            Property(t => t.Comments)
                .HasMaxLength(1000);

            Property(t => t.RowVersion)
                .IsRequired()
                .IsFixedLength()
                .HasMaxLength(8)
                .IsRowVersion();
            // Table & Column Mappings
            ToTable("CHIP");

            Property(t => t.ChipId)
                .HasColumnName("CHIPID");

            Property(t => t.ChipVersion)
                .HasColumnName("CHIPVERSION");

            Property(t => t.LotNumber)
                .HasColumnName("LOTNUMBER");

            // The three date properties get no length or required settings, so their nullability
            // follows their CLR types.
            Property(t => t.FirstDockDate)
                .HasColumnName("FIRSTDOCKDATE");

            Property(t => t.LastUseDate)
                .HasColumnName("LASTUSEDATE");

            Property(t => t.LastModDate)
                .HasColumnName("LASTMODDATE");

            Property(t => t.Name)
                .HasColumnName("NAME");

            Property(t => t.ChipType)
                .HasColumnName("CHIPTYPE");

            Property(t => t.Comments)
                .HasColumnName("COMMENTS");

            Property(t => t.RowVersion)
                .HasColumnName("ROWVERSION");



        }

    }
    /// <summary>
    /// Spots on a chip; each row belongs to exactly one chip version and one spot.
    /// </summary>
    public class ChipSpotMap : EntityTypeConfiguration<ChipSpot>
    {
        public ChipSpotMap()
        {
            // Primary Key
            HasKey(t => t.ChipSpotId);

            // Properties
            Property(t => t.LigandName)
                .HasMaxLength(100);

            Property(t => t.Comments)
                .HasMaxLength(1000);



            Property(t => t.ImmobilizationMethod)
                .HasMaxLength(100);

            // Concurrency token, as in ChipMap.
            Property(t => t.RowVersion)
                .IsRequired()
                .IsFixedLength()
                .HasMaxLength(8)
                .IsRowVersion();

            // Table & Column Mappings
            ToTable("CHIPSPOT");

            Property(t => t.ChipSpotId)
                .HasColumnName("CHIPSPOTID");

            Property(t => t.LigandName)
                .HasColumnName("LIGANDNAME");

            Property(t => t.ImmobilizationLevel)
                .HasColumnName("IMMOBILIZATIONLEVEL");

            Property(t => t.ImmobilizationDate)
                .HasColumnName("IMMOBILIZATIONDATE");

            // RunId is mapped only as a plain column; no relationship for it is configured here.
            Property(t => t.RunId)
                .HasColumnName("RUNID");

            // SpotId doubles as the foreign key property for the Spot relationship configured
            // below.
            Property(t => t.SpotId)
                .HasColumnName("SPOTID");

            Property(t => t.Comments)
                .HasColumnName("COMMENTS");

            Property(t => t.State)
                .HasColumnName("STATE");

            Property(t => t.ImmobilizationMethod)
                .HasColumnName("IMMOBILIZATIONMETHOD");

            Property(t => t.ContactTime)
                .HasColumnName("CONTACTTIME");

            Property(t => t.RowVersion)
                .HasColumnName("ROWVERSION");

            Property(t => t.MolecularWeight)
                .HasColumnName("MOLECULARWEIGHT");

            // Relationships
            HasRequired(t => t.Chip)
                .WithMany(t => t.ChipSpots)
                .Map(t => t.MapKey("CHIPID", "CHIPVERSION"));

            // Unlike the chip link, which uses hidden CHIPID and CHIPVERSION columns in the key's
            // declared order, the spot link uses the visible SpotId property, so setting SpotId
            // alone is enough to reassign a spot.
            HasRequired(t => t.Spot)
                .WithMany(t => t.ChipSpots)
                .HasForeignKey(t => t.SpotId);
        }
    }
    /// <summary>
    /// Measured curves. Each curve needs an X and a Y axis type and a cycle, and may point at a
    /// spot.
    /// </summary>
    public class CurveMap : EntityTypeConfiguration<Curve>
    {
        public CurveMap()
        {
            // Primary Key
            HasKey(t => t.CurveId);

            // Properties
            Property(t => t.CurveName)
                .IsRequired()
                .HasMaxLength(100);

            Property(t => t.YType)
                .IsRequired()
                .HasMaxLength(25);

            Property(t => t.IsUsed)
                .IsRequired();

            // Table & Column Mappings
            ToTable("CURVE");

            Property(t => t.CurveId)
                .HasColumnName("CURVEID");

            Property(t => t.XAxisType)
                .HasColumnName("XAXISTYPE");

            Property(t => t.YAxisType)
                .HasColumnName("YAXISTYPE");

            Property(t => t.SpotId)
                .HasColumnName("SPOTID");

            // The CurveType property is stored in a column named just TYPE.
            Property(t => t.CurveType)
                .HasColumnName("TYPE");

            Property(t => t.CurveName)
                .HasColumnName("CURVENAME");
         
            Property(t => t.YValues)
                .HasColumnName("YVALUES");

            Property(t => t.XValues)
                .HasColumnName("XVALUES");

            // The column name here differs from the property name and must match the database
            // spelling exactly.
            Property(t => t.DiodeRow)
                .HasColumnName("DIODROW");

            Property(t => t.YType)
                .HasColumnName("YTYPE");

            Property(t => t.YScale)
                .HasColumnName("YSCALE");

            Property(t => t.WarningType)
                .HasColumnName("WARNINGTYPE");

            Property(t => t.IsUsed)
                .HasColumnName("ISUSED");



            // Relationships
            HasRequired(t => t.AxisTypeX)
                .WithMany(t => t.XCurves)
                .HasForeignKey(d => d.XAxisType)
                .WillCascadeOnDelete(false);

            // Cascade delete is turned off for both axis links, so deleting an axis type that
            // curves still reference fails at the database instead of removing those curves.
            HasRequired(t => t.AxisTypeY)
                .WithMany(t => t.YCurves)
                .HasForeignKey(d => d.YAxisType)
                .WillCascadeOnDelete(false);

            // The cycle link uses a hidden CYCLEID column, so a curve's cycle can only be set
            // through the Cycle navigation property.
            HasRequired(t => t.Cycle)
                .WithMany(t => t.Curves)
                .Map(t => t.MapKey("CYCLEID"));

            // An optional link: a curve with no SpotId simply has no spot.
            HasOptional(t => t.Spot)
                .WithMany(t => t.Curves)
                .HasForeignKey(d => d.SpotId);

        }
    }

    /// <summary>
    /// Key/value metadata attached to curves; the composite key of CurveId plus Key allows at most
    /// one value per key on each curve, so adding a duplicate key for a curve fails on save.
    /// </summary>
    public class CurveMetadataMap : EntityTypeConfiguration<CurveMetaData>
    {
        public CurveMetadataMap()
        {
            // Primary Key
            HasKey(t => new { t.CurveId, t.Key });

            // Properties
            Property(t => t.Key)
                .IsRequired()
                .HasMaxLength(50);

            // Values are stored as text of up to 100 characters; ValueType below is mapped without
            // constraints.
            Property(t => t.Value)
                .IsRequired()
                .HasMaxLength(100);

            // Table & Column Mappings
            ToTable("CURVEMETADATA");
            Property(t => t.CurveId)
                .HasColumnName("CURVEID");
            Property(t => t.Key)
                .HasColumnName("KEY");
            Property(t => t.Value)
                .HasColumnName("VALUE");
            // Maps the value-type column alongside the text value, with no length or required
            // settings.
            Property(t => t.ValueType)
                .HasColumnName("VALUETYPE");

            // Relationships
            HasRequired(t => t.Curve)
                .WithMany(t => t.CurveMetaDataCollection)
                .HasForeignKey(d => d.CurveId);

        }
    }

}
