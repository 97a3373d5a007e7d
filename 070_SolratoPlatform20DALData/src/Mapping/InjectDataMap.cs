/*
 * Maps InjectData onto the INJECTDATA table. Each row belongs to one required Curve through a
 * CURVEID column that has no entity property. Most columns take their type and nullability from
 * the CLR properties. Only Position is required; the other strings are capped at 50 characters and
 * may be null.
 */
using System;
using System.Linq;
using System.Data.Entity.ModelConfiguration;
using System.ComponentModel.DataAnnotations.Schema;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Mapping
{
    public class InjectDataMap : EntityTypeConfiguration<InjectData>
    {
        public InjectDataMap()
        {
            // Primary Key
            this.HasKey(t => t.InjectDataId);

            // Properties
            this.Property(t => t.Position)
                .IsRequired()
                .HasMaxLength(50);

            // Without IsRequired these string columns are nullable, and HasMaxLength(50) makes EF
            // validation reject longer values before they reach the database.
            this.Property(t => t.Solution)
                .HasMaxLength(50);

            this.Property(t => t.PlateIdentity)
                .HasMaxLength(50);

            this.Property(t => t.MixSolution)
                .HasMaxLength(50);

            // Table & Column Mappings
            this.ToTable("INJECTDATA");
            this.Property(t => t.InjectDataId).HasColumnName("INJECTDATAID");
            this.Property(t => t.StartTime).HasColumnName("STARTTIME");
            this.Property(t => t.StopTime).HasColumnName("STOPTIME");
            this.Property(t => t.Position).HasColumnName("POSITION");
            this.Property(t => t.Flow).HasColumnName("FLOW");
            this.Property(t => t.InjectType).HasColumnName("INJECTTYPE");
            // Several properties map to differently named columns: DissociationEndTime to
            // DISSENDTIME here, and ControlType to PURPOSE below. Queries written by hand must use
            // the column names.
            this.Property(t => t.DissociationEndTime).HasColumnName("DISSENDTIME");
            this.Property(t => t.ReadyTime).HasColumnName("READYTIME");
            // INDEX is a reserved word in SQL Server. EF quotes identifiers in the SQL it
            // generates, but hand-written SQL must bracket this column.
            this.Property(t => t.Index).HasColumnName("INDEX");
            this.Property(t => t.WarningType).HasColumnName("WARNINGTYPE");
            this.Property(t => t.Solution).HasColumnName("SOLUTION");
            this.Property(t => t.PlateIdentity).HasColumnName("PLATEIDENTITY");
            this.Property(t => t.ControlType).HasColumnName("PURPOSE");
            this.Property(t => t.Concentration).HasColumnName("CONCENTRATION");
            this.Property(t => t.MolecularWeight).HasColumnName("MOLECULARWEIGHT");
            this.Property(t => t.MixSolution).HasColumnName("MIXSOLUTION");
            this.Property(t => t.MixFraction).HasColumnName("MIXFRACTION");
            this.Property(t => t.ContactTime).HasColumnName("CONTACTTIME");
            this.Property(t => t.DissociationTime).HasColumnName("DISSOCIATIONTIME");
            this.Property(t => t.DilutionFactor).HasColumnName("DILUTIONFACTOR");
            // From here the column names are mixed case. On a case-sensitive collation they must
            // match the table exactly.
            this.Property(t => t.SolutionLocked).HasColumnName("SolutionLocked");
            this.Property(t => t.ConcentrationLocked).HasColumnName("ConcentrationLocked");
            this.Property(t => t.MolecularWeightLocked).HasColumnName("MolecularWeightLocked");
            this.Property(t => t.MixSolutionLocked).HasColumnName("MixSolutionLocked");
            this.Property(t => t.DilutionFactorLocked).HasColumnName("DilutionFactorLocked");
            this.Property(t => t.ControlTypeLocked).HasColumnName("ControlTypeLocked");
            // These three Used columns have no facets, so their type and nullability follow the
            // CLR property types.
            this.Property(t => t.ConcentrationUsed).HasColumnName("ConcentrationUsed");
            this.Property(t => t.MolecularWeightUsed).HasColumnName("MolecularWeightUsed");
            this.Property(t => t.DilutionFactorUsed).HasColumnName("DilutionFactorUsed");

            // Relationships
            this.HasRequired(t => t.Curve)
                .WithMany(t => t.InjectDataCollection)
                .Map(t => t.MapKey("CURVEID"));

        }
    }
}
