/*
 * Maps method templates to METHODTEMPLATE, with limited text lengths, the definition in an xml
 * column and a row version that the database sets. Four links are kept in columns that have no
 * property on the entity.
 */
using System.Data.Entity.ModelConfiguration;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Mapping
{
    /// <summary>
    /// Laid out like MethodTemplateVersionMap, in the upper-case columns of the METHODTEMPLATE table.
    /// </summary>
    public class MethodTemplateMap : EntityTypeConfiguration<MethodTemplate>
    {
        public MethodTemplateMap()
        {
            HasKey(t => t.MethodTemplateId);

            // Name and Application are required, and these lengths size the columns. Entity
            // Framework also checks them before saving, so a longer value fails validation.
            Property(t => t.Name)
                .IsRequired()
                .HasMaxLength(100);

            Property(t => t.Description)
                .HasMaxLength(1000);

            Property(t => t.Application)
                .IsRequired()
                .HasMaxLength(1000);

            // Definition is stored in an xml-typed column rather than as plain text.
            Property(t => t.Definition).HasColumnType("xml");

            Property(t => t.RowVersion)
                .IsRequired()
                .IsFixedLength()
                .HasMaxLength(8)
                .IsRowVersion();

            ToTable("METHODTEMPLATE");
            Property(t => t.MethodTemplateId).HasColumnName("METHODTEMPLATEID");
            Property(t => t.Name).HasColumnName("NAME");
            Property(t => t.Description).HasColumnName("DESCRIPTION");
            Property(t => t.Definition).HasColumnName("DEFINITION");
            Property(t => t.DefinitionVersion).HasColumnName("DEFINITIONVERSION");
            Property(t => t.ModifiedDate).HasColumnName("MODIFIEDDATE");
            Property(t => t.State).HasColumnName("STATE");
            Property(t => t.RunProtocol).HasColumnName("RUNPROTOCOL");
            Property(t => t.Application).HasColumnName("APPLICATION");
            Property(t => t.CreatedDate).HasColumnName("CREATEDDATE");
            Property(t => t.MethodTemplateType).HasColumnName("METHODTEMPLATETYPE");
            Property(t => t.RowVersion).HasColumnName("ROWVERSION");
            // Mixed-case column name, unlike the rest of the table.
            Property(t => t.IsImported).HasColumnName("IsImported");

            // The creator and the folder are required, so a template without them cannot be saved;
            // the modifier may be left null.
            HasRequired(t => t.SolratoUserCreatedBy)
                .WithMany(t => t.MethodTemplatesCreatedBy)
                .Map(t => t.MapKey("CREATEDBY"));

            HasOptional(t => t.SolratoUserModifiedBy)
                .WithMany(t => t.MethodTemplatesModifiedBy)
                .Map(t => t.MapKey("MODIFIEDBY"));

            HasRequired(t => t.Folder)
                .WithMany(t => t.MethodTemplates)
                .Map(t => t.MapKey("FOLDERID"));

            // The version link is optional, so VERSIONID may be null.
            HasOptional(t => t.Version)
                .WithMany(t => t.MethodTemplates)
                .Map(t => t.MapKey("VERSIONID"));
        }
    }
}
