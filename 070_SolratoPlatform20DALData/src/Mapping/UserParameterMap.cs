/*
 * Maps per-user parameters to USERPARAMETER, where each user holds at most one value per key,
 * stored as XML.
 */
using System.Data.Entity.ModelConfiguration;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Mapping
{
    public class UserParameterMap : EntityTypeConfiguration<UserParameter>
    {
        public UserParameterMap()
        {
            // Composite key: the same Key may be used by different users, but a second row with
            // the same user and key clashes with the first.
            HasKey(t => new { t.UserId, t.Key});
            Property(t => t.Key).IsRequired().HasMaxLength(50);
            Property(t => t.RowVersion).IsFixedLength().HasMaxLength(8).IsRowVersion();
            // The value is stored in an XML-typed column rather than as plain text.
            Property(t => t.Value).HasColumnType("xml");
            ToTable("USERPARAMETER");
            Property(t => t.UserId).HasColumnName("USERID");
            Property(t => t.Key).HasColumnName("KEY");
            Property(t => t.Value).HasColumnName("VALUE");
            Property(t => t.RowVersion).HasColumnName("ROWVERSION");
            // UserId is both part of the primary key and the foreign key to the user, so a
            // parameter cannot exist without its user.
            HasRequired(t => t.SolratoUser)
                .WithMany(t => t.UserParameters)
                .HasForeignKey(d => d.UserId);
        }
    }
}
