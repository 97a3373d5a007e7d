/*
 * Defines an Entity Framework code-first migration that adds action-history tables in the SECURITY
 * schema and instrument tables in the ENTITIES schema. Up creates each parent table before the
 * tables whose foreign keys point at it. Down removes everything in the reverse order: foreign
 * keys, then indexes, then dependent tables, then the tables they referenced. EN_HISTORY_ACTION
 * ties the two schemas together by referring both to AH_ACTION and to EN_INSTRUMENT.
 */
namespace Solrato.Platform20.DAL.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class ActionHistoryAndMultiInstrumentSupport : DbMigration
    {
        /// <summary>
        /// Creates six tables in an order that matters, because each ForeignKey call needs its
        /// target table to exist already: AH_ACTION precedes its two child tables, and
        /// EN_INSTRUMENT precedes EN_BARCODE and EN_HISTORY_ACTION.
        /// </summary>
        public override void Up()
        {
            // AH_ACTION keys rows by an identity integer ID that the database assigns, and PID is
            // a separate required Guid. The request, client, server and service columns are
            // nullable, so an action can be recorded without them.
            CreateTable(
                "SECURITY.AH_ACTION",
                c => new
                    {
                        ID = c.Int(nullable: false, identity: true),
                        PID = c.Guid(nullable: false),
                        ACCESS_KEY = c.String(nullable: false, maxLength: 200),
                        OWNER = c.Guid(nullable: false),
                        DESCRIPTION = c.String(nullable: false, maxLength: 2000),
                        SEVERITY_FK = c.Byte(nullable: false),
                        INFORMATION = c.String(nullable: false, maxLength: 1000),
                        REQUEST_TIMESTAMP = c.DateTimeOffset(nullable: false, precision: 7),
                        REQUEST_USER = c.String(maxLength: 100),
                        CLIENT_ID = c.Guid(),
                        CLIENT_IPADDRESS = c.String(maxLength: 2000),
                        CLIENT_SESSION_ID = c.Guid(),
                        SERVER_IPADDRESS = c.String(maxLength: 2000),
                        INSTRUMENT_NAME = c.String(maxLength: 200),
                        SERVICE_FK = c.Guid(),
                        SERVICE_NAME = c.String(maxLength: 200),
                    })
                .PrimaryKey(t => t.ID);
            
            // Each additional content row belongs to one action through ACTION_FK. With
            // cascadeDelete, deleting an action also deletes its content rows, and the index on
            // ACTION_FK serves both lookups by action and that cascade.
            CreateTable(
                "SECURITY.AH_ADDITIONAL_CONTENT",
                c => new
                    {
                        ID = c.Int(nullable: false, identity: true),
                        ACTION_FK = c.Int(nullable: false),
                        CONTENT = c.String(nullable: false, maxLength: 4000),
                        TIMESTAMP = c.DateTimeOffset(nullable: false, precision: 7),
                        ACTION_LOG_ID = c.String(nullable: false, maxLength: 200),
                    })
                .PrimaryKey(t => t.ID)
                .ForeignKey("SECURITY.AH_ACTION", t => t.ACTION_FK, cascadeDelete: true)
                .Index(t => t.ACTION_FK);
            
            // LINK, KEY, SUMMARY and SIMPLE_STATUS have no maxLength, so the provider maps them to
            // its unbounded string type. As with additional content, these rows are deleted
            // together with their parent action.
            CreateTable(
                "SECURITY.AH_LINKED_ISSUE",
                c => new
                    {
                        ID = c.Int(nullable: false, identity: true),
                        ACTION_FK = c.Int(nullable: false),
                        LINK = c.String(nullable: false),
                        KEY = c.String(nullable: false),
                        SUMMARY = c.String(nullable: false),
                        SIMPLE_STATUS = c.String(nullable: false),
                        TIMESTAMP = c.DateTimeOffset(nullable: false, precision: 7),
                    })
                .PrimaryKey(t => t.ID)
                .ForeignKey("SECURITY.AH_ACTION", t => t.ACTION_FK, cascadeDelete: true)
                .Index(t => t.ACTION_FK);
            
            // The Guid ID has no identity option, so the inserting code must supply the key.
            // Serial number, model, both firmware fields, location and DUID are required, while
            // the USER_ columns and SAMPLE_FK are nullable.
            CreateTable(
                "ENTITIES.EN_INSTRUMENT",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        SERIAL_NUMBER = c.String(nullable: false, maxLength: 100),
                        INSTRUMENT_MODEL = c.Int(nullable: false),
                        FW_VERSION = c.Int(nullable: false),
                        FW_VERSION_STRING = c.String(nullable: false, maxLength: 1000),
                        LOCATION = c.Byte(nullable: false),
                        INSTRUMENT_DUID = c.String(nullable: false, maxLength: 100),
                        TIMESTAMP = c.DateTimeOffset(nullable: false, precision: 7),
                        USER_FIRSTNAME = c.String(maxLength: 100),
                        USER_LASTNAME = c.String(maxLength: 100),
                        USER_EMAIL = c.String(maxLength: 100),
                        USER_COMPANY = c.String(maxLength: 100),
                        USER_PHONE = c.String(maxLength: 100),
                        USER_ADDRESS = c.String(maxLength: 200),
                        USER_RECEIVES_MARKETING = c.Boolean(),
                        USER_RECEIVES_FORWARD = c.Boolean(),
                        SAMPLE_FK = c.Guid(),
                    })
                .PrimaryKey(t => t.ID);
            
            // Each barcode points to one instrument through a required INSTRUMENT_FK and is
            // deleted together with that instrument. POSITION is a required short.
            CreateTable(
                "ENTITIES.EN_BARCODE",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        INSTRUMENT_FK = c.Guid(nullable: false),
                        POSITION = c.Short(nullable: false, precision: 0),
                        TYPE = c.String(nullable: false, maxLength: 200),
                        CONTENT = c.String(nullable: false, maxLength: 200),
                        TIMESTAMP = c.DateTimeOffset(nullable: false, precision: 7),
                    })
                .PrimaryKey(t => t.ID)
                .ForeignKey("ENTITIES.EN_INSTRUMENT", t => t.INSTRUMENT_FK, cascadeDelete: true)
                .Index(t => t.INSTRUMENT_FK);
            
            // Rows are keyed by a caller-supplied PID. The link to AH_ACTION uses the column pair
            // ACTION_PID and INSTRUMENT_NAME, with cascade delete and a matching composite index.
            // INSTRUMENT_FK is nullable and its foreign key has no cascade, so deleting an
            // instrument fails while any history row still references it.
            CreateTable(
                "ENTITIES.EN_HISTORY_ACTION",
                c => new
                    {
                        PID = c.Guid(nullable: false),
                        ACTION_PID = c.Guid(nullable: false),
                        INSTRUMENT_NAME = c.String(nullable: false, maxLength: 200),
                        STORED_OBJECT_PID = c.Guid(),
                        EXPERIMENT_FK = c.Guid(),
                        INSTRUMENT_FK = c.Guid(),
                        TIMESTAMP = c.DateTimeOffset(nullable: false, precision: 7),
                    })
                .PrimaryKey(t => t.PID)
                .ForeignKey("ENTITIES.EN_INSTRUMENT", t => t.INSTRUMENT_FK)
                .ForeignKey("SECURITY.AH_ACTION", t => new { t.ACTION_PID, t.INSTRUMENT_NAME }, cascadeDelete: true)
                .Index(t => new { t.ACTION_PID, t.INSTRUMENT_NAME })
                .Index(t => t.INSTRUMENT_FK);
            
        }
        
        /// <summary>
        /// Undoes Up. Foreign keys are dropped first because a table cannot be dropped while
        /// another table's constraint still references it.
        /// </summary>
        public override void Down()
        {
            DropForeignKey("ENTITIES.EN_HISTORY_ACTION", new[] { "ACTION_PID", "INSTRUMENT_NAME" }, "SECURITY.AH_ACTION");
            DropForeignKey("ENTITIES.EN_HISTORY_ACTION", "INSTRUMENT_FK", "ENTITIES.EN_INSTRUMENT");
            DropForeignKey("ENTITIES.EN_BARCODE", "INSTRUMENT_FK", "ENTITIES.EN_INSTRUMENT");
            DropForeignKey("SECURITY.AH_LINKED_ISSUE", "ACTION_FK", "SECURITY.AH_ACTION");
            DropForeignKey("SECURITY.AH_ADDITIONAL_CONTENT", "ACTION_FK", "SECURITY.AH_ACTION");
            // Drops explicitly each index that the Index calls in Up created, before the tables
            // that held them.
            DropIndex("ENTITIES.EN_HISTORY_ACTION", new[] { "INSTRUMENT_FK" });
            DropIndex("ENTITIES.EN_HISTORY_ACTION", new[] { "ACTION_PID", "INSTRUMENT_NAME" });
            DropIndex("ENTITIES.EN_BARCODE", new[] { "INSTRUMENT_FK" });
            DropIndex("SECURITY.AH_LINKED_ISSUE", new[] { "ACTION_FK" });
            DropIndex("SECURITY.AH_ADDITIONAL_CONTENT", new[] { "ACTION_FK" });
            // Drops the child tables before EN_INSTRUMENT and AH_ACTION, the reverse of the order
            // in which Up created them.
            DropTable("ENTITIES.EN_HISTORY_ACTION");
            DropTable("ENTITIES.EN_BARCODE");
            DropTable("ENTITIES.EN_INSTRUMENT");
            DropTable("SECURITY.AH_LINKED_ISSUE");
            DropTable("SECURITY.AH_ADDITIONAL_CONTENT");
            DropTable("SECURITY.AH_ACTION");
        }
    }
}
