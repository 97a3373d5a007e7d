/*
 * Defines an Entity Framework 6 schema migration that adds seven tables: three settings tables
 * prefixed BMethod, three with identical columns prefixed RunCycle, and a standalone
 * DatabaseSpecificOptions table. Up creates each table with its primary key, its foreign keys to
 * dbo.RunCycles and dbo.SystemSolutions, and an index on every foreign key column. Down undoes Up
 * in three stages: foreign keys first, then indexes, then tables. dbo.RunCycles and
 * dbo.SystemSolutions must already exist when Up runs, since the new foreign keys point at them.
 */
namespace Solrato.Platform20.DAL.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class Solrato8K1_0 : DbMigration
    {
        /// <summary>
        /// None of the seven tables refers to another of them, only to dbo.RunCycles and
        /// dbo.SystemSolutions, so the order of the CreateTable calls does not affect the foreign
        /// keys. Columns declared with c.Double() and no nullable argument accept NULL, while the
        /// others do not.
        /// </summary>
        public override void Up()
        {
            // Cycle_Id and PrimingSolution_Id are required, so every row must point at an existing
            // run cycle and system solution. These foreign keys leave cascade delete off, so the
            // database rejects deleting a RunCycles or SystemSolutions row while a row here still
            // references it. PrimingFlowDuration and StartupWashDuringSystemStatus are the
            // nullable columns here.
            CreateTable(
                "dbo.BMethodAdvancedWashSettings",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        NoOfPriming = c.Int(nullable: false),
                        PrimingFlowRate = c.Double(nullable: false),
                        PrimingFlowDuration = c.Double(),
                        ExtraPrimingForNewSampleInLine = c.Double(nullable: false),
                        StartupWashDuringSystemStatus = c.Double(),
                        StartupWashDuringExperimentStatus = c.Double(nullable: false),
                        Cycle_Id = c.Int(nullable: false),
                        PrimingSolution_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.RunCycles", t => t.Cycle_Id)
                .ForeignKey("dbo.SystemSolutions", t => t.PrimingSolution_Id)
                .Index(t => t.Cycle_Id)
                .Index(t => t.PrimingSolution_Id);

            // Follows the same Cycle_Id rule without cascade delete: a run cycle with a row here
            // cannot be deleted until that row is removed.
            CreateTable(
                "dbo.BMethodDockingTimeSettings",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        ExternalStartUpStabilizationPerioid = c.Double(nullable: false),
                        PreImmobilizationContactTime = c.Double(nullable: false),
                        FlowRateBeforeLigandInjection = c.Double(nullable: false),
                        Cycle_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.RunCycles", t => t.Cycle_Id)
                .Index(t => t.Cycle_Id);

            // Every column except DockingTimerStabilizationFlowDuration is required.
            // IsDockingTimerWithContinuesFlow is stored as a non-nullable bit column.
            CreateTable(
                "dbo.BMethodFlowRateBeforeLigandInjectionSettings",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        IsDockingTimerWithContinuesFlow = c.Boolean(nullable: false),
                        WorkingFlowRate = c.Double(nullable: false),
                        DockingTimerWorkingFlowDuration = c.Double(nullable: false),
                        DockingTimerStabilizationFlowRate = c.Double(nullable: false),
                        DockingTimerStabilizationFlowDuration = c.Double(),
                        DockingTimerInitialFlowRate = c.Double(nullable: false),
                        DockingTimerInitialFlowDuration = c.Double(nullable: false),
                        Cycle_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.RunCycles", t => t.Cycle_Id)
                .Index(t => t.Cycle_Id);

            // Has no foreign keys, so Down drops it without removing any constraint or index. The
            // Guid key is marked identity, so the database generates it on insert. RowVersion is a
            // SQL Server rowversion column that the server changes on every update; because it is
            // marked as a timestamp, Entity Framework can use it to detect concurrent edits.
            // String lengths are capped at 30 for ServerInstance and 100 for DatabaseName and
            // CreatedBy. The two unbounded string columns are nullable. PorLimitForCalibration
            // uses c.Single, a 4-byte real, unlike the double columns. CreatedUtcDate keeps its
            // offset and, with precision 7, 100-nanosecond ticks.
            CreateTable(
                "dbo.DatabaseSpecificOptions",
                c => new
                    {
                        Id = c.Guid(nullable: false, identity: true),
                        ServerInstance = c.String(nullable: false, maxLength: 30),
                        DatabaseName = c.String(nullable: false, maxLength: 100),
                        RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        CreatedBy = c.String(nullable: false, maxLength: 100),
                        CreatedUtcDate = c.DateTimeOffset(nullable: false, precision: 7),
                        ExportFormat = c.Int(nullable: false),
                        CycleLightInterval = c.Double(nullable: false),
                        IsCopyFileSpecificCycleExperimentsEnabled = c.Boolean(nullable: false),
                        IsEnableBufferCheck = c.Boolean(nullable: false),
                        ConversionStatus = c.Int(nullable: false),
                        PorLimitForCalibration = c.Single(nullable: false),
                        NoOfFlushRunForExperiments = c.Int(nullable: false),
                        NoOfFlushRunForCalibration = c.Int(nullable: false),
                        IsEnableAutoReflowFeature = c.Boolean(nullable: false),
                        ShortempFlushRunDuration = c.Double(nullable: false),
                        ShortempFlushRunIvNFlowRate = c.Double(nullable: false),
                        ShortempFlushRunDockingBuffer = c.String(),
                        ShortempFlushRunDockingBufferFlowRate = c.Double(nullable: false),
                        ShortempFlushRunDockingBufferFlushDuration = c.Double(nullable: false),
                        ShortempFlushRunDockingBufferFlushVolume = c.Double(nullable: false),
                        ShortempFlushRunDockingBufferFlushSampleFlowCell = c.String(),
                        MainFlushRunIvNFlowRate = c.Double(nullable: false),
                        MainFlushRunFlushDuration = c.Double(nullable: false),
                        AdditionalTimeDelay = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id);

            // Has the same columns as dbo.BMethodAdvancedWashSettings, but both foreign keys
            // cascade. Deleting a run cycle or a system solution also deletes the rows here that
            // point at it.
            CreateTable(
                "dbo.RunCycleAdvancedWashSettings",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        NoOfPriming = c.Int(nullable: false),
                        PrimingFlowRate = c.Double(nullable: false),
                        PrimingFlowDuration = c.Double(),
                        ExtraPrimingForNewSampleInLine = c.Double(nullable: false),
                        StartupWashDuringSystemStatus = c.Double(),
                        StartupWashDuringExperimentStatus = c.Double(nullable: false),
                        Cycle_Id = c.Int(nullable: false),
                        PrimingSolution_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.RunCycles", t => t.Cycle_Id, cascadeDelete: true)
                .ForeignKey("dbo.SystemSolutions", t => t.PrimingSolution_Id, cascadeDelete: true)
                .Index(t => t.Cycle_Id)
                .Index(t => t.PrimingSolution_Id);

            // Cascade delete on Cycle_Id means rows here are deleted along with their run cycle.
            // dbo.BMethodDockingTimeSettings, by contrast, blocks that delete.
            CreateTable(
                "dbo.RunCycleDockingTimeSettings",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        ExternalStartUpStabilizationPerioid = c.Double(nullable: false),
                        PreImmobilizationContactTime = c.Double(nullable: false),
                        FlowRateBeforeLigandInjection = c.Double(nullable: false),
                        Cycle_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.RunCycles", t => t.Cycle_Id, cascadeDelete: true)
                .Index(t => t.Cycle_Id);

            // Mirrors dbo.BMethodFlowRateBeforeLigandInjectionSettings column for column. The only
            // schema difference is that deleting the referenced run cycle cascades to these rows.
            CreateTable(
                "dbo.RunCycleFlowRateBeforeLigandInjectionSettings",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        IsDockingTimerWithContinuesFlow = c.Boolean(nullable: false),
                        WorkingFlowRate = c.Double(nullable: false),
                        DockingTimerWorkingFlowDuration = c.Double(nullable: false),
                        DockingTimerStabilizationFlowRate = c.Double(nullable: false),
                        DockingTimerStabilizationFlowDuration = c.Double(),
                        DockingTimerInitialFlowRate = c.Double(nullable: false),
                        DockingTimerInitialFlowDuration = c.Double(nullable: false),
                        Cycle_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.RunCycles", t => t.Cycle_Id, cascadeDelete: true)
                .Index(t => t.Cycle_Id);
        }
        
        /// <summary>
        /// Each DropForeignKey and DropIndex names the table and columns exactly as Up created
        /// them. If the names differ, the drop does not find the object and the rollback fails.
        /// </summary>
        public override void Down()
        {
            // Foreign keys go first, before the indexes on their columns and the tables that hold
            // them, so the later drops act on tables with no remaining constraints. The referenced
            // tables dbo.RunCycles and dbo.SystemSolutions are not touched.
            DropForeignKey("dbo.RunCycleFlowRateBeforeLigandInjectionSettings", "Cycle_Id", "dbo.RunCycles");
            DropForeignKey("dbo.RunCycleDockingTimeSettings", "Cycle_Id", "dbo.RunCycles");
            DropForeignKey("dbo.RunCycleAdvancedWashSettings", "PrimingSolution_Id", "dbo.SystemSolutions");
            DropForeignKey("dbo.RunCycleAdvancedWashSettings", "Cycle_Id", "dbo.RunCycles");
            DropForeignKey("dbo.BMethodFlowRateBeforeLigandInjectionSettings", "Cycle_Id", "dbo.RunCycles");
            DropForeignKey("dbo.BMethodDockingTimeSettings", "Cycle_Id", "dbo.RunCycles");
            DropForeignKey("dbo.BMethodAdvancedWashSettings", "PrimingSolution_Id", "dbo.SystemSolutions");
            DropForeignKey("dbo.BMethodAdvancedWashSettings", "Cycle_Id", "dbo.RunCycles");
            // Drops eight indexes in all, one for each foreign key column created in Up.
            // dbo.DatabaseSpecificOptions has no index to drop.
            DropIndex("dbo.RunCycleFlowRateBeforeLigandInjectionSettings", new[] { "Cycle_Id" });
            DropIndex("dbo.RunCycleDockingTimeSettings", new[] { "Cycle_Id" });
            DropIndex("dbo.RunCycleAdvancedWashSettings", new[] { "PrimingSolution_Id" });
            DropIndex("dbo.RunCycleAdvancedWashSettings", new[] { "Cycle_Id" });
            DropIndex("dbo.BMethodFlowRateBeforeLigandInjectionSettings", new[] { "Cycle_Id" });
            DropIndex("dbo.BMethodDockingTimeSettings", new[] { "Cycle_Id" });
            DropIndex("dbo.BMethodAdvancedWashSettings", new[] { "PrimingSolution_Id" });
            DropIndex("dbo.BMethodAdvancedWashSettings", new[] { "Cycle_Id" });
            // Tables are dropped last, once their constraints and indexes are gone. Rolling back
            // past this migration discards every row stored in all seven tables.
            DropTable("dbo.RunCycleFlowRateBeforeLigandInjectionSettings");
            DropTable("dbo.RunCycleDockingTimeSettings");
            DropTable("dbo.RunCycleAdvancedWashSettings");
            DropTable("dbo.DatabaseSpecificOptions");
            DropTable("dbo.BMethodFlowRateBeforeLigandInjectionSettings");
            DropTable("dbo.BMethodDockingTimeSettings");
            DropTable("dbo.BMethodAdvancedWashSettings");
        }
    }
}
