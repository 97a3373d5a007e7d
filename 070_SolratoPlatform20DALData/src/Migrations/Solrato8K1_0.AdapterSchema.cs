namespace Solrato.Platform20.DAL.Data.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class Solrato8K1_0 : DbMigration, IMigrationMetadata
    {
        
        string IMigrationMetadata.Id
        {
            get
            {
                return "202505211907460_Solrato8K1_0";
            }
        }
        
        public override void Up()
        {
            CreateTable(
                "Adapter.MdeProcessSettings",
                c => new
                    {
                        MdeProcessSettingsID = c.Int(nullable: false, identity: true),
                        SleepTime = c.DateTimeOffset(nullable: false, precision: 7),
                        ColumStartPoint = c.DateTimeOffset(precision: 7),
                        HistorySize = c.Byte(nullable: false),
                        ComputCenterSoftwareVersion = c.String(maxLength: 30),
                        SimulationName = c.String(maxLength: 300),
                        InstrumentEEpromVersion = c.String(nullable: false, maxLength: 100),
                        InstrumentFpgaVersion = c.Guid(),
                        RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        InstrumentID = c.Guid(nullable: false),
                        MaxProcessCount = c.Int(nullable: false),
                        StartPointBias = c.Short(nullable: false),
                        SimulationID = c.Guid(),
                    })
                .PrimaryKey(t => t.MdeProcessSettingsID);
            
        }
    }
}
