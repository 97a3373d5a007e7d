/*
 * Configures how Entity Framework maps the Run entity to the RUN table: its key, column lengths
 * and types, column names, concurrency token and links to related entities. The constructor does
 * all of this by chaining calls on the inherited configuration, and Entity Framework reads the
 * rules when it builds the model. Most links to other entities use foreign key columns that are
 * not properties on Run. The published procedure link is the exception, with its key held in two
 * properties on Run.
 */
using System.Data.Entity.ModelConfiguration;
using System.Diagnostics.CodeAnalysis;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Mapping
{
    /// <summary>
    /// Maps a <see cref="Run"/>-entity for Entity Framework Code First generation.
    /// </summary>
    public class RunMap : EntityTypeConfiguration<Run>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RunMap"/> class.
        /// </summary>
        [SuppressMessage(
            "Microsoft.Maintainability",
            "CA1506:AvoidExcessiveClassCoupling",
            Justification = "The class coupling represents the coupling in the database.")]
        public RunMap()
        {
            // Primary Key
            this.HasKey(t => t.RunId);

            // Properties
            this.Property(t => t.Name)
                .IsRequired()
                .HasMaxLength(100);

            // Description is optional because it has no IsRequired call, so the column is
            // nullable, but its value is limited to 1000 characters.
            this.Property(t => t.Description)
                .HasMaxLength(1000);

            this.Property(t => t.StartedComment)
                .HasMaxLength(1000);

            // RowVersion is an 8-byte value that the database sets, and Entity Framework uses it
            // as a concurrency token. An update whose stored version no longer matches fails with
            // a concurrency exception instead of overwriting the other change.
            this.Property(t => t.RowVersion)
               .IsFixedLength()
               .HasMaxLength(8)
               .IsRowVersion();

            // ExitCode and ErrorDescription are optional and limited to 30 and 300 characters
            // respectively.
            this.Property(t => t.ExitCode)
                .HasMaxLength(30);

            this.Property(t => t.ErrorDescription)
                .HasMaxLength(300);

            this.Property(t => t.RunningBuffer)
                .HasMaxLength(50);

            // These four properties use the SQL Server xml column type with no length limit, so
            // their strings must hold well-formed XML or the database will reject the write.
            this.Property(t => t.EnvironmentKeyWord)
                .HasColumnType("xml");

            this.Property(t => t.RunData)
                .HasColumnType("xml");

            this.Property(t => t.SampleData)
                .HasColumnType("xml");

            this.Property(t => t.MethodTemplateAsXml)
                .HasColumnType("xml");

            // Table & Column Mappings
            this.ToTable("RUN");
            // Column names are the property names in upper case, except where a mapping below
            // gives a different name.
            this.Property(t => t.RunId).HasColumnName("RUNID");
            this.Property(t => t.Name).HasColumnName("NAME");
            this.Property(t => t.Description).HasColumnName("DESCRIPTION");
            // StopDate, State, CreateDate, ModifiedDate, ConcentrationUnitType and UsedMdl get
            // only a column name here, so their nullability and size come from their property
            // types.
            this.Property(t => t.StopDate).HasColumnName("STOPDATE");
            this.Property(t => t.State).HasColumnName("STATE");
            this.Property(t => t.EnvironmentKeyWord).HasColumnName("ENVIRONMENTKEYWORD");
            this.Property(t => t.CreateDate).HasColumnName("CREATEDATE");
            this.Property(t => t.ModifiedDate).HasColumnName("MODIFIEDDATE");
            this.Property(t => t.StartedComment).HasColumnName("STARTEDCOMMENT");
            this.Property(t => t.RunData).HasColumnName("RUNDATA");
            this.Property(t => t.SampleData).HasColumnName("SAMPLEDATA");
            // The property is named MethodTemplateAsXml, but its column is named METHODTEMPLATE.
            this.Property(t => t.MethodTemplateAsXml).HasColumnName("METHODTEMPLATE");
            this.Property(t => t.RowVersion).HasColumnName("ROWVERSION");
            this.Property(t => t.ExitCode).HasColumnName("EXITCODE");
            this.Property(t => t.ErrorDescription).HasColumnName("ERRORDESCRIPTION");
            this.Property(t => t.ConcentrationUnitType).HasColumnName("CONCENTRATIONUNITTYPE");
            this.Property(t => t.RunningBuffer).HasColumnName("RUNNINGBUFFER");
            this.Property(t => t.UsedMdl).HasColumnName("USEDMDL");

            // Relationships
            this.HasRequired(t => t.CreatedBySolratoUser)
                .WithMany(t => t.RunsCreatedBy)
                .Map(t => t.MapKey("CREATEDBY"));

            // Because this link is optional, the MODIFIEDBY column can hold null. MapKey names
            // that column without any matching property on Run.
            this.HasOptional(t => t.ModifiedBySolratoUser)
                .WithMany(t => t.RunsModifiedBy)
                .Map(t => t.MapKey("MODIFIEDBY"));

            // A chip is identified by two key columns. These names must be listed in the same
            // order as Chip's key properties.
            this.HasOptional(t => t.Chip)
                .WithMany(t => t.Runs)
                .Map(t => t.MapKey("CHIPID", "CHIPVERSION"));

            this.HasRequired(t => t.Folder)
                .WithMany(t => t.Runs)
                .Map(t => t.MapKey("FOLDERID"));

            this.HasOptional(t => t.Ifc)
                .WithMany(t => t.Runs)
                .Map(t => t.MapKey("IFCID"));

            // Instrument also uses a two-column key, mapped to INSTRUMENTID and INSTRUMENTVERSION
            // in the order of Instrument's key.
            this.HasOptional(t => t.Instrument)
                .WithMany(t => t.Runs)
                .Map(t => t.MapKey("INSTRUMENTID", "INSTRUMENTVERSION"));

            this.HasOptional(t => t.RunType)
                .WithMany(t => t.Runs)
                .Map(t => t.MapKey("RUNTYPEID"));

           this.HasOptional(t => t.Version)
                .WithMany(t => t.Runs)
                .Map(t => t.MapKey("VERSIONID"));

           // Unlike the links above, this foreign key is held in two properties on Run. Their
           // order in the anonymous type must match PublishedVersion's key order, and their column
           // names follow the default convention.
           this.HasOptional(t => t.PublishedVersion)
               .WithMany(t => t.Runs)
               .HasForeignKey(t => new { t.PublishedProcedureId, t.PublishedProcedureVersion });
        }
    }
}
