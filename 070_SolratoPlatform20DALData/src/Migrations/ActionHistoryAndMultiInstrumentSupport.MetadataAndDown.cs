/*
 * Supplies the metadata Entity Framework 6 uses to identify and order this migration, and the Down
 * step that rolls its schema changes back. The Id and the Target model snapshot read from embedded
 * resources identify the migration to the migrator, and Source is null. Down runs in a fixed
 * order. It restores two columns and removes foreign keys. It then removes the indexes on those
 * key columns, alters and drops columns, and finally drops the tables the migration added.
 */
namespace Solrato.Platform20.DAL.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    public sealed partial class ActionHistoryAndMultiInstrumentSupport : DbMigration, IMigrationMetadata
    {
        /// <summary>
        /// Looks up resources whose base name is this class's full type name, and Target reads its
        /// model snapshot from them.
        /// </summary>
        private readonly ResourceManager Resources = new ResourceManager(typeof(ActionHistoryAndMultiInstrumentSupport));
        
        /// <summary>
        /// EF6 records this Id in its migration history table and sorts migrations by it, so the
        /// leading timestamp digits place this step after earlier ones.
        /// </summary>
        string IMigrationMetadata.Id
        {
            get { return "202112061105155_ActionHistoryAndMultiInstrumentSupport"; }
        }
        
        string IMigrationMetadata.Source
        {
            // Returning null means no source model snapshot is supplied for this migration.
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            // The model snapshot stored under the key Target is what EF6 compares with the current
            // code model when checking for pending model changes.
            get { return Resources.GetString("Target"); }
        }
        
        /// <summary>
        /// Reverses the schema changes, leaving the shared tables such as SOLRATOUSER, CHIP,
        /// INSTRUMENT, RUNTYPE and CYCLE in place and removing only the keys that point at them.
        /// </summary>
        public override void Down()
        {
            // Both columns come back nullable and hold null in every existing row, so whatever
            // they contained before the upgrade is not restored.
            AddColumn("dbo.RUN", "CONCENTRATIONUNITTYPE", c => c.Int());
            AddColumn("dbo.AuditTrailEntry", "Comment", c => c.String(maxLength: 1000));
            DropForeignKey("dbo.ImmobilizationCheckpointSpot", "ImmobilizationCheckpointId1", "dbo.ImmobilizationCheckpoint");
            // Keys from other tables that point at Signature, SOLRATOUSER, CHIP and the rest go
            // first, because SQL Server refuses to drop a table or column that a foreign key still
            // references.
            DropForeignKey("dbo.ActionHistoryPublishedProcedure", "Signature_SignatureId", "dbo.Signature");
            DropForeignKey("dbo.ActionHistoryEvaluation", "Signature_SignatureId", "dbo.Signature");
            DropForeignKey("dbo.Signature", "SignedById", "dbo.SOLRATOUSER");
            DropForeignKey("dbo.InstrumentTypeSolratoUser", "UserId", "dbo.SOLRATOUSER");
            DropForeignKey("dbo.SignatureConfig", "SignatureConfigId", "dbo.SignaturesConfig");
            DropForeignKey("dbo.SignatureConfigSolratoUsers", "SolratoUser_UserId", "dbo.SOLRATOUSER");
            DropForeignKey("dbo.SignatureConfigSolratoUsers", "SignatureConfig_Id", "dbo.SignatureConfig");
            // EF6 builds the constraint name from the table names and these columns in this order,
            // so the array must list them as they were when the key was created.
            DropForeignKey("dbo.ACTIVITYHISTORY", new[] { "NewChipId", "NewChipVersion" }, "dbo.CHIP");
            DropForeignKey("dbo.ACTIVITYHISTORY", new[] { "CHIPID", "CHIPVERSION" }, "dbo.CHIP");
            DropForeignKey("dbo.ActionHistoryIgnoredReminder", "RunTypeId", "dbo.RUNTYPE");
            DropForeignKey("dbo.ActionHistoryIgnoredReminder", new[] { "InstrumentId", "InstrumentVersion" }, "dbo.INSTRUMENT");
            DropForeignKey("dbo.InstrumentTypeMethodTemplateVersion", "MethodTemplateVersionId", "dbo.MethodTemplateVersion");
            DropForeignKey("dbo.InstrumentTypeMethodTemplate", "MethodTemplateId", "dbo.METHODTEMPLATE");
            DropForeignKey("dbo.AuditTrailToEvaluationMap", "EvaluationId", "dbo.EvaluationData");
            DropForeignKey("dbo.AuditTrailToEvaluationMap", "AuditTrailEntryId", "dbo.AuditTrailEntry");
            DropForeignKey("dbo.ReferenceFlowCellMapping", "CycleId", "dbo.CYCLE");
            DropForeignKey("dbo.ActionHistoryUserDefined", new[] { "InstrumentId", "InstrumentVersion" }, "dbo.INSTRUMENT");
            DropForeignKey("dbo.ActionHistoryUserDefined", new[] { "ChipId", "ChipVersion" }, "dbo.CHIP");
            DropForeignKey("dbo.ActionHistoryIgnoredReminder", new[] { "ChipId", "ChipVersion" }, "dbo.CHIP");
            DropForeignKey("dbo.ActionHistoryRun", "ActivityHistoryId", "dbo.ACTIVITYHISTORY");
            DropForeignKey("dbo.ActionHistoryFilter", "UserId", "dbo.SOLRATOUSER");
            // The Signature table's own SignatureId also references Signatures. Dropping this key
            // here is what later allows Signatures to be dropped before Signature.
            DropForeignKey("dbo.Signature", "SignatureId", "dbo.Signatures");
            // Indexes are removed only after their foreign keys and before the columns they cover,
            // since SQL Server will not drop a column that an index still uses.
            DropIndex("dbo.SignatureConfigSolratoUsers", new[] { "SolratoUser_UserId" });
            DropIndex("dbo.SignatureConfigSolratoUsers", new[] { "SignatureConfig_Id" });
            DropIndex("dbo.AuditTrailToEvaluationMap", new[] { "EvaluationId" });
            DropIndex("dbo.AuditTrailToEvaluationMap", new[] { "AuditTrailEntryId" });
            DropIndex("dbo.ImmobilizationCheckpointSpot", new[] { "ImmobilizationCheckpointId1" });
            DropIndex("dbo.ActionHistoryPublishedProcedure", new[] { "Signature_SignatureId" });
            DropIndex("dbo.InstrumentTypeSolratoUser", new[] { "UserId" });
            DropIndex("dbo.SignatureConfig", new[] { "SignatureConfigId" });
            DropIndex("dbo.InstrumentTypeMethodTemplateVersion", new[] { "MethodTemplateVersionId" });
            DropIndex("dbo.InstrumentTypeMethodTemplate", new[] { "MethodTemplateId" });
            DropIndex("dbo.ReferenceFlowCellMapping", new[] { "CycleId" });
            DropIndex("dbo.ActionHistoryUserDefined", new[] { "InstrumentId", "InstrumentVersion" });
            DropIndex("dbo.ActionHistoryUserDefined", new[] { "ChipId", "ChipVersion" });
            DropIndex("dbo.ActionHistoryIgnoredReminder", new[] { "RunTypeId" });
            DropIndex("dbo.ActionHistoryIgnoredReminder", new[] { "InstrumentId", "InstrumentVersion" });
            DropIndex("dbo.ActionHistoryIgnoredReminder", new[] { "ChipId", "ChipVersion" });
            DropIndex("dbo.ActionHistoryRun", new[] { "ActivityHistoryId" });
            DropIndex("dbo.ACTIVITYHISTORY", new[] { "NewChipId", "NewChipVersion" });
            DropIndex("dbo.ACTIVITYHISTORY", new[] { "CHIPID", "CHIPVERSION" });
            DropIndex("dbo.ActionHistoryFilter", new[] { "UserId" });
            DropIndex("dbo.Signature", new[] { "SignedById" });
            DropIndex("dbo.Signature", new[] { "SignatureId" });
            DropIndex("dbo.ActionHistoryEvaluation", new[] { "Signature_SignatureId" });
            // Makes NAME required and limited to 100 characters again, which succeeds only if
            // every existing row has a non-null NAME of at most that length.
            AlterColumn("dbo.ACTIVITYHISTORY", "NAME", c => c.String(nullable: false, maxLength: 100));
            DropColumn("dbo.INJECTDATA", "ConcentrationUnit");
            DropColumn("dbo.METHODTEMPLATE", "IsImported");
            DropColumn("dbo.EVALUATIONTEMPLATE", "IsImported");
            DropColumn("dbo.EVALUATION", "IsImported");
            DropColumn("dbo.EvaluationData", "VersionDraftComment");
            // These CHIP reference columns on ACTIVITYHISTORY can be dropped only because their
            // composite foreign keys and indexes were removed above.
            DropColumn("dbo.ACTIVITYHISTORY", "NewChipVersion");
            DropColumn("dbo.ACTIVITYHISTORY", "NewChipId");
            DropColumn("dbo.ACTIVITYHISTORY", "CHIPVERSION");
            DropColumn("dbo.ACTIVITYHISTORY", "CHIPID");
            DropColumn("dbo.ACTIVITYHISTORY", "IsImported");
            // Link and child tables are dropped ahead of the tables they reference, for example
            // SignatureConfigSolratoUsers before SignatureConfig and ImmobilizationCheckpointSpot
            // before ImmobilizationCheckpoint.
            DropTable("dbo.SignatureConfigSolratoUsers");
            DropTable("dbo.AuditTrailToEvaluationMap");
            DropTable("dbo.ImmobilizationCheckpointSpot");
            DropTable("dbo.ImmobilizationCheckpoint");
            DropTable("dbo.ActionHistoryUser");
            DropTable("dbo.ActionHistorySignaturesConfig");
            DropTable("dbo.ActionHistoryPublishedProcedure");
            DropTable("dbo.ActionHistoryMethodTemplate");
            DropTable("dbo.ActionHistoryFolder");
            DropTable("dbo.ActionHistoryEvaluationTemplate");
            DropTable("dbo.InstrumentTypeSolratoUser");
            // SignaturesConfig can go before SignatureConfig because the key from SignatureConfig
            // to it was already dropped near the top of Down.
            DropTable("dbo.SignaturesConfig");
            DropTable("dbo.SignatureConfig");
            DropTable("dbo.InstrumentTypeMethodTemplateVersion");
            DropTable("dbo.InstrumentTypeMethodTemplate");
            DropTable("dbo.ReferenceFlowCellMapping");
            DropTable("dbo.ActionHistoryUserDefined");
            DropTable("dbo.ActionHistoryIgnoredReminder");
            DropTable("dbo.ActionHistoryRun");
            DropTable("dbo.ActionHistoryFilter");
            DropTable("dbo.Signatures");
            DropTable("dbo.Signature");
            DropTable("dbo.ActionHistoryEvaluation");
            // By this point no remaining key references any of the dropped tables, so the last
            // drops need no further ordering.
            DropTable("dbo.ActionHistoryAllowedClientVersion");
        }
    }
}
