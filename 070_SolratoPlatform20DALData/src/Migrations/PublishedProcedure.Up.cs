/*
 * Reshapes the evaluation schema. Per-evaluation content moves from EVALUATION into a new
 * EvaluationData table, and per-type feature rows become shared FeatureForEvaluation rows joined
 * through map tables. Tables for published procedures, folders, versions and template versions are
 * added, and RUN is linked to a published version. Up keeps a strict order: old keys and indexes
 * go first, new tables are created, EVALUATION content is copied, columns are added and dropped,
 * features are converted, the old feature tables are dropped, and a stored SQL script runs last.
 * Moving any copy after the drop of its source loses that data.
 */
namespace Solrato.Platform20.DAL.Data.Migrations {
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    public sealed partial class PublishedProcedure : DbMigration, IMigrationMetadata {
        /// <summary>
        /// Statements run in the order written, and each data copy reads columns or tables that a
        /// later step removes.
        /// </summary>
        public override void Up()
        {
            // These keys reference columns or tables dropped further down. SQL Server refuses to
            // drop a column that a constraint still uses, so the keys go first.
            DropForeignKey("dbo.EVALUATION", "CREATEDBY", "dbo.SOLRATOUSER");
            DropForeignKey("dbo.EVALUATION", "MODIFIEDBY", "dbo.SOLRATOUSER");
            DropForeignKey("dbo.FEATUREEVALUATIONTEMPLATE", "EVALUATIONTEMPLATEID", "dbo.EVALUATIONTEMPLATE");
            DropForeignKey("dbo.EVALUATION", "EVALUATIONTEMPLATEID", "dbo.EVALUATIONTEMPLATE");
            DropForeignKey("dbo.FEATUREEVALUATION", "EVALUATIONID", "dbo.EVALUATION");
            DropForeignKey("dbo.EVALUATION", "VERSIONID", "dbo.VERSION");
            // The indexes on the same four EVALUATION columns and on the two old feature tables go
            // next, once no key uses them.
            DropIndex("dbo.EVALUATION", new[] { "CREATEDBY" });
            DropIndex("dbo.EVALUATION", new[] { "MODIFIEDBY" });
            DropIndex("dbo.EVALUATION", new[] { "EVALUATIONTEMPLATEID" });
            DropIndex("dbo.EVALUATION", new[] { "VERSIONID" });
            DropIndex("dbo.FEATUREEVALUATIONTEMPLATE", new[] { "EVALUATIONTEMPLATEID" });
            DropIndex("dbo.FEATUREEVALUATION", new[] { "EVALUATIONID" });
            // EvaluationData shares its key with EVALUATION and references it with cascade delete.
            // Each evaluation therefore has at most one data row, and deleting the evaluation
            // removes that row.
            CreateTable(
                "dbo.EvaluationData",
                c => new
                    {
                        EvaluationId = c.Guid(nullable: false),
                        Description = c.String(unicode: false, maxLength: 1000),
                        Definition = c.String(unicode: false, storeType: "xml"),
                        DefinitionVersion = c.Int(nullable: false),
                        ModifiedDate = c.DateTimeOffset(nullable: false, precision: 7),
                        CreatedDate = c.DateTimeOffset(nullable: false, precision: 7),
                        VersionTimestamp = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        CreatedBy = c.Guid(),
                        ModifiedBy = c.Guid(),
                        VersionId = c.Guid(),
                    })
                .PrimaryKey(t => t.EvaluationId)
                .ForeignKey("dbo.SOLRATOUSER", t => t.CreatedBy)
                .ForeignKey("dbo.SOLRATOUSER", t => t.ModifiedBy)
                .ForeignKey("dbo.EVALUATION", t => t.EvaluationId, cascadeDelete: true)
                .ForeignKey("dbo.VERSION", t => t.VersionId)
                .Index(t => t.EvaluationId)
                .Index(t => t.CreatedBy)
                .Index(t => t.ModifiedBy)
                .Index(t => t.VersionId);
            
            // Copies one EvaluationData row per EVALUATION row, taking the columns that are
            // dropped below. AUDITTRAIL, RESULT, STATE, EVALUATIONTEMPLATE, CONTAINSTEMPLATE and
            // EVALUATIONTEMPLATEID are not copied, so their values are gone once those columns
            // drop. VersionTimestamp is left out because SQL Server fills rowversion values itself
            // and rejects explicit ones. The text inside EXECUTE is compiled only when it runs.
            Sql("EXECUTE('insert into dbo.EvaluationData (EvaluationId, Description, Definition, DefinitionVersion, ModifiedDate, CreatedDate, CreatedBy, ModifiedBy, VersionId) select EVALUATIONID, DESCRIPTION, DEFINITION,DEFINITIONVERSION, MODIFIEDDATE,CREATEDDATE, CREATEDBY,MODIFIEDBY,VERSIONID from dbo.EVALUATION ') ");
            // Only the key is dropped. The SIGNEDBY column stays on EVALUATION, since none of the
            // DropColumn calls below names it.
            DropForeignKey("dbo.EVALUATION", "SIGNEDBY", "dbo.SOLRATOUSER");
            // Keyed by (EvaluationId, VersionNumber), so versions 1, 2 and 3 of one evaluation are
            // separate rows, and the cascade from EVALUATION removes them all. The copy above
            // fills EvaluationData only.
            CreateTable(
                "dbo.EvaluationDataVersion",
                c => new
                    {
                        EvaluationId = c.Guid(nullable: false),
                        VersionNumber = c.Int(nullable: false),
                        Description = c.String(unicode: false, maxLength: 1000),
                        Definition = c.String(unicode: false, storeType: "xml"),
                        DefinitionVersion = c.Int(nullable: false),
                        ModifiedDate = c.DateTimeOffset(nullable: false, precision: 7),
                        CreatedDate = c.DateTimeOffset(nullable: false, precision: 7),
                        State = c.String(unicode: false),
                        CreatedBy = c.Guid(),
                        ModifiedBy = c.Guid(),
                        VersionId = c.Guid(),
                    })
                .PrimaryKey(t => new { t.EvaluationId, t.VersionNumber })
                .ForeignKey("dbo.SOLRATOUSER", t => t.CreatedBy)
                .ForeignKey("dbo.SOLRATOUSER", t => t.ModifiedBy)
                .ForeignKey("dbo.EVALUATION", t => t.EvaluationId, cascadeDelete: true)
                .ForeignKey("dbo.VERSION", t => t.VersionId)
                .Index(t => t.EvaluationId)
                .Index(t => t.CreatedBy)
                .Index(t => t.ModifiedBy)
                .Index(t => t.VersionId);
            
            // Has no foreign keys. Entries reach evaluation versions only through
            // AuditTrailToEvaluationVersionMap.
            CreateTable(
                "dbo.AuditTrailEntry",
                c => new
                    {
                        AuditTrailEntryId = c.Guid(nullable: false),
                        ObjectId = c.String(maxLength: 200, unicode: false),
                        AuditTrail = c.String(maxLength: 1000, unicode: false),
                        CreatedDate = c.DateTimeOffset(nullable: false, precision: 7),
                    })
                .PrimaryKey(t => t.AuditTrailEntryId);
            
            // One row per distinct feature, with Type and Index each a byte from 0 to 255. Index
            // is a reserved word in T-SQL, so the raw SQL below writes it as [Index].
            CreateTable(
                "dbo.FeatureForEvaluation",
                c => new
                    {
                        FeatureId = c.Guid(nullable: false),
                        Type = c.Byte(nullable: false),
                        Index = c.Byte(nullable: false),
                    })
                .PrimaryKey(t => t.FeatureId);
            
            // Only CreatedBy cascades, so deleting a user removes the template versions they
            // created. A user or VERSION row still named in ModifiedBy or VersionId can't be
            // deleted. EvaluationTemplateId gets no key or index here.
            CreateTable(
                "dbo.EvaluationTemplateVersion",
                c => new
                    {
                        EvaluationTemplateVersionId = c.Guid(nullable: false),
                        EvaluationTemplateId = c.Guid(nullable: false),
                        Name = c.String(nullable: false, maxLength: 100, unicode: false),
                        Description = c.String(maxLength: 1000, unicode: false),
                        Definition = c.String(unicode: false, storeType: "xml"),
                        DefinitionVersion = c.Int(nullable: false),
                        CreatedDate = c.DateTimeOffset(precision: 7),
                        ModifiedDate = c.DateTimeOffset(nullable: false, precision: 7),
                        CreatedBy = c.Guid(nullable: false),
                        ModifiedBy = c.Guid(),
                        VersionId = c.Guid(),
                    })
                .PrimaryKey(t => t.EvaluationTemplateVersionId)
                .ForeignKey("dbo.SOLRATOUSER", t => t.CreatedBy, cascadeDelete: true)
                .ForeignKey("dbo.SOLRATOUSER", t => t.ModifiedBy)
                .ForeignKey("dbo.VERSION", t => t.VersionId)
                .Index(t => t.CreatedBy)
                .Index(t => t.ModifiedBy)
                .Index(t => t.VersionId);
            
            // Keyed by (PublishedProcedureId, VersionNumber). Deleting the procedure, the creating
            // user or the VERSION row removes the version rows by cascade.
            // EvaluationTemplateVersionId may be null, but MethodTemplateVersionId may not.
            CreateTable(
                "dbo.PublishedVersion",
                c => new
                    {
                        PublishedProcedureId = c.Guid(nullable: false),
                        VersionNumber = c.Int(nullable: false),
                        ObjectIds = c.String(maxLength: 1000, unicode: false),
                        Notes = c.String(maxLength: 1000, unicode: false),
                        ReleasedBy = c.String(maxLength: 100, unicode: false),
                        ProcedureType = c.String(maxLength: 100, unicode: false),
                        CreatedDate = c.DateTimeOffset(nullable: false, precision: 7),
                        ReleasedDate = c.DateTimeOffset(precision: 7),
                        HasOperationalErrors = c.Byte(nullable: false),
                        CreatedBy = c.Guid(nullable: false),
                        EvaluationTemplateVersionId = c.Guid(),
                        MethodTemplateVersionId = c.Guid(nullable: false),
                        VersionId = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => new { t.PublishedProcedureId, t.VersionNumber })
                .ForeignKey("dbo.SOLRATOUSER", t => t.CreatedBy, cascadeDelete: true)
                .ForeignKey("dbo.EvaluationTemplateVersion", t => t.EvaluationTemplateVersionId)
                .ForeignKey("dbo.MethodTemplateVersion", t => t.MethodTemplateVersionId)
                .ForeignKey("dbo.PublishedProcedure", t => t.PublishedProcedureId, cascadeDelete: true)
                .ForeignKey("dbo.VERSION", t => t.VersionId, cascadeDelete: true)
                .Index(t => t.PublishedProcedureId)
                .Index(t => t.CreatedBy)
                .Index(t => t.EvaluationTemplateVersionId)
                .Index(t => t.MethodTemplateVersionId)
                .Index(t => t.VersionId);
            
            // Lifecyclestate is required and capped at 1000 characters, while State is optional
            // and unbounded. As with EvaluationTemplateVersion, only the CreatedBy key cascades.
            CreateTable(
                "dbo.MethodTemplateVersion",
                c => new
                    {
                        MethodTemplateVersionId = c.Guid(nullable: false),
                        MethodTemplateId = c.Guid(nullable: false),
                        Name = c.String(nullable: false, maxLength: 100, unicode: false),
                        Description = c.String(maxLength: 1000, unicode: false),
                        Definition = c.String(unicode: false, storeType: "xml"),
                        DefinitionVersion = c.Int(nullable: false),
                        CreatedDate = c.DateTimeOffset(nullable: false, precision: 7),
                        State = c.String(unicode: false),
                        Lifecyclestate = c.String(nullable: false, maxLength: 1000, unicode: false),
                        ModifiedDate = c.DateTimeOffset(nullable: false, precision: 7),
                        Status = c.Byte(nullable: false),
                        CreatedBy = c.Guid(nullable: false),
                        ModifiedBy = c.Guid(),
                        VersionId = c.Guid(),
                    })
                .PrimaryKey(t => t.MethodTemplateVersionId)
                .ForeignKey("dbo.SOLRATOUSER", t => t.CreatedBy, cascadeDelete: true)
                .ForeignKey("dbo.SOLRATOUSER", t => t.ModifiedBy)
                .ForeignKey("dbo.VERSION", t => t.VersionId)
                .Index(t => t.CreatedBy)
                .Index(t => t.ModifiedBy)
                .Index(t => t.VersionId);
            
            // The unique index covers Name alone, so a second procedure named "A" is rejected even
            // in another folder. Deleting a folder removes its procedures and, through
            // PublishedVersion, their versions.
            CreateTable(
                "dbo.PublishedProcedure",
                c => new
                    {
                        PublishedProcedureId = c.Guid(nullable: false),
                        Name = c.String(nullable: false, maxLength: 100, unicode: false),
                        FolderId = c.Guid(nullable: false),
                        VersionTimestamp = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                    })
                .PrimaryKey(t => t.PublishedProcedureId)
                .ForeignKey("dbo.PublishedFolder", t => t.FolderId, cascadeDelete: true)
                .Index(t => t.Name, unique: true, name: "IX_PublishedProcedureNameUniqueIndex")
                .Index(t => t.FolderId);
            
            // ParentId refers back to this table, and a null ParentId marks a folder with no
            // parent. The key doesn't cascade, so a folder that still has child folders can't be
            // deleted.
            CreateTable(
                "dbo.PublishedFolder",
                c => new
                    {
                        FolderId = c.Guid(nullable: false),
                        Name = c.String(nullable: false, maxLength: 100, unicode: false),
                        VersionTimestamp = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        ParentId = c.Guid(),
                    })
                .PrimaryKey(t => t.FolderId)
                .ForeignKey("dbo.PublishedFolder", t => t.ParentId)
                .Index(t => t.ParentId);
            
            // Neither key cascades. An AuditTrailEntry or EvaluationDataVersion row still listed
            // here can't be deleted, and the cascade from EVALUATION into EvaluationDataVersion
            // fails for such versions.
            CreateTable(
                "dbo.AuditTrailToEvaluationVersionMap",
                c => new
                    {
                        AuditTrailEntryId = c.Guid(nullable: false),
                        EvaluationId = c.Guid(nullable: false),
                        VersionNumber = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new { t.AuditTrailEntryId, t.EvaluationId, t.VersionNumber })
                .ForeignKey("dbo.AuditTrailEntry", t => t.AuditTrailEntryId)
                .ForeignKey("dbo.EvaluationDataVersion", t => new { t.EvaluationId, t.VersionNumber })
                .Index(t => t.AuditTrailEntryId)
                .Index(t => new { t.EvaluationId, t.VersionNumber });
            
            // Links shared features to EvaluationData rows many-to-many, and the composite key
            // allows each pair once. Without cascade, map rows must be removed before the feature
            // or the data row they reference.
            CreateTable(
                "dbo.FeatureToEvaluationDataMap",
                c => new
                    {
                        FeatureId = c.Guid(nullable: false),
                        EvaluationId = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => new { t.FeatureId, t.EvaluationId })
                .ForeignKey("dbo.FeatureForEvaluation", t => t.FeatureId)
                .ForeignKey("dbo.EvaluationData", t => t.EvaluationId)
                .Index(t => t.FeatureId)
                .Index(t => t.EvaluationId);
            
            // The version side is matched as the pair (EvaluationId, VersionNumber), in the same
            // order as EvaluationDataVersion's key.
            CreateTable(
                "dbo.FeatureToEvaluationDataVersionMap",
                c => new
                    {
                        FeatureId = c.Guid(nullable: false),
                        EvaluationId = c.Guid(nullable: false),
                        VersionNumber = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new { t.FeatureId, t.EvaluationId, t.VersionNumber })
                .ForeignKey("dbo.FeatureForEvaluation", t => t.FeatureId)
                .ForeignKey("dbo.EvaluationDataVersion", t => new { t.EvaluationId, t.VersionNumber })
                .Index(t => t.FeatureId)
                .Index(t => new { t.EvaluationId, t.VersionNumber });
            
            // Links features to rows of the existing EVALUATIONTEMPLATE table, which this
            // migration keeps.
            CreateTable(
                "dbo.FeatureToEvaluationTemplateMap",
                c => new
                    {
                        FeatureId = c.Guid(nullable: false),
                        EvaluationTemplateId = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => new { t.FeatureId, t.EvaluationTemplateId })
                .ForeignKey("dbo.FeatureForEvaluation", t => t.FeatureId)
                .ForeignKey("dbo.EVALUATIONTEMPLATE", t => t.EvaluationTemplateId)
                .Index(t => t.FeatureId)
                .Index(t => t.EvaluationTemplateId);
            
            // Non-nullable with no defaultValue, so existing rows get false. The same holds for
            // the Locked flags below.
            AddColumn("dbo.EVALUATION", "IsGxpMode", c => c.Boolean(nullable: false));
            // Both parts are nullable, so existing runs stay unlinked. SQL Server doesn't check
            // the composite key added below for a row while either part is null.
            AddColumn("dbo.RUN", "PublishedProcedureId", c => c.Guid());
            AddColumn("dbo.RUN", "PublishedProcedureVersion", c => c.Int());
            AddColumn("dbo.INJECTDATA", "SolutionLocked", c => c.Boolean(nullable: false));
            AddColumn("dbo.INJECTDATA", "ConcentrationLocked", c => c.Boolean(nullable: false));
            AddColumn("dbo.INJECTDATA", "MolecularWeightLocked", c => c.Boolean(nullable: false));
            AddColumn("dbo.INJECTDATA", "MixSolutionLocked", c => c.Boolean(nullable: false));
            AddColumn("dbo.INJECTDATA", "DilutionFactorLocked", c => c.Boolean(nullable: false));
            AddColumn("dbo.INJECTDATA", "ControlTypeLocked", c => c.Boolean(nullable: false));
            AddColumn("dbo.INJECTMETADATA", "ValueLocked", c => c.Boolean(nullable: false));
            // No nullable argument is given, so the column becomes a nullable real.
            AlterColumn("dbo.INJECTDATA", "DILUTIONFACTOR", c => c.Single());
            // Precision 10 with scale 5 leaves five digits on each side of the point. 12345.678901
            // is stored rounded to 12345.67890, and any value of 100000 or more overflows, which
            // makes the alter fail.
            AlterColumn("dbo.TIMECORRECTION", "CORRECTION", c => c.Decimal(nullable: false, precision: 10, scale: 5));
            // The key columns are listed in the same order as PublishedVersion's
            // (PublishedProcedureId, VersionNumber).
            CreateIndex("dbo.RUN", new[] { "PublishedProcedureId", "PublishedProcedureVersion" });
            AddForeignKey("dbo.RUN", new[] { "PublishedProcedureId", "PublishedProcedureVersion" }, "dbo.PublishedVersion", new[] { "PublishedProcedureId", "VersionNumber" });
            // These drops come after the copy into EvaluationData and after their keys and indexes
            // were removed.
            DropColumn("dbo.EVALUATION", "DESCRIPTION");
            DropColumn("dbo.EVALUATION", "DEFINITION");
            DropColumn("dbo.EVALUATION", "DEFINITIONVERSION");
            DropColumn("dbo.EVALUATION", "MODIFIEDDATE");
            DropColumn("dbo.EVALUATION", "CREATEDDATE");
            DropColumn("dbo.EVALUATION", "AUDITTRAIL");
            DropColumn("dbo.EVALUATION", "RESULT");
            DropColumn("dbo.EVALUATION", "STATE");
            DropColumn("dbo.EVALUATION", "EVALUATIONTEMPLATE");
            DropColumn("dbo.EVALUATION", "CONTAINSTEMPLATE");
            DropColumn("dbo.EVALUATION", "CREATEDBY");
            DropColumn("dbo.EVALUATION", "MODIFIEDBY");
            DropColumn("dbo.EVALUATION", "EVALUATIONTEMPLATEID");
            DropColumn("dbo.EVALUATION", "VERSIONID");
            // Nothing copies STATE or VIALMAPPING beforehand, so their data is lost. The script at
            // the end runs after these drops and can't read them either.
            DropColumn("dbo.EVALUATIONTEMPLATE", "STATE");
            DropColumn("dbo.METHODTEMPLATE", "VIALMAPPING");
            // The old feature rows become one shared feature per type and value, linked to the same
            // evaluations and templates, before their tables are dropped.
            Sql("EXECUTE('insert into dbo.FeatureForEvaluation (FeatureId, Type, [Index]) select newid(), TYPE, VALUE from (select TYPE, VALUE from dbo.FEATUREEVALUATION union select TYPE, VALUE from dbo.FEATUREEVALUATIONTEMPLATE) f') ");
            // Each old evaluation feature row is joined to the shared feature with the same type
            // and value. For example, FEATUREEVALUATION row (E1, 2, 5) and
            // FEATUREEVALUATIONTEMPLATE row (T1, 2, 5) collapse to one feature F in the union,
            // giving map rows (F, E1) and (F, T1). An evaluation listing the same type and value
            // twice yields a duplicate key and the insert fails. E1 needs an EvaluationData row,
            // which the earlier copy made for every EVALUATION row.
            Sql("EXECUTE('insert into dbo.FeatureToEvaluationDataMap (FeatureId, EvaluationId) select f.FeatureId, o.EVALUATIONID from dbo.FEATUREEVALUATION o join dbo.FeatureForEvaluation f on f.Type = o.TYPE and f.[Index] = o.VALUE') ");
            // Same join for template features. The target key points at EVALUATIONTEMPLATE, whose
            // rows this migration leaves in place.
            Sql("EXECUTE('insert into dbo.FeatureToEvaluationTemplateMap (FeatureId, EvaluationTemplateId) select f.FeatureId, o.EVALUATIONTEMPLATEID from dbo.FEATUREEVALUATIONTEMPLATE o join dbo.FeatureForEvaluation f on f.Type = o.TYPE and f.[Index] = o.VALUE') ");
            // Dropped only after both link inserts have read them.
            DropTable("dbo.FEATUREEVALUATIONTEMPLATE");
            DropTable("dbo.FEATUREEVALUATION");
            // Runs the SQL stored as a resource under this migration's id. It comes after every
            // schema change above, so it sees the new tables and not the dropped columns.
            Sql(Platform20.DAL.Data.Migrations.SQL_Scripts.SqlResourceFiles.GetSqlForMigration("201709131242197_PublishedProcedure"));
        }
    }
}
