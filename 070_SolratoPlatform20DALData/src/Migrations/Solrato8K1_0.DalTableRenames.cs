namespace Solrato.Platform20.DAL.Data.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class Solrato8K1_0 : DbMigration, IMigrationMetadata
    {
        #region
        public override void Up()
        {
            RenameTable(name: "DAL.RuleSetPropertyRelationship", newName: "RuleSetProperty");
            RenameTable(name: "DAL.CompoundMatrix", newName: "CompoundMatrix");
            RenameTable(name: "DAL.AssayStep", newName: "AssayStep");
            RenameTable(name: "DAL.MethodPropertyRelationship", newName: "MethodProperty");
            RenameTable(name: "DAL.RequestBuffer", newName: "RequestBuffer");
            RenameTable(name: "DAL.InstrumentMethodOutput", newName: "InstrumentMethodOutput");
            RenameTable(name: "DAL.InstrumentFluidicFile", newName: "InstrumentFluidicFile");
            RenameTable(name: "DAL.InstrumentReferenceFlowCell", newName: "InstrumentReferenceFlowCell");
            RenameTable(name: "DAL.AssayStepPropertyRelationship", newName: "AssayStepProperty");
            RenameTable(name: "DAL.AssayLibraryInfoRelationship", newName: "AssayLibraryInfo");
            RenameTable(name: "DAL.RequestSpot", newName: "RequestSpot");
            RenameTable(name: "DAL.RequestBufferPropertyRelationship", newName: "RequestBufferProperty");
            RenameTable(name: "DAL.CompoundPropertyRelationship", newName: "CompoundProperty");
            RenameTable(name: "DAL.InstrumentWellPlateInfo", newName: "InstrumentWellPlate");
            RenameTable(name: "DAL.InstrumentMethodParameterRelationship", newName: "InstrumentMethodParameter");
            RenameTable(name: "DAL.MethodProperty", newName: "MethodProperty");
            RenameTable(name: "DAL.RuleSetProperty", newName: "RuleSetProperty");
            RenameTable(name: "DAL.Rule", newName: "Rule");
            RenameTable(name: "DAL.CompoundMatrix", newName: "CompoundMatrix");
            RenameTable(name: "DAL.AssayStep", newName: "AssayStep");
            RenameTable(name: "DAL.AssayLibraryInfo", newName: "AssayLibraryInfo");
            RenameTable(name: "DAL.RequestBuffer", newName: "RequestBuffer");
            RenameTable(name: "DAL.InstrumentMethodOutput", newName: "InstrumentMethodOutput");
            RenameTable(name: "DAL.InstrumentFluidicFile", newName: "InstrumentFluidicFile");
            RenameTable(name: "DAL.AssayStepProperty", newName: "AssayStepProperty");
            RenameTable(name: "DAL.InstrumentReferenceFlowCell", newName: "InstrumentReferenceFlowCell");
            RenameTable(name: "DAL.RequestSpot", newName: "RequestSpot");
            RenameTable(name: "DAL.RequestBufferProperty", newName: "RequestBufferProperty");
            RenameTable(name: "DAL.CompoundProperty", newName: "CompoundProperty");
            RenameTable(name: "DAL.InstrumentWellPlate", newName: "InstrumentWellPlate");
            RenameTable(name: "DAL.InstrumentMethodParameter", newName: "InstrumentMethodParameter");
            CreateTable(
                "dbo.EntityTrace",
                c => new
                    {
                        EntityTraceId = c.Int(nullable: false, identity: true),
                        Timestamp = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        Platform = c.Int(nullable: false),
                        ApplicationSet = c.Int(nullable: false),
                        Instrument = c.Int(nullable: false),
                        Type = c.Int(nullable: false),
                        Agent = c.Int(nullable: false),
                        LifecycleState = c.Int(nullable: false),
                        CreatedOn = c.DateTime(nullable: false),
                        ModifiedOn = c.DateTime(),
                        TimeZoneOffset = c.Int(nullable: false),
                        CreatedByUser = c.String(nullable: false, maxLength: 50),
                        ModifiedByUser = c.String(nullable: false, maxLength: 100),
                    })
                .PrimaryKey(t => t.EntityTraceId);
            
            CreateTable(
                "dbo.ResultsHeader",
                c => new
                    {
                        ExperimentId = c.Guid(nullable: false),
                        Name = c.String(nullable: false, maxLength: 50),
                        LifecycleState = c.Byte(nullable: false),
                        Version = c.String(nullable: false, maxLength: 100),
                    })
                .PrimaryKey(t => t.ExperimentId);
            
            AddColumn("dbo.AssayCategory", "Timestamp", c => c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"));
            AddColumn("dbo.AssayStepLayout", "Timestamp", c => c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"));
            AddColumn("dbo.BiosensorLayout", "Timestamp", c => c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"));
            AddColumn("dbo.DepreciatedElement", "Timestamp", c => c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"));
            AddColumn("dbo.InstrumentFluidicLayout", "Timestamp", c => c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"));
            AddColumn("dbo.InstrumentFluidicLayout", "WorkDirectory", c => c.String(nullable: true, maxLength: 256));
            AddColumn("dbo.PredefinedTag", "Parent_Id", c => c.Int());
            AddColumn("dbo.Property", "Timestamp", c => c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"));
            AddColumn("dbo.Rule", "Timestamp", c => c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"));
            AddColumn("dbo.SampleCarrierLayout", "Timestamp", c => c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"));
            AlterColumn("dbo.AssayCategory", "AssayCategoryId", c => c.Guid(nullable: false));
            CreateIndex("dbo.PredefinedTag", "Parent_Id");
            AddForeignKey("dbo.PredefinedTag", "Parent_Id", "dbo.PredefinedTag", "PredefinedTagId");
            DropColumn("dbo.Compound", "Timestamp");
            DropColumn("dbo.CompoundMatrix", "Timestamp");
            DropColumn("dbo.CompoundProperty", "Timestamp");
            DropColumn("dbo.ExcipientLayout", "Timestamp");
            DropColumn("dbo.VehicleBufferLayout", "TimeStamp");
        }
        
        public override void Down()
        {
            AddColumn("dbo.VehicleBufferLayout", "TimeStamp", c => c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"));
            AddColumn("dbo.ExcipientLayout", "Timestamp", c => c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"));
            AddColumn("dbo.CompoundProperty", "Timestamp", c => c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"));
            AddColumn("dbo.CompoundMatrix", "Timestamp", c => c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"));
            AddColumn("dbo.Compound", "Timestamp", c => c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"));
            DropForeignKey("dbo.PredefinedTag", "Parent_Id", "dbo.PredefinedTag");
            DropIndex("dbo.PredefinedTag", new[] { "Parent_Id" });
            AlterColumn("dbo.AssayCategory", "AssayCategoryId", c => c.Int(nullable: false, identity: true));
            DropColumn("dbo.SampleCarrierLayout", "Timestamp");
            DropColumn("dbo.Rule", "Timestamp");
            DropColumn("dbo.Property", "Timestamp");
            DropColumn("dbo.PredefinedTag", "Parent_Id");
            DropColumn("dbo.InstrumentFluidicLayout", "WorkDirectory");
            DropColumn("dbo.InstrumentFluidicLayout", "Timestamp");
            DropColumn("dbo.DepreciatedElement", "Timestamp");
            DropColumn("dbo.BiosensorLayout", "Timestamp");
            DropColumn("dbo.AssayStepLayout", "Timestamp");
            DropColumn("dbo.AssayCategory", "Timestamp");
            DropTable("dbo.ResultsHeader");
            DropTable("dbo.EntityTrace");
            RenameTable(name: "DAL.InstrumentMethodParameter", newName: "InstrumentMethodParameter");
            RenameTable(name: "DAL.InstrumentWellPlate", newName: "InstrumentWellPlate");
            RenameTable(name: "DAL.CompoundProperty", newName: "CompoundProperty");
            RenameTable(name: "DAL.RequestBufferProperty", newName: "RequestBufferProperty");
            RenameTable(name: "DAL.RequestSpot", newName: "RequestSpot");
            RenameTable(name: "DAL.InstrumentReferenceFlowCell", newName: "InstrumentReferenceFlowCell");
            RenameTable(name: "DAL.AssayStepProperty", newName: "AssayStepProperty");
            RenameTable(name: "DAL.InstrumentFluidicFile", newName: "InstrumentFluidicFile");
            RenameTable(name: "DAL.InstrumentMethodOutput", newName: "InstrumentMethodOutput");
            RenameTable(name: "DAL.RequestBuffer", newName: "RequestBuffer");
            RenameTable(name: "DAL.AssayLibraryInfo", newName: "AssayLibraryInfo");
            RenameTable(name: "DAL.AssayStep", newName: "AssayStep");
            RenameTable(name: "DAL.CompoundMatrix", newName: "CompoundMatrix");
            RenameTable(name: "DAL.Rule", newName: "Rule");
            RenameTable(name: "DAL.RuleSetProperty", newName: "RuleSetProperty");
            RenameTable(name: "DAL.MethodProperty", newName: "MethodProperty");
            RenameTable(name: "DAL.InstrumentMethodParameter", newName: "InstrumentMethodParameterRelationship");
            RenameTable(name: "DAL.InstrumentWellPlate", newName: "InstrumentWellPlateInfo");
            RenameTable(name: "DAL.CompoundProperty", newName: "CompoundPropertyRelationship");
            RenameTable(name: "DAL.RequestBufferProperty", newName: "RequestBufferPropertyRelationship");
            RenameTable(name: "DAL.RequestSpot", newName: "RequestSpot");
            RenameTable(name: "DAL.AssayLibraryInfo", newName: "AssayLibraryInfoRelationship");
            RenameTable(name: "DAL.AssayStepProperty", newName: "AssayStepPropertyRelationship");
            RenameTable(name: "DAL.InstrumentReferenceFlowCell", newName: "InstrumentReferenceFlowCell");
            RenameTable(name: "DAL.InstrumentFluidicFile", newName: "InstrumentFluidicFile");
            RenameTable(name: "DAL.InstrumentMethodOutput", newName: "InstrumentMethodOutput");
            RenameTable(name: "DAL.RequestBuffer", newName: "RequestBuffer");
            RenameTable(name: "DAL.MethodProperty", newName: "MethodPropertyRelationship");
            RenameTable(name: "DAL.AssayStep", newName: "AssayStep");
            RenameTable(name: "DAL.CompoundMatrix", newName: "CompoundMatrix");
            RenameTable(name: "DAL.RuleSetProperty", newName: "RuleSetPropertyRelationship");
        }
        #endregion
        #region 元数据资源
        
        string IMigrationMetadata.Id
        {
            get { return "201701311030237_Solrato8K1_0"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
        #endregion
    }
}
