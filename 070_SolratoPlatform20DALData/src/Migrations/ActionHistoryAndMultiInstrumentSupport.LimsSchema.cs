/*
 * Moves the LIMS schema forward by adding a history table for hardware configuration validity
 * ranges, adding user, application and report columns to HardwareConfigurationActions and
 * ActionHistory, and reworking how ActionHistory links to Action; Down reverses it. Up first
 * detaches ActionHistory.Action_Id from its foreign key and index, then creates and adds the new
 * objects, then reattaches that column, and drops the old Action text column last. Down undoes the
 * work in roughly reverse order, so that no column is dropped or altered while an index or foreign
 * key still depends on it. The other partial declaration supplies the migration Id and the stored
 * model target through IMigrationMetadata.
 */
namespace Solrato.Platform20.DAL.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class ActionHistoryAndMultiInstrumentSupport : DbMigration
    {
        public override void Up()
        {
            // The foreign key and index on Action_Id are removed before the AlterColumn below,
            // because SQL Server refuses to alter a column that an index or constraint depends on;
            // both are recreated afterwards.
            DropForeignKey("LIMS.ActionHistory", "Action_Id", "LIMS.Action");
            DropIndex("LIMS.ActionHistory", new[] { "Action_Id" });
            // Each row ties a hardware item, a validity range and a LIMS user together. All three
            // foreign keys cascade, so deleting any referenced row also deletes its history rows.
            // EndDate is the only nullable date, so a row may have no end.
            CreateTable(
                "LIMS.HardwareConfigValidityRangeHistory",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        HardwareId = c.Int(nullable: false),
                        StartDate = c.DateTimeOffset(nullable: false, precision: 7),
                        EndDate = c.DateTimeOffset(precision: 7),
                        UserId = c.Int(nullable: false),
                        ApplicationName = c.String(maxLength: 100),
                        ApplicationAddress = c.String(maxLength: 15),
                        Created = c.DateTimeOffset(nullable: false, precision: 7),
                        CreatedBy = c.String(maxLength: 200),
                        Updated = c.DateTimeOffset(nullable: false, precision: 7),
                        UpdatedBy = c.String(maxLength: 200),
                        Timestamp = c.DateTimeOffset(nullable: false, precision: 7),
                        HardwareConfigValidityRangeId = c.Guid(nullable: false),
                        LimsUser_Id = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("LIMS.Hardware", t => t.HardwareId, cascadeDelete: true)
                .ForeignKey("LIMS.HardwareConfigValidityRange", t => t.HardwareConfigValidityRangeId, cascadeDelete: true)
                .ForeignKey("LIMS.LimsUser", t => t.LimsUser_Id, cascadeDelete: true)
                .Index(t => t.HardwareId)
                .Index(t => t.LimsUser_Id)
                .Index(t => t.HardwareConfigValidityRangeId);
            
            AddColumn("LIMS.HardwareConfigurationActions", "Operator", c => c.String(maxLength: 100));
            AddColumn("LIMS.HardwareConfigurationActions", "ApplicationName", c => c.String(maxLength: 100));
            AddColumn("LIMS.HardwareConfigurationActions", "ApplicationAddress", c => c.String(maxLength: 15));
            AddColumn("LIMS.HardwareConfigurationActions", "TaskName", c => c.String(maxLength: 200));
            AddColumn("LIMS.HardwareConfigurationActions", "ReportType", c => c.String(maxLength: 100));
            AddColumn("LIMS.HardwareConfigurationActions", "ReportDocument", c => c.String(storeType: "xml"));
            AddColumn("LIMS.HardwareConfigurationActions", "ReportUserName", c => c.String(maxLength: 200));
            AddColumn("LIMS.HardwareConfigurationActions", "ReportPath", c => c.String(maxLength: 2000));
            AddColumn("LIMS.HardwareConfigurationActions", "ReportHash", c => c.String(maxLength: 200));
            // Details, LimsUser_Id and Hardware_Id are non-nullable, so rows already in the table
            // must be given a value when these columns are added.
            AddColumn("LIMS.HardwareConfigurationActions", "Details", c => c.String(nullable: false));
            AddColumn("LIMS.HardwareConfigurationActions", "LimsUser_Id", c => c.Guid(nullable: false));
            AddColumn("LIMS.HardwareConfigurationActions", "Hardware_Id", c => c.Int(nullable: false));
            AddColumn("LIMS.ActionHistory", "ApplicationAddress", c => c.String(maxLength: 15));
            AddColumn("LIMS.ActionHistory", "ApplicationName", c => c.String(maxLength: 100));
            AddColumn("LIMS.ActionHistory", "LimsUser_Id", c => c.Guid(nullable: false));
            AlterColumn("LIMS.ActionHistory", "Action_Id", c => c.Guid(nullable: false));
            // LimsUser_Id on both tables gets an index here but no foreign key, which is why Down
            // drops only the indexes for it.
            CreateIndex("LIMS.HardwareConfigurationActions", "LimsUser_Id");
            CreateIndex("LIMS.HardwareConfigurationActions", "Hardware_Id");
            CreateIndex("LIMS.ActionHistory", "LimsUser_Id");
            CreateIndex("LIMS.ActionHistory", "Action_Id");
            // Both keys are created without cascade delete, so a Hardware or Action row that is
            // still referenced cannot be deleted. Existing Hardware_Id values must already match a
            // Hardware Id, or creating this constraint fails.
            AddForeignKey("LIMS.HardwareConfigurationActions", "Hardware_Id", "LIMS.Hardware", "Id", cascadeDelete: false);
            AddForeignKey("LIMS.ActionHistory", "Action_Id", "LIMS.Action", "Id", cascadeDelete: false);
            // The free-text Action column is dropped only after the new columns exist. Its
            // contents are not copied anywhere, so Down cannot bring them back.
            DropColumn("LIMS.HardwareConfigurationActions", "Action");
        }
        
        public override void Down()
        {
            // The restored Action column is non-nullable and comes back without its earlier
            // values. It is added before any other step.
            AddColumn("LIMS.HardwareConfigurationActions", "Action", c => c.String(nullable: false, maxLength: 100));
            // Foreign keys are dropped before their indexes and columns, for the same dependency
            // reason as in Up.
            DropForeignKey("LIMS.ActionHistory", "Action_Id", "LIMS.Action");
            DropForeignKey("LIMS.HardwareConfigurationActions", "Hardware_Id", "LIMS.Hardware");
            DropForeignKey("LIMS.HardwareConfigValidityRangeHistory", "LimsUser_Id", "LIMS.LimsUser");
            DropForeignKey("LIMS.HardwareConfigValidityRangeHistory", "HardwareConfigValidityRangeId", "LIMS.HardwareConfigValidityRange");
            DropForeignKey("LIMS.HardwareConfigValidityRangeHistory", "HardwareId", "LIMS.Hardware");
            DropIndex("LIMS.ActionHistory", new[] { "Action_Id" });
            DropIndex("LIMS.ActionHistory", new[] { "LimsUser_Id" });
            DropIndex("LIMS.HardwareConfigurationActions", new[] { "Hardware_Id" });
            DropIndex("LIMS.HardwareConfigurationActions", new[] { "LimsUser_Id" });
            DropIndex("LIMS.HardwareConfigValidityRangeHistory", new[] { "HardwareConfigValidityRangeId" });
            DropIndex("LIMS.HardwareConfigValidityRangeHistory", new[] { "LimsUser_Id" });
            DropIndex("LIMS.HardwareConfigValidityRangeHistory", new[] { "HardwareId" });
            // Action_Id is set to a non-nullable Guid while its index and foreign key are
            // detached.
            AlterColumn("LIMS.ActionHistory", "Action_Id", c => c.Guid(nullable: false));
            DropColumn("LIMS.ActionHistory", "LimsUser_Id");
            DropColumn("LIMS.ActionHistory", "ApplicationName");
            DropColumn("LIMS.ActionHistory", "ApplicationAddress");
            DropColumn("LIMS.HardwareConfigurationActions", "Hardware_Id");
            DropColumn("LIMS.HardwareConfigurationActions", "LimsUser_Id");
            DropColumn("LIMS.HardwareConfigurationActions", "Details");
            DropColumn("LIMS.HardwareConfigurationActions", "ReportHash");
            DropColumn("LIMS.HardwareConfigurationActions", "ReportPath");
            DropColumn("LIMS.HardwareConfigurationActions", "ReportUserName");
            DropColumn("LIMS.HardwareConfigurationActions", "ReportDocument");
            DropColumn("LIMS.HardwareConfigurationActions", "ReportType");
            DropColumn("LIMS.HardwareConfigurationActions", "TaskName");
            DropColumn("LIMS.HardwareConfigurationActions", "ApplicationAddress");
            DropColumn("LIMS.HardwareConfigurationActions", "ApplicationName");
            DropColumn("LIMS.HardwareConfigurationActions", "Operator");
            // Dropping the history table discards every recorded validity range entry.
            DropTable("LIMS.HardwareConfigValidityRangeHistory");
            // Reattaches Action_Id with cascade delete on, so deleting an Action again removes its
            // ActionHistory rows, unlike the non-cascading key that Up creates.
            CreateIndex("LIMS.ActionHistory", "Action_Id");
            AddForeignKey("LIMS.ActionHistory", "Action_Id", "LIMS.Action", "Id", cascadeDelete: true);
        }
    }
}
