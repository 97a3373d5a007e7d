namespace Solrato.Platform20.DAL.Data.Migrations {
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed partial class ActionHistoryAndMultiInstrumentSupport : DbMigration, IMigrationMetadata {
        public override void Up() {
            CreateTable(
                "dbo.ActionFavourite",
                c => new {
                    ID = c.Guid(nullable: false),
                    TableName = c.String(),
                    TableRowID = c.Guid(nullable: false),
                })
                .PrimaryKey(t => t.ID);
            
            CreateTable(
                "dbo.ActionLogSetting",
                c => new {
                    TableName = c.String(nullable: false, maxLength: 128),
                    LoggingLevel = c.Byte(nullable: false),
                    CommandDescription = c.String(),
                    TableDisplayColumnList = c.String(),
                    TemplateListingRootItem = c.Guid(),
                    TemplateSearchAddtionalXaml = c.String(),
                    ItemSummaryQuery = c.String(),
                })
                .PrimaryKey(t => t.TableName);
            
            CreateTable(
                "dbo.ActionRecent",
                c => new {
                    UserID = c.Guid(nullable: false),
                    ActionType = c.Byte(nullable: false),
                    TableName = c.String(nullable: false, maxLength: 128),
                    TableRowID = c.Guid(nullable: false),
                    Topic = c.String(),
                    Comment = c.String(),
                    ForeignTableName = c.String(),
                    ForeignTableIdentifier = c.Guid(),
                    ApplicationType = c.String(maxLength: 128),
                    Version = c.Guid(),
                    TopicShorthand = c.String(maxLength: 2000),
                    ExtendedTopic = c.String(maxLength: 2000),
                    ExtendedComment = c.String(maxLength: 200),
                })
                .PrimaryKey(t => new { t.UserID, t.ActionType, t.TableName, t.TableRowID });
            
            CreateTable(
                "dbo.ActionWatching",
                c => new {
                    ID = c.Guid(nullable: false),
                    TableName = c.String(),
                    TableRowID = c.Guid(nullable: false),
                })
                .PrimaryKey(t => t.ID);
            
            CreateTable(
                "dbo.InstrumentScan",
                c => new {
                    ScanID = c.Guid(nullable: false),
                    FoundOn = c.DateTimeOffset(nullable: false, precision: 7),
                    FoundIn = c.String(nullable: false, maxLength: 200),
                    Address = c.String(),
                    IpAddress = c.Guid(nullable: false),
                    DeviceType = c.String(maxLength: 2000),
                    SerialNumber = c.String(maxLength: 2000),
                    NickName = c.String(maxLength: 200),
                    Known = c.Boolean(nullable: false),
                })
                .PrimaryKey(t => t.ScanID)
                .ForeignKey("dbo.IpAddress", t => t.IpAddress, cascadeDelete: true)
                .Index(t => t.IpAddress);
            
            CreateTable(
                "dbo.ActionHistory",
                c => new {
                    CommandID = c.Guid(nullable: false),
                    Number = c.Int(nullable: false, identity: true),
                    ExecutedOn = c.DateTimeOffset(nullable: false, precision: 7),
                    UserID = c.Guid(nullable: false),
                    Username = c.String(nullable: false, maxLength: 200),
                    ActionType = c.Byte(nullable: false),
                    TableName = c.String(),
                    TableRowID = c.Guid(nullable: false),
                    GlobalIdentifier = c.String(),
                    Topic = c.String(),
                    Comment = c.String(),
                    ForeignTableName = c.String(),
                    ForeignTableIdentifier = c.Guid(),
                    ApplicationType = c.String(maxLength: 128),
                    ApplicationID = c.Guid(),
                    Version = c.Guid(),
                    InstrumentID = c.Guid(),
                    TopicShorthand = c.String(maxLength: 2000),
                    ExtendedTopic = c.String(maxLength: 2000),
                    ExtendedComment = c.String(maxLength: 200),
                    Severity = c.Int(nullable: false),
                    AnotherInformation = c.String(),
                    HasAnotherInformation = c.Boolean(nullable: false),
                })
                .PrimaryKey(t => t.CommandID)
                .ForeignKey("dbo.Instrument", t => t.InstrumentID)
                .Index(t => t.InstrumentID);
            
            CreateTable(
                "dbo.ActionHistoryRange",
                c => new {
                    FirstNumber = c.Int(nullable: false),
                    LastNumber = c.Int(nullable: false),
                    Count = c.Int(nullable: false),
                });
            
            CreateTable(
                "dbo.ActionFavouriteType",
                c => new {
                    UserID = c.Guid(nullable: false),
                    ActionType = c.Byte(nullable: false),
                });
            
            CreateTable(
                "dbo.ActionWatchingType",
                c => new {
                    UserID = c.Guid(nullable: false),
                    ActionType = c.Byte(nullable: false),
                });
            
            CreateTable(
                "dbo.ActionRecentItem",
                c => new {
                    UserID = c.Guid(nullable: false),
                    TableName = c.String(maxLength: 100),
                    Position = c.Int(nullable: false),
                    ActionType = c.Byte(nullable: false),
                    TableRowID = c.Guid(nullable: false),
                });
            
            CreateTable(
                "dbo.ActionNotification",
                c => new {
                    UserID = c.Guid(nullable: false),
                    ActionType = c.Byte(nullable: false),
                    Enabled = c.Boolean(nullable: false),
                });
            
            CreateTable(
                "dbo.ActionSubscription",
                c => new {
                    UserID = c.Guid(nullable: false),
                    ActionType = c.Byte(nullable: false),
                });
            
            CreateTable(
                "dbo.ActionHistoryArchive",
                c => new {
                    Number = c.Int(nullable: false, identity: true),
                    UserID = c.Guid(nullable: false),
                    Username = c.String(nullable: false, maxLength: 100),
                    ActionType = c.Byte(nullable: false),
                    ExecutedOn = c.DateTimeOffset(nullable: false, precision: 7),
                    ApplicationType = c.String(maxLength: 200),
                    ApplicationID = c.Guid(),
                    TopicShorthand = c.String(maxLength: 2000),
                    ExtendedComment = c.String(maxLength: 200),
                    InstrumentID = c.Guid(),
                    ExtendedTopic = c.String(maxLength: 2000),
                    InstrumentName = c.String(maxLength: 200),
                    HasAnotherInformation = c.Boolean(nullable: false),
                });
            
            CreateTable(
                "dbo.ActionHistoryExport",
                c => new {
                    Number = c.Int(nullable: false, identity: true),
                    UserID = c.Guid(nullable: false),
                    Username = c.String(nullable: false, maxLength: 100),
                    ActionType = c.Byte(nullable: false),
                    ExecutedOn = c.DateTimeOffset(nullable: false, precision: 7),
                    ApplicationType = c.String(maxLength: 200),
                    ApplicationID = c.Guid(),
                    TopicShorthand = c.String(maxLength: 2000),
                    ExtendedComment = c.String(maxLength: 200),
                    InstrumentID = c.Guid(),
                    ExtendedTopic = c.String(maxLength: 2000),
                    InstrumentName = c.String(maxLength: 200),
                });
            
            CreateTable(
                "dbo.InstrumentActionHistory",
                c => new {
                    Number = c.Int(nullable: false, identity: true),
                    UserID = c.Guid(nullable: false),
                    Username = c.String(nullable: false, maxLength: 100),
                    ActionType = c.Byte(nullable: false),
                    Severity = c.Byte(nullable: false),
                    ExecutedOn = c.DateTimeOffset(nullable: false, precision: 7),
                    ApplicationType = c.String(maxLength: 200),
                    ApplicationID = c.Guid(),
                    TopicShorthand = c.String(maxLength: 2000),
                    ExtendedComment = c.String(maxLength: 200),
                    InstrumentID = c.Guid(),
                    ExtendedTopic = c.String(maxLength: 2000),
                    InstrumentName = c.String(maxLength: 200),
                    HasAnotherInformation = c.Boolean(nullable: false),
                });
            }
        
        public override void Down() {
            DropTable("dbo.InstrumentActionHistory");
            DropTable("dbo.ActionHistoryExport");
            DropTable("dbo.ActionHistoryArchive");
            DropTable("dbo.ActionSubscription");
            DropTable("dbo.ActionNotification");
            DropTable("dbo.ActionRecentItem");
            DropTable("dbo.ActionWatchingType");
            DropTable("dbo.ActionFavouriteType");
            DropTable("dbo.ActionHistoryRange");
            DropForeignKey("dbo.ActionHistory", "InstrumentID", "dbo.Instrument");
            DropForeignKey("dbo.InstrumentScan", "IpAddress", "dbo.IpAddress");
            DropIndex("dbo.ActionHistory", new[] { "InstrumentID" });
            DropIndex("dbo.InstrumentScan", new[] { "IpAddress" });
            DropTable("dbo.ActionHistory");
            DropTable("dbo.InstrumentScan");
            DropTable("dbo.ActionWatching");
            DropTable("dbo.ActionRecent");
            DropTable("dbo.ActionLogSetting");
            DropTable("dbo.ActionFavourite");
            }
    }
}
