/*
 * Creates two tables when applied and drops them when rolled back. TblProcedureVersions holds each
 * procedure version, keyed by Id, with its logic as xml and a database-maintained row version.
 * TblPublishedProcedures records who published which version and when.
 */
namespace Solrato.Platform20.DAL.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class PublishedProcedure : DbMigration
    {
        public override void Up()
        {
            // RowVersionPG uses the rowversion store type, so the database itself updates it on
            // every change to a row.
            CreateTable(
                "dbo.TblProcedureVersions",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        UniqueName = c.String(maxLength: 1000),
                        LogicDataXml = c.String(storeType: "xml"),
                        VersionState = c.Int(nullable: false),
                        CreateDateMilliseconds = c.DateTimeOffset(nullable: false, precision: 7),
                        ChangeDateMilliseconds = c.DateTimeOffset(nullable: false, precision: 7),
                        RowVersionPG = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        CreateUserId = c.Guid(),
                        ChangeUserId = c.Guid(),
                        AuthenticityUserId = c.Guid(),
                    })
                .PrimaryKey(t => t.Id);
            
            // The key is VersionId alone, so a version can have at most one publish row. No
            // foreign key to TblProcedureVersions is declared here.
            CreateTable(
                "dbo.TblPublishedProcedures",
                c => new
                    {
                        VersionId = c.Guid(nullable: false),
                        ProcedureId = c.Guid(nullable: false),
                        PublishUserId = c.Guid(nullable: false),
                        PublishDateTimeOffset = c.DateTimeOffset(nullable: false, precision: 7),
                    })
                .PrimaryKey(t => t.VersionId);
            
        }
        
        public override void Down()
        {
            // Tables are dropped in the reverse of their creation order in Up.
            DropTable("dbo.TblPublishedProcedures");
            DropTable("dbo.TblProcedureVersions");
        }
    }
}
