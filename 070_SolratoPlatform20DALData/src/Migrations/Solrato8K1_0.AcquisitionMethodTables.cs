/*
 * Defines part of an Entity Framework Code First migration that adds four SQL Server tables for
 * acquisition methods, their revisions, method definitions and change notes. Up creates each table
 * with only a primary key. Down drops the same four tables in the reverse order of creation, which
 * returns the schema to its prior state for these tables and discards their rows. Because the
 * class is partial, other members of the same migration can sit in other files.
 */
namespace Solrato.Platform20.DAL.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class Solrato8K1_0 : DbMigration
    {
        /// <summary>
        /// Runs when the migration is applied. Columns that omit nullable are created as nullable,
        /// and strings without maxLength become nvarchar(max). No foreign keys or indexes beyond
        /// the primary keys are declared here.
        /// </summary>
        public override void Up()
        {
            // Main acquisition method row keyed by a Guid ID that has no declared default, so
            // every insert must supply it. The xml columns make SQL Server reject text that is not
            // well-formed XML. RowVersion is a rowversion that the server rewrites on every insert
            // and update, so writers never set it themselves.
            this.CreateTable(
                "dbo.AcquisitionMethod",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        MethodName = c.String(maxLength: 100),
                        Category = c.String(nullable: false, maxLength: 100),
                        CreatedOn = c.DateTimeOffset(nullable: false, precision: 7),
                        CreatedBy = c.String(maxLength: 100),
                        ModifiedOn = c.DateTimeOffset(precision: 7),
                        ModifiedBy = c.String(maxLength: 100),
                        Description = c.String(storeType: "xml"),
                        TechniqueID = c.Guid(nullable: false),
                        TagID = c.Guid(),
                        MethodTemplate = c.String(storeType: "xml"),
                        Configuration = c.String(storeType: "xml"),
                        Configurations = c.String(storeType: "xml"),
                        RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        Version = c.String(maxLength: 30),
                        EntityReferenceId = c.String(maxLength: 30),
                        Guid = c.String(maxLength: 300),
                        OwnerID = c.Int(nullable: false),
                        IsDeleted = c.Int(nullable: false),
                        LifeCycleStatusID = c.Guid(nullable: false),
                        SignificantChangeID = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => t.ID);
            
            // Revision rows are keyed by EntityVersionID rather than by the method's ID, so one
            // acquisition method can have many rows here. ChangeNoteID, TaskApprovalReferenceID
            // and the three ToBeAssigned columns are all non-nullable Guids, so every insert must
            // provide each of them.
            this.CreateTable(
                "dbo.AcquisitionMethodRevision",
                c => new
                    {
                        EntityVersionID = c.Guid(nullable: false),
                        AcquisitionMethodID = c.Guid(storeType: "xml"),
                        MethodName = c.String(maxLength: 100),
                        Category = c.String(nullable: false, maxLength: 100),
                        CreatedOn = c.DateTimeOffset(precision: 7),
                        CreatedBy = c.String(maxLength: 100),
                        ModifiedOn = c.DateTimeOffset(precision: 7),
                        ModifiedBy = c.String(maxLength: 100),
                        VersionLabel = c.String(maxLength: 1000),
                        Description = c.String(storeType: "xml"),
                        EntityVersion = c.String(nullable: false, maxLength: 1000),
                        Comments = c.String(storeType: "xml"),
                        TechniqueID = c.Guid(nullable: false),
                        TagID = c.Guid(),
                        MethodTemplate = c.String(storeType: "xml"),
                        ChangeNoteID = c.Guid(nullable: false),
                        Configuration = c.String(storeType: "xml"),
                        Configurations = c.String(storeType: "xml"),
                        RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        Version = c.String(maxLength: 30),
                        EntityReferenceId = c.String(maxLength: 30),
                        Guid = c.Guid(nullable: false),
                        OwnerID = c.Int(nullable: false),
                        IsDeleted = c.Boolean(nullable: false),
                        LifeCycleStatusID = c.Guid(nullable: false),
                        SignificantChangeID = c.Guid(nullable: false),
                        TaskApprovalReferenceID = c.Guid(nullable: false),
                        OwnerIDToBeAssigned = c.Guid(nullable: false),
                        LifeCycleStatusIdToBeAssigned = c.Guid(nullable: false),
                        SignificantChangeIdToBeAssigned = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => t.EntityVersionID);
            
            // Method definitions require Name, CreatedOn and EffectiveOn. ParentID,
            // RevisionNumber, ChangeNoteID and ReplacedByID are nullable, so a row can exist
            // without them. State maps to tinyint (0 to 255) and Priority to smallint.
            // EntityReferenceId has no length limit here, unlike the 30-character column of the
            // same name in the acquisition method tables.
            this.CreateTable(
                "dbo.MethodDefinition",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        Name = c.String(nullable: false, maxLength: 100),
                        VersionLabel = c.String(maxLength: 1000),
                        ModifiedOn = c.DateTimeOffset(precision: 7),
                        State = c.Byte(nullable: false),
                        Description = c.String(storeType: "xml"),
                        CreatedOn = c.DateTimeOffset(nullable: false, precision: 7),
                        EffectiveOn = c.DateTimeOffset(nullable: false, precision: 7),
                        EntityVersion = c.String(maxLength: 1000),
                        Comments = c.String(storeType: "xml"),
                        Configuration = c.String(storeType: "xml"),
                        Settings = c.String(storeType: "xml"),
                        RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        Version = c.String(maxLength: 30),
                        EntityReferenceId = c.String(),
                        SourceReference = c.String(maxLength: 300),
                        OwnerID = c.Int(nullable: false),
                        CreatedBy = c.String(maxLength: 50),
                        TagID = c.Guid(),
                        SortOrder = c.Int(),
                        LifeCycleStatusID = c.Guid(nullable: false),
                        SignificantChangeID = c.Guid(nullable: false),
                        ParentID = c.Guid(),
                        RevisionNumber = c.Int(),
                        Priority = c.Short(),
                        ChangeNoteID = c.Guid(),
                        TaskApprovalReferenceID = c.Guid(),
                        ReplacedByID = c.Guid(),
                    })
                .PrimaryKey(t => t.ID);
            
            // Change notes require both CreatedBy and ModifiedBy, and Comments is capped at 1000
            // characters. SequenceNumber is a plain int with no identity, so its value must come
            // from the inserting code.
            this.CreateTable(
                "dbo.ChangeNote",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        SequenceNumber = c.Int(nullable: false),
                        Name = c.String(nullable: false, maxLength: 100),
                        CreatedOn = c.DateTimeOffset(nullable: false, precision: 7),
                        ModifiedOn = c.DateTimeOffset(precision: 7),
                        ValidFrom = c.DateTimeOffset(nullable: false, precision: 7),
                        CreatedBy = c.String(nullable: false, maxLength: 100),
                        ModifiedBy = c.String(nullable: false, maxLength: 100),
                        Comments = c.String(maxLength: 1000),
                        RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                    })
                .PrimaryKey(t => t.ID);
            
        }
        
        /// <summary>
        /// Reverts Up. Dropping a table discards all of its rows, so rolling back this migration
        /// loses any data written to these four tables.
        /// </summary>
        public override void Down()
        {
            // Drops run in the exact reverse of the creation order in Up, starting with the last
            // table created.
            this.DropTable("dbo.ChangeNote");
            this.DropTable("dbo.MethodDefinition");
    
            // The revision table is dropped before the main acquisition method table, mirroring
            // the order in which Up created them.
            this.DropTable("dbo.AcquisitionMethodRevision");
            this.DropTable("dbo.AcquisitionMethod");
        }
    }
}
