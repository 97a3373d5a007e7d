/*
 * Maps Signature to the Signature table with Id as the key, a required Purpose of up to 100
 * characters and an optional Comment of up to 1000. Its two required links use hidden foreign key
 * columns rather than entity properties.
 */
using System.Data.Entity.ModelConfiguration;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Mapping
{
    /// <summary>
    /// Mapping of signatures
    /// </summary>
    public class SignatureMap : EntityTypeConfiguration<Signature>
    {
        public SignatureMap()
        {
            // Primary Key
            HasKey(t => t.Id);

            // Properties
            Property(t => t.Purpose).IsRequired().HasMaxLength(100);
            Property(t => t.Comment).HasMaxLength(1000);

            // Table
            ToTable("Signature");

            // Properties
            Property(t => t.SignatureDate).HasColumnName("SignatureDate");
            Property(t => t.Purpose).HasColumnName("Purpose");
            Property(t => t.Comment).HasColumnName("Comment");
            Property(t => t.SignatureType).HasColumnName("SignatureType");
            Property(t => t.SignatureDecision).HasColumnName("SignatureDecision");

            // Relationships
            HasRequired(t => t.SignedByUser).WithMany(t => t.SignaturesSignedBy).Map(t => t.MapKey("SignedById"));
            // Signatures rows are joined through the SignatureId column. With cascade delete,
            // removing a Signatures row also removes every Signature row in its AppliedSignatures.
            HasRequired(t => t.Signatures).WithMany(t => t.AppliedSignatures).Map(t => t.MapKey("SignatureId")).WillCascadeOnDelete();
        }
    }
}
