namespace Solrato.Platform20.DAL.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    using SQL_Scripts;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class Database_version_1_1 : DbMigration, IMigrationMetadata
    {
        public override void Up()
        {
            DropForeignKey("dbo.TABLECOLUMNTEMPLATE", "USERID", "dbo.SOLRATOUSER");
            DropIndex("dbo.TABLECOLUMNTEMPLATE", new[] { "USERID" });
            DropIndex("dbo.ALLOWEDCLIENTVERSION", "IX_AllowedClientVersionUniqueIndex");
            CreateTable(
                "dbo.FEATUREEVALUATIONTEMPLATE",
                c => new
                    {
                        EVALUATIONTEMPLATEID = c.Guid(nullable: false),
                        TYPE = c.Byte(nullable: false),
                        VALUE = c.Byte(nullable: false),
                    })
                .PrimaryKey(t => new { t.EVALUATIONTEMPLATEID, t.TYPE, t.VALUE })
                .ForeignKey("dbo.EVALUATIONTEMPLATE", t => t.EVALUATIONTEMPLATEID, cascadeDelete: true)
                .Index(t => t.EVALUATIONTEMPLATEID);
            
            CreateTable(
                "dbo.FEATUREMETHODTEMPLATE",
                c => new
                    {
                        METHODTEMPLATEID = c.Guid(nullable: false),
                        VALUE = c.Byte(nullable: false),
                    })
                .PrimaryKey(t => new { t.METHODTEMPLATEID, t.VALUE })
                .ForeignKey("dbo.METHODTEMPLATE", t => t.METHODTEMPLATEID, cascadeDelete: true)
                .Index(t => t.METHODTEMPLATEID);
            
            CreateTable(
                "dbo.FEATURERUN",
                c => new
                    {
                        RUNID = c.Guid(nullable: false),
                        VALUE = c.Byte(nullable: false),
                    })
                .PrimaryKey(t => new { t.RUNID, t.VALUE })
                .ForeignKey("dbo.RUN", t => t.RUNID, cascadeDelete: true)
                .Index(t => t.RUNID);
            
            CreateTable(
                "dbo.FEATUREEVALUATION",
                c => new
                    {
                        EVALUATIONID = c.Guid(nullable: false),
                        TYPE = c.Byte(nullable: false),
                        VALUE = c.Byte(nullable: false),
                    })
                .PrimaryKey(t => new { t.EVALUATIONID, t.TYPE, t.VALUE })
                .ForeignKey("dbo.EVALUATION", t => t.EVALUATIONID, cascadeDelete: true)
                .Index(t => t.EVALUATIONID);
            
            AddColumn("dbo.INJECTDATA", "DILUTIONFACTOR", c => c.Double());
            AddColumn("dbo.INSTRUMENT", "TYPE", c => c.Byte(nullable: false));
            AddColumn("dbo.ALLOWEDCLIENTVERSION", "CLIENTTYPE", c => c.Short(nullable: false));
            AlterColumn("dbo.XDELTAVALUES", "DELTAVALUE", c => c.Decimal(nullable: false, precision: 10, scale: 5));
            AlterColumn("dbo.XDELTAVALUES", "OFFSET", c => c.Decimal(precision: 10, scale: 5));
            AlterColumn("dbo.TIMECORRECTION", "CORRECTION", c => c.Decimal(precision: 10, scale: 5));
            CreateIndex("dbo.ALLOWEDCLIENTVERSION", new[] { "DBVERSIONID", "MAJOR", "MINOR", "REVISION", "CLIENTTYPE" }, unique: true, name: "IX_AllowedClientVersionUniqueIndex");
            DropTable("dbo.TABLECOLUMNTEMPLATE");
            
            //SQL Scripts
            Sql(SqlResourceFiles.GetSqlForMigration("201705190725171_Database_version_1_1"));
        }

        private readonly ResourceManager Resources = new ResourceManager(typeof(Database_version_1_1));

        string IMigrationMetadata.Id
        {
            get { return "201705190725171_Database_version_1_1"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
        
        public override void Down()
        {
            CreateTable(
                "dbo.TABLECOLUMNTEMPLATE",
                c => new
                    {
                        ID = c.Int(nullable: false, identity: true),
                        USERID = c.Short(nullable: false),
                        TABLEDATAHANDLERNAME = c.String(nullable: false, maxLength: 256),
                        CONFIGURATION = c.String(storeType: "xml"),
                        TIMESTAMP = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        GUID = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => t.ID);
            
            DropForeignKey("dbo.FEATUREEVALUATION", "EVALUATIONID", "dbo.EVALUATION");
            DropForeignKey("dbo.FEATURERUN", "RUNID", "dbo.RUN");
            DropForeignKey("dbo.FEATUREMETHODTEMPLATE", "METHODTEMPLATEID", "dbo.METHODTEMPLATE");
            DropForeignKey("dbo.FEATUREEVALUATIONTEMPLATE", "EVALUATIONTEMPLATEID", "dbo.EVALUATIONTEMPLATE");
            DropIndex("dbo.ALLOWEDCLIENTVERSION", "IX_AllowedClientVersionUniqueIndex");
            DropIndex("dbo.FEATUREEVALUATION", new[] { "EVALUATIONID" });
            DropIndex("dbo.FEATURERUN", new[] { "RUNID" });
            DropIndex("dbo.FEATUREMETHODTEMPLATE", new[] { "METHODTEMPLATEID" });
            DropIndex("dbo.FEATUREEVALUATIONTEMPLATE", new[] { "EVALUATIONTEMPLATEID" });
            AlterColumn("dbo.XDELTAVALUES", "OFFSET", c => c.Decimal(precision: 18, scale: 2));
            AlterColumn("dbo.XDELTAVALUES", "DELTAVALUE", c => c.Decimal(nullable: false, precision: 18, scale: 2));
            AlterColumn("dbo.TIMECORRECTION", "CORRECTION", c => c.Decimal(precision: 18, scale: 2));
            DropColumn("dbo.ALLOWEDCLIENTVERSION", "CLIENTTYPE");
            DropColumn("dbo.INSTRUMENT", "TYPE");
            DropColumn("dbo.INJECTDATA", "DILUTIONFACTOR");
            DropTable("dbo.FEATUREEVALUATION");
            DropTable("dbo.FEATURERUN");
            DropTable("dbo.FEATUREMETHODTEMPLATE");
            DropTable("dbo.FEATUREEVALUATIONTEMPLATE");
            CreateIndex("dbo.ALLOWEDCLIENTVERSION", new[] { "DBVERSIONID", "MAJOR", "MINOR", "REVISION" }, unique: true, name: "IX_AllowedClientVersionUniqueIndex");
            CreateIndex("dbo.TABLECOLUMNTEMPLATE", "USERID");
            AddForeignKey("dbo.TABLECOLUMNTEMPLATE", "USERID", "dbo.SOLRATOUSER", "USERID", cascadeDelete: true);
            DropTable("dbo.BULK_CURVE");
            DropTable("dbo.BULK_CYCLE");
            DropTable("dbo.BULK_CYCLEEVENT");
            DropTable("dbo.BULK_CURVEMETADATA");
            DropTable("dbo.BULK_CYCLEMETADATA");
            DropTable("dbo.BULK_DIPFLAG");
            DropTable("dbo.BULK_INJECTDATA");
            DropTable("dbo.BULK_INJECTMETADATA");
            DropTable("dbo.BULK_REPORTPOINT");
            DropTable("dbo.BULK_TIMECORRECTION");
            DropTable("dbo.BULK_XDELTAVALUES");
            DropStoredProcedure("BULK_COPY");
        }
    }
}
