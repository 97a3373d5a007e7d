/*
 * Reverts the database schema to its earlier evaluation layout when Entity Framework 6 rolls this
 * migration back. Down first recreates the two feature-evaluation tables and re-adds the dropped
 * EVALUATION, EVALUATIONTEMPLATE and METHODTEMPLATE columns. It then removes every foreign key and
 * index tied to the published-procedure, versioning and mapping tables, and only then drops those
 * columns and tables. It ends by rebuilding the indexes and foreign keys on the re-added columns.
 * No Sql calls copy rows, so re-added columns start without their former data and the dropped
 * tables' rows are lost.
 */
namespace Solrato.Platform20.DAL.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public sealed partial class PublishedProcedure : DbMigration, System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata
    {
        public override void Down()
        {
            // Feature rows for an evaluation are keyed on all three columns, so the same
            // evaluation, type and value combination can appear only once and a repeat insert is
            // rejected.
            CreateTable(
                "dbo.FEATUREEVALUATION",
                c => new
                    {
                        EVALUATIONID = c.Guid(nullable: false),
                        TYPE = c.Byte(nullable: false),
                        VALUE = c.Byte(nullable: false),
                    })
                .PrimaryKey(t => new { t.EVALUATIONID, t.TYPE, t.VALUE });
            
            // Mirrors FEATUREEVALUATION for templates, again with a composite key over the id,
            // type and value bytes.
            CreateTable(
                "dbo.FEATUREEVALUATIONTEMPLATE",
                c => new
                    {
                        EVALUATIONTEMPLATEID = c.Guid(nullable: false),
                        TYPE = c.Byte(nullable: false),
                        VALUE = c.Byte(nullable: false),
                    })
                .PrimaryKey(t => new { t.EVALUATIONTEMPLATEID, t.TYPE, t.VALUE });
            
            // Columns are re-added here, before the index and foreign key steps at the end,
            // because CreateIndex and AddForeignKey on VERSIONID, EVALUATIONTEMPLATEID, MODIFIEDBY
            // and CREATEDBY need those columns to exist already.
            AddColumn("dbo.METHODTEMPLATE", "VIALMAPPING", c => c.String(storeType: "xml"));
            AddColumn("dbo.EVALUATIONTEMPLATE", "STATE", c => c.Byte(nullable: false));
            AddColumn("dbo.EVALUATION", "VERSIONID", c => c.Guid());
            AddColumn("dbo.EVALUATION", "EVALUATIONTEMPLATEID", c => c.Guid());
            AddColumn("dbo.EVALUATION", "MODIFIEDBY", c => c.Guid());
            AddColumn("dbo.EVALUATION", "CREATEDBY", c => c.Guid());
            AddColumn("dbo.EVALUATION", "CONTAINSTEMPLATE", c => c.String(maxLength: 100));
            AddColumn("dbo.EVALUATION", "EVALUATIONTEMPLATE", c => c.String(storeType: "xml"));
            // STATE, CREATEDDATE, MODIFIEDDATE and DEFINITIONVERSION are declared non-nullable,
            // while the id and XML columns are nullable, so the re-added reference columns can
            // stay empty on existing evaluation rows.
            AddColumn("dbo.EVALUATION", "STATE", c => c.Byte(nullable: false));
            AddColumn("dbo.EVALUATION", "RESULT", c => c.String(storeType: "xml"));
            AddColumn("dbo.EVALUATION", "AUDITTRAIL", c => c.String(storeType: "xml"));
            // Precision 7 gives datetimeoffset its full fractional-second resolution of 100
            // nanoseconds.
            AddColumn("dbo.EVALUATION", "CREATEDDATE", c => c.DateTimeOffset(nullable: false, precision: 7));
            AddColumn("dbo.EVALUATION", "MODIFIEDDATE", c => c.DateTimeOffset(nullable: false, precision: 7));
            AddColumn("dbo.EVALUATION", "DEFINITIONVERSION", c => c.Int(nullable: false));
            AddColumn("dbo.EVALUATION", "DEFINITION", c => c.String(storeType: "xml"));
            AddColumn("dbo.EVALUATION", "DESCRIPTION", c => c.String(maxLength: 1000));
            // Foreign keys are removed before any index, column or table they use, because SQL
            // Server will not drop a table that another table still references through a
            // constraint.
            DropForeignKey("dbo.EvaluationData", "VersionId", "dbo.VERSION");
            DropForeignKey("dbo.EvaluationData", "EvaluationId", "dbo.EVALUATION");
            DropForeignKey("dbo.EvaluationDataVersion", "VersionId", "dbo.VERSION");
            DropForeignKey("dbo.FeatureToEvaluationTemplateMap", "EvaluationTemplateId", "dbo.EVALUATIONTEMPLATE");
            DropForeignKey("dbo.FeatureToEvaluationTemplateMap", "FeatureId", "dbo.FeatureForEvaluation");
            DropForeignKey("dbo.EvaluationTemplateVersion", "VersionId", "dbo.VERSION");
            DropForeignKey("dbo.PublishedVersion", "VersionId", "dbo.VERSION");
            // RUN points at PublishedVersion through the two-column key of procedure id and
            // version, so this composite constraint must go before RUN's PublishedProcedureId and
            // PublishedProcedureVersion columns can be dropped.
            DropForeignKey("dbo.RUN", new[] { "PublishedProcedureId", "PublishedProcedureVersion" }, "dbo.PublishedVersion");
            DropForeignKey("dbo.PublishedVersion", "PublishedProcedureId", "dbo.PublishedProcedure");
            DropForeignKey("dbo.PublishedProcedure", "FolderId", "dbo.PublishedFolder");
            // PublishedFolder references itself through ParentId to form a folder tree, so this
            // constraint has to be dropped before the table itself can be removed.
            DropForeignKey("dbo.PublishedFolder", "ParentId", "dbo.PublishedFolder");
            DropForeignKey("dbo.PublishedVersion", "MethodTemplateVersionId", "dbo.MethodTemplateVersion");
            DropForeignKey("dbo.MethodTemplateVersion", "VersionId", "dbo.VERSION");
            DropForeignKey("dbo.MethodTemplateVersion", "ModifiedBy", "dbo.SOLRATOUSER");
            DropForeignKey("dbo.MethodTemplateVersion", "CreatedBy", "dbo.SOLRATOUSER");
            DropForeignKey("dbo.PublishedVersion", "EvaluationTemplateVersionId", "dbo.EvaluationTemplateVersion");
            DropForeignKey("dbo.PublishedVersion", "CreatedBy", "dbo.SOLRATOUSER");
            DropForeignKey("dbo.EvaluationTemplateVersion", "ModifiedBy", "dbo.SOLRATOUSER");
            DropForeignKey("dbo.EvaluationTemplateVersion", "CreatedBy", "dbo.SOLRATOUSER");
            // These map tables reference EvaluationDataVersion through the pair of EvaluationId
            // and VersionNumber, so each constraint names both columns.
            DropForeignKey("dbo.FeatureToEvaluationDataVersionMap", new[] { "EvaluationId", "VersionNumber" }, "dbo.EvaluationDataVersion");
            DropForeignKey("dbo.FeatureToEvaluationDataVersionMap", "FeatureId", "dbo.FeatureForEvaluation");
            DropForeignKey("dbo.FeatureToEvaluationDataMap", "EvaluationId", "dbo.EvaluationData");
            DropForeignKey("dbo.FeatureToEvaluationDataMap", "FeatureId", "dbo.FeatureForEvaluation");
            DropForeignKey("dbo.EvaluationDataVersion", "EvaluationId", "dbo.EVALUATION");
            DropForeignKey("dbo.EvaluationDataVersion", "ModifiedBy", "dbo.SOLRATOUSER");
            DropForeignKey("dbo.EvaluationDataVersion", "CreatedBy", "dbo.SOLRATOUSER");
            DropForeignKey("dbo.AuditTrailToEvaluationVersionMap", new[] { "EvaluationId", "VersionNumber" }, "dbo.EvaluationDataVersion");
            DropForeignKey("dbo.AuditTrailToEvaluationVersionMap", "AuditTrailEntryId", "dbo.AuditTrailEntry");
            DropForeignKey("dbo.EvaluationData", "ModifiedBy", "dbo.SOLRATOUSER");
            DropForeignKey("dbo.EvaluationData", "CreatedBy", "dbo.SOLRATOUSER");
            // Indexes are removed before their columns and tables are dropped. Each is named by
            // its column list, which EF maps to its default index name.
            DropIndex("dbo.FeatureToEvaluationTemplateMap", new[] { "EvaluationTemplateId" });
            DropIndex("dbo.FeatureToEvaluationTemplateMap", new[] { "FeatureId" });
            DropIndex("dbo.FeatureToEvaluationDataVersionMap", new[] { "EvaluationId", "VersionNumber" });
            DropIndex("dbo.FeatureToEvaluationDataVersionMap", new[] { "FeatureId" });
            DropIndex("dbo.FeatureToEvaluationDataMap", new[] { "EvaluationId" });
            DropIndex("dbo.FeatureToEvaluationDataMap", new[] { "FeatureId" });
            DropIndex("dbo.AuditTrailToEvaluationVersionMap", new[] { "EvaluationId", "VersionNumber" });
            DropIndex("dbo.AuditTrailToEvaluationVersionMap", new[] { "AuditTrailEntryId" });
            DropIndex("dbo.RUN", new[] { "PublishedProcedureId", "PublishedProcedureVersion" });
            DropIndex("dbo.PublishedFolder", new[] { "ParentId" });
            DropIndex("dbo.PublishedProcedure", new[] { "FolderId" });
            // This unique index was created under an explicit name, so it is dropped by that name
            // and not by a column list.
            DropIndex("dbo.PublishedProcedure", "IX_PublishedProcedureNameUniqueIndex");
            DropIndex("dbo.MethodTemplateVersion", new[] { "VersionId" });
            DropIndex("dbo.MethodTemplateVersion", new[] { "ModifiedBy" });
            DropIndex("dbo.MethodTemplateVersion", new[] { "CreatedBy" });
            DropIndex("dbo.PublishedVersion", new[] { "VersionId" });
            DropIndex("dbo.PublishedVersion", new[] { "MethodTemplateVersionId" });
            DropIndex("dbo.PublishedVersion", new[] { "EvaluationTemplateVersionId" });
            DropIndex("dbo.PublishedVersion", new[] { "CreatedBy" });
            DropIndex("dbo.PublishedVersion", new[] { "PublishedProcedureId" });
            DropIndex("dbo.EvaluationTemplateVersion", new[] { "VersionId" });
            DropIndex("dbo.EvaluationTemplateVersion", new[] { "ModifiedBy" });
            DropIndex("dbo.EvaluationTemplateVersion", new[] { "CreatedBy" });
            DropIndex("dbo.EvaluationDataVersion", new[] { "VersionId" });
            DropIndex("dbo.EvaluationDataVersion", new[] { "ModifiedBy" });
            DropIndex("dbo.EvaluationDataVersion", new[] { "CreatedBy" });
            DropIndex("dbo.EvaluationDataVersion", new[] { "EvaluationId" });
            DropIndex("dbo.EvaluationData", new[] { "VersionId" });
            DropIndex("dbo.EvaluationData", new[] { "ModifiedBy" });
            DropIndex("dbo.EvaluationData", new[] { "CreatedBy" });
            DropIndex("dbo.EvaluationData", new[] { "EvaluationId" });
            // CORRECTION becomes decimal(18,2), so stored values keep at most two decimal places
            // after the change.
            AlterColumn("dbo.TIMECORRECTION", "CORRECTION", c => c.Decimal(nullable: false, precision: 18, scale: 2));
            // DILUTIONFACTOR becomes a nullable smallint, and the conversion fails if any stored
            // value lies outside the range -32768 to 32767.
            AlterColumn("dbo.INJECTDATA", "DILUTIONFACTOR", c => c.Short());
            // The lock flag columns carry no index or constraint in this method, so they are
            // dropped directly.
            DropColumn("dbo.INJECTMETADATA", "ValueLocked");
            DropColumn("dbo.INJECTDATA", "ControlTypeLocked");
            DropColumn("dbo.INJECTDATA", "DilutionFactorLocked");
            DropColumn("dbo.INJECTDATA", "MixSolutionLocked");
            DropColumn("dbo.INJECTDATA", "MolecularWeightLocked");
            DropColumn("dbo.INJECTDATA", "ConcentrationLocked");
            DropColumn("dbo.INJECTDATA", "SolutionLocked");
            // These columns can only be dropped here because the foreign key and the index on the
            // same pair were removed earlier in this method.
            DropColumn("dbo.RUN", "PublishedProcedureVersion");
            DropColumn("dbo.RUN", "PublishedProcedureId");
            DropColumn("dbo.EVALUATION", "IsGxpMode");
            // By this point every foreign key on these tables has been removed, so each DropTable
            // can succeed; their rows are discarded.
            DropTable("dbo.FeatureToEvaluationTemplateMap");
            DropTable("dbo.FeatureToEvaluationDataVersionMap");
            DropTable("dbo.FeatureToEvaluationDataMap");
            DropTable("dbo.AuditTrailToEvaluationVersionMap");
            DropTable("dbo.PublishedFolder");
            DropTable("dbo.PublishedProcedure");
            DropTable("dbo.MethodTemplateVersion");
            DropTable("dbo.PublishedVersion");
            DropTable("dbo.EvaluationTemplateVersion");
            DropTable("dbo.FeatureForEvaluation");
            DropTable("dbo.AuditTrailEntry");
            DropTable("dbo.EvaluationDataVersion");
            DropTable("dbo.EvaluationData");
            // Indexes are created on the foreign key columns before the matching constraints are
            // added, so lookups and deletes on the parent tables do not need to scan the child
            // tables.
            CreateIndex("dbo.FEATUREEVALUATION", "EVALUATIONID");
            CreateIndex("dbo.FEATUREEVALUATIONTEMPLATE", "EVALUATIONTEMPLATEID");
            CreateIndex("dbo.EVALUATION", "VERSIONID");
            CreateIndex("dbo.EVALUATION", "EVALUATIONTEMPLATEID");
            CreateIndex("dbo.EVALUATION", "MODIFIEDBY");
            CreateIndex("dbo.EVALUATION", "CREATEDBY");
            // Without cascade delete, deleting a VERSION, EVALUATIONTEMPLATE or SOLRATOUSER row
            // that an evaluation still references is rejected.
            AddForeignKey("dbo.EVALUATION", "VERSIONID", "dbo.VERSION", "VERSIONID");
            // Cascade delete means removing an EVALUATION row also removes its FEATUREEVALUATION
            // rows.
            AddForeignKey("dbo.FEATUREEVALUATION", "EVALUATIONID", "dbo.EVALUATION", "EVALUATIONID", cascadeDelete: true);
            AddForeignKey("dbo.EVALUATION", "EVALUATIONTEMPLATEID", "dbo.EVALUATIONTEMPLATE", "EVALUATIONTEMPLATEID");
            // Likewise, deleting an evaluation template removes its feature rows, keeping the two
            // feature tables consistent with their owners.
            AddForeignKey("dbo.FEATUREEVALUATIONTEMPLATE", "EVALUATIONTEMPLATEID", "dbo.EVALUATIONTEMPLATE", "EVALUATIONTEMPLATEID", cascadeDelete: true);
            AddForeignKey("dbo.EVALUATION", "MODIFIEDBY", "dbo.SOLRATOUSER", "USERID");
            AddForeignKey("dbo.EVALUATION", "CREATEDBY", "dbo.SOLRATOUSER", "USERID");
        }
    }
}
