/*
 * An Entity Framework 6 migration that moves audit history from one shared entry table plus two
 * link tables into two audit tables keyed by evaluation and by evaluation version. It also
 * replaces the Signature verdict column with a decision column, adds flag columns and new tables,
 * and removes old user, folder and method-template storage. Up copies rows into the new tables
 * before it drops their sources, and it drops foreign keys and indexes before the tables they sit
 * on. Down rebuilds the old structure and copies only the Signature values back, so the restored
 * audit and user tables start empty.
 */
namespace Solrato.Platform20.DAL.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public sealed partial class GxpUserRights : DbMigration
    {
        /// <summary>
        /// Applies the schema change in four stages: drop constraints, create tables and columns,
        /// copy data with SQL, then drop the old columns and tables. The copy statements read from
        /// tables that are dropped later in this method, so those drops must stay after them.
        /// </summary>
        public override void Up()
        {
            // These foreign keys point into or out of tables dropped at the end of Up, and they
            // must go before those tables can be dropped.
            DropForeignKey("dbo.AuditTrailToEvaluationMap", "AuditTrailEntryId", "dbo.AuditTrailEntry");
            DropForeignKey("dbo.AuditTrailToEvaluationMap", "EvaluationId", "dbo.EvaluationData");
            DropForeignKey("dbo.FAVORITEFOLDER", "USERID", "dbo.SOLRATOUSER");
            DropForeignKey("dbo.FAVORITEFOLDER", "FOLDERID", "dbo.FOLDER");
            DropForeignKey("dbo.AuditTrailToEvaluationVersionMap", "AuditTrailEntryId", "dbo.AuditTrailEntry");
            DropForeignKey("dbo.AuditTrailToEvaluationVersionMap", new[] { "EvaluationId", "VersionNumber" }, "dbo.EvaluationDataVersion");
            DropForeignKey("dbo.USERPARAMETER", "USERID", "dbo.SOLRATOUSER");
            // The indexes on the foreign-key columns are removed here so the tables they belong to
            // can be dropped without leftovers.
            DropIndex("dbo.FAVORITEFOLDER", new[] { "FOLDERID" });
            DropIndex("dbo.FAVORITEFOLDER", new[] { "USERID" });
            DropIndex("dbo.USERPARAMETER", new[] { "USERID" });
            DropIndex("dbo.AuditTrailToEvaluationMap", new[] { "AuditTrailEntryId" });
            DropIndex("dbo.AuditTrailToEvaluationMap", new[] { "EvaluationId" });
            DropIndex("dbo.AuditTrailToEvaluationVersionMap", new[] { "AuditTrailEntryId" });
            DropIndex("dbo.AuditTrailToEvaluationVersionMap", new[] { "EvaluationId", "VersionNumber" });
            // Deleting a CURVE row cascades to its readings. ErrorCode is required, so every
            // inserted reading must carry a code of up to 100 characters.
            CreateTable(
                "dbo.ResponseReading",
                c => new
                    {
                        ResponseReadingId = c.Int(nullable: false, identity: true),
                        ReflectionPoint = c.Single(nullable: false),
                        Value = c.Single(nullable: false),
                        ErrorCode = c.String(nullable: false, maxLength: 100),
                        CurveId = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.ResponseReadingId)
                .ForeignKey("dbo.CURVE", t => t.CurveId, cascadeDelete: true)
                .Index(t => t.CurveId);
            
            // The primary key is a Guid without identity, so the migration SQL below supplies each
            // value with NEWID(). The foreign key is in place before that copy runs, so every
            // copied EvaluationId must already exist in EvaluationData.
            CreateTable(
                "dbo.AuditTrailEvaluation",
                c => new
                    {
                        AuditTrailEvaluationId = c.Guid(nullable: false),
                        EvaluationId = c.Guid(nullable: false),
                        Action = c.String(maxLength: 500),
                        ActionDate = c.DateTimeOffset(nullable: false, precision: 7),
                    })
                .PrimaryKey(t => t.AuditTrailEvaluationId)
                .ForeignKey("dbo.EvaluationData", t => t.EvaluationId, cascadeDelete: true)
                .Index(t => t.EvaluationId);
            
            // The composite foreign key needs both EvaluationId and VersionNumber to match one
            // EvaluationDataVersion row. Deleting that version removes its audit rows.
            CreateTable(
                "dbo.AuditTrailEvaluationVersion",
                c => new
                    {
                        AuditTrailEvaluationVersionId = c.Guid(nullable: false),
                        EvaluationId = c.Guid(nullable: false),
                        VersionNumber = c.Int(nullable: false),
                        Action = c.String(maxLength: 500),
                        ActionDate = c.DateTimeOffset(nullable: false, precision: 7),
                    })
                .PrimaryKey(t => t.AuditTrailEvaluationVersionId)
                .ForeignKey("dbo.EvaluationDataVersion", t => new { t.EvaluationId, t.VersionNumber }, cascadeDelete: true)
                .Index(t => new { t.EvaluationId, t.VersionNumber });
            
            // This table has no foreign keys, so PredictionModelId is not checked against any
            // model table. Version is the only nullable number here.
            CreateTable(
                "dbo.ActionHistoryPredictionModel",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        PredictionModelId = c.Guid(nullable: false),
                        Version = c.Int(),
                        Name = c.String(nullable: false, maxLength: 100),
                        Action = c.Byte(nullable: false),
                        ActionDate = c.DateTimeOffset(nullable: false, precision: 7),
                        ActionBy = c.String(maxLength: 200),
                        ApplicationNodeId = c.String(maxLength: 200),
                        RemoteFileDestination = c.String(maxLength: 200),
                        IsAppliedModel = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.Id);
            
            // Each added column is a non-nullable Boolean or Byte with no explicit default, so
            // existing rows get the type default, which is false or 0.
            AddColumn("dbo.ActionHistoryEvaluation", "IsServiceModeRequired", c => c.Boolean(nullable: false));
            AddColumn("dbo.ActionHistoryEvaluation", "IsDraft", c => c.Boolean(nullable: false));
            AddColumn("dbo.Signature", "SignatureDecision", c => c.Byte(nullable: false));
            AddColumn("dbo.INJECTDATA", "PauseResumeStopped", c => c.Boolean(nullable: false));
            AddColumn("dbo.EVALUATION", "IsServiceModeRequired", c => c.Boolean(nullable: false));
            AddColumn("dbo.RUNTYPE", "SERVICEMODEREQUIREDFORVIEW", c => c.Boolean(nullable: false));
            AddColumn("dbo.ActionHistoryFolder", "IsPublished", c => c.Boolean(nullable: false));
            AddColumn("MachineLearning.PredictionModelVersion", "IsImported", c => c.Boolean(nullable: false));
            AddColumn("MachineLearning.PredictionModel", "IsImported", c => c.Boolean(nullable: false));
            
            // EXECUTE runs the statement from a string, so it is parsed only when it runs, after
            // SignatureDecision exists. The copy must come before SignatureVerdict is dropped a
            // few lines below.
            Sql("EXECUTE('update dbo.Signature set SignatureDecision = SignatureVerdict') ");
            // The comma join with the WHERE clause acts as an inner join, so an entry with no link
            // row is not copied. One entry linked to two evaluations, A and B, becomes two rows
            // with the same Action and ActionDate and two new ids.
            Sql("EXECUTE('INSERT INTO dbo.AuditTrailEvaluation ([AuditTrailEvaluationId], [EvaluationId], [Action], [ActionDate]) select NEWID(), AuditTrailToEvaluationMap.EvaluationId, AuditTrailEntry.Action, AuditTrailEntry.ActionDate from dbo.AuditTrailToEvaluationMap, dbo.AuditTrailEntry WHERE  AuditTrailEntry.AuditTrailEntryId = AuditTrailToEvaluationMap.AuditTrailEntryId') ");
            // Works like the previous statement, but it also carries VersionNumber. It creates one
            // row per link to an evaluation version, and each row gets its own NEWID().
            Sql("EXECUTE('INSERT INTO dbo.AuditTrailEvaluationVersion ([AuditTrailEvaluationVersionId], [EvaluationId], [VersionNumber], [Action], [ActionDate]) select NEWID(), AuditTrailToEvaluationVersionMap.EvaluationId, AuditTrailToEvaluationVersionMap.VersionNumber, AuditTrailEntry.Action, AuditTrailEntry.ActionDate from dbo.AuditTrailToEvaluationVersionMap, dbo.AuditTrailEntry WHERE  AuditTrailEntry.AuditTrailEntryId = AuditTrailToEvaluationVersionMap.AuditTrailEntryId') ");
            // Dropping SignatureVerdict is safe only after its values have been copied into
            // SignatureDecision above.
            DropColumn("dbo.Signature", "SignatureVerdict");
            DropColumn("dbo.RUN", "STARTEDCOMMENT");
            DropColumn("dbo.RUN", "SAMPLEDATA");
            DropColumn("dbo.METHODTEMPLATE", "RUNPROTOCOL");
            DropColumn("dbo.METHODTEMPLATE", "APPLICATION");
            DropColumn("dbo.MethodTemplateVersion", "RunProtocol");
            DropColumn("dbo.MethodTemplateVersion", "Application");
            // AuditTrailEntry is dropped first, after its two link tables have already lost their
            // foreign keys to it. The link tables follow once their rows have been copied.
            DropTable("dbo.AuditTrailEntry");
            DropTable("dbo.FAVORITEFOLDER");
            DropTable("dbo.USERPARAMETER");
            DropTable("dbo.AuditTrailToEvaluationMap");
            DropTable("dbo.AuditTrailToEvaluationVersionMap");
            // Runs extra SQL found by this migration's id, last in Up, so that SQL sees the final
            // schema.
            Sql(SQL_Scripts.SqlResourceFiles.GetSqlForMigration("202203030939377_GxpUserRights"));
        }
        
        /// <summary>
        /// Reverses Up, mostly in the opposite order. It recreates the old tables and columns
        /// first, restores the Signature values, drops what Up added, and restores indexes and
        /// foreign keys last, once their target tables exist.
        /// </summary>
        public override void Down()
        {
            // The link tables come back with composite primary keys over all their columns. Their
            // indexes and foreign keys are added at the end of Down.
            CreateTable(
                "dbo.AuditTrailToEvaluationVersionMap",
                c => new
                    {
                        AuditTrailEntryId = c.Guid(nullable: false),
                        EvaluationId = c.Guid(nullable: false),
                        VersionNumber = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new { t.AuditTrailEntryId, t.EvaluationId, t.VersionNumber });
            
            CreateTable(
                "dbo.AuditTrailToEvaluationMap",
                c => new
                    {
                        AuditTrailEntryId = c.Guid(nullable: false),
                        EvaluationId = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => new { t.AuditTrailEntryId, t.EvaluationId });
            
            // ROWVERSION is a rowversion column, which the database fills and updates on each
            // write. VALUE is stored as xml.
            CreateTable(
                "dbo.USERPARAMETER",
                c => new
                    {
                        USERID = c.Guid(nullable: false),
                        KEY = c.String(nullable: false, maxLength: 50),
                        VALUE = c.String(storeType: "xml"),
                        ROWVERSION = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                    })
                .PrimaryKey(t => new { t.USERID, t.KEY });
            
            CreateTable(
                "dbo.FAVORITEFOLDER",
                c => new
                    {
                        FOLDERID = c.Guid(nullable: false),
                        USERID = c.Guid(nullable: false),
                        NAME = c.String(maxLength: 100),
                        ROWVERSION = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                    })
                .PrimaryKey(t => new { t.FOLDERID, t.USERID });
            
            // AuditTrailEntry must exist before the foreign keys to it are added at the end of
            // Down.
            CreateTable(
                "dbo.AuditTrailEntry",
                c => new
                    {
                        AuditTrailEntryId = c.Guid(nullable: false),
                        Action = c.String(maxLength: 500),
                        ActionDate = c.DateTimeOffset(nullable: false, precision: 7),
                    })
                .PrimaryKey(t => t.AuditTrailEntryId);
            
            // Application and APPLICATION are non-nullable strings with no default given, so rows
            // that exist when Down runs get the type default.
            AddColumn("dbo.MethodTemplateVersion", "Application", c => c.String(nullable: false, maxLength: 1000));
            AddColumn("dbo.MethodTemplateVersion", "RunProtocol", c => c.String());
            AddColumn("dbo.METHODTEMPLATE", "APPLICATION", c => c.String(nullable: false, maxLength: 1000));
            AddColumn("dbo.METHODTEMPLATE", "RUNPROTOCOL", c => c.String());
            AddColumn("dbo.RUN", "SAMPLEDATA", c => c.String(storeType: "xml"));
            AddColumn("dbo.RUN", "STARTEDCOMMENT", c => c.String(maxLength: 1000));
            // SignatureVerdict comes back with the type default, then SignatureDecision values are
            // copied into it before that column is dropped below.
            AddColumn("dbo.Signature", "SignatureVerdict", c => c.Byte(nullable: false));
            // Runs only after SignatureVerdict has been re-added above and before
            // SignatureDecision is dropped further down. EXECUTE defers parsing until the
            // statement runs.
            Sql("EXECUTE('update dbo.Signature set SignatureVerdict = SignatureDecision') ");
            // The foreign keys on the new tables are dropped before their indexes and tables,
            // which is the reverse of how Up created them.
            DropForeignKey("dbo.AuditTrailEvaluationVersion", new[] { "EvaluationId", "VersionNumber" }, "dbo.EvaluationDataVersion");
            DropForeignKey("dbo.AuditTrailEvaluation", "EvaluationId", "dbo.EvaluationData");
            DropForeignKey("dbo.ResponseReading", "CurveId", "dbo.CURVE");
            DropIndex("dbo.AuditTrailEvaluationVersion", new[] { "EvaluationId", "VersionNumber" });
            DropIndex("dbo.AuditTrailEvaluation", new[] { "EvaluationId" });
            DropIndex("dbo.ResponseReading", new[] { "CurveId" });
            // These columns were added by Up. Their values are dropped and are not kept anywhere.
            DropColumn("MachineLearning.PredictionModel", "IsImported");
            DropColumn("MachineLearning.PredictionModelVersion", "IsImported");
            DropColumn("dbo.ActionHistoryFolder", "IsPublished");
            DropColumn("dbo.RUNTYPE", "SERVICEMODEREQUIREDFORVIEW");
            DropColumn("dbo.EVALUATION", "IsServiceModeRequired");
            DropColumn("dbo.INJECTDATA", "PauseResumeStopped");
            DropColumn("dbo.Signature", "SignatureDecision");
            DropColumn("dbo.ActionHistoryEvaluation", "IsDraft");
            DropColumn("dbo.ActionHistoryEvaluation", "IsServiceModeRequired");
            // The audit tables are dropped without copying their rows back into AuditTrailEntry or
            // the link tables.
            DropTable("dbo.ActionHistoryPredictionModel");
            DropTable("dbo.AuditTrailEvaluationVersion");
            DropTable("dbo.AuditTrailEvaluation");
            DropTable("dbo.ResponseReading");
            // The indexes come before the foreign keys that use the same columns, which matches
            // the order EF uses when it creates them.
            CreateIndex("dbo.AuditTrailToEvaluationVersionMap", new[] { "EvaluationId", "VersionNumber" });
            CreateIndex("dbo.AuditTrailToEvaluationVersionMap", "AuditTrailEntryId");
            CreateIndex("dbo.AuditTrailToEvaluationMap", "EvaluationId");
            CreateIndex("dbo.AuditTrailToEvaluationMap", "AuditTrailEntryId");
            CreateIndex("dbo.USERPARAMETER", "USERID");
            CreateIndex("dbo.FAVORITEFOLDER", "USERID");
            CreateIndex("dbo.FAVORITEFOLDER", "FOLDERID");
            // Only USERPARAMETER and FAVORITEFOLDER cascade deletes from users and folders. The
            // audit link keys restored below do not cascade, so deleting a referenced evaluation
            // or entry fails while links to it remain.
            AddForeignKey("dbo.USERPARAMETER", "USERID", "dbo.SOLRATOUSER", "USERID", cascadeDelete: true);
            AddForeignKey("dbo.AuditTrailToEvaluationVersionMap", new[] { "EvaluationId", "VersionNumber" }, "dbo.EvaluationDataVersion", new[] { "EvaluationId", "VersionNumber" });
            AddForeignKey("dbo.AuditTrailToEvaluationVersionMap", "AuditTrailEntryId", "dbo.AuditTrailEntry", "AuditTrailEntryId");
            AddForeignKey("dbo.FAVORITEFOLDER", "FOLDERID", "dbo.FOLDER", "FOLDERID", cascadeDelete: true);
            AddForeignKey("dbo.FAVORITEFOLDER", "USERID", "dbo.SOLRATOUSER", "USERID", cascadeDelete: true);
            AddForeignKey("dbo.AuditTrailToEvaluationMap", "EvaluationId", "dbo.EvaluationData", "EvaluationId");
            AddForeignKey("dbo.AuditTrailToEvaluationMap", "AuditTrailEntryId", "dbo.AuditTrailEntry", "AuditTrailEntryId");
        }
    }
}
