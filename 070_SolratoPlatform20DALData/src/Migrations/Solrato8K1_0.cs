/*
 * Defines a schema migration step for the Entity Framework 6 migrations pipeline, which runs Up
 * when the database is upgraded past this step and Down when it is rolled back below it. Up builds
 * the schema by executing a stored SQL script looked up by this migration's Id. Down tears the
 * schema down with the fluent DbMigration operations in three phases: foreign keys, then indexes,
 * then tables. The IMigrationMetadata members give the migrator the Id it records in its history
 * table and the model snapshot, read from this class's resources, that it compares against the
 * current model.
 */
namespace Solrato.Platform20.DAL.Data.Migrations
{
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    /// <summary>
    /// Initial Table creation: Creation of data tables required to store data that comes from instrument and related services
    /// </summary>
    public sealed partial class Solrato8K1_0 : DbMigration, IMigrationMetadata
    {
        /// <summary>
        /// ResourceManager built from the type resolves resources by the class's full type name, so
        /// it reads the .resources compiled for this class; Target reads its model snapshot from
        /// it.
        /// </summary>
        private readonly ResourceManager Resources = new ResourceManager(typeof(Solrato8K1_0));

        /// <summary>
        /// Function invoked to create the initial tables: the code shipped no Up for this
        /// migration, so it runs this migration's SQL script, as the later migrations do.
        /// </summary>
        public override void Up()
        {
            // The key passed here is the same string that Id returns, so the script is found under
            // the name the migrator records for this step. Sql only queues the script as an
            // operation; it executes when the migrator applies this migration.
            Sql(SQL_Scripts.SqlResourceFiles.GetSqlForMigration("201609121235500_Solrato8K1_0"));
        }

        /// <summary>
        /// Function invoked to remove all initially created tables, indexes and foreign keys
        /// </summary>
        public override void Down()
        {
            // Foreign keys go first because SQL Server refuses to drop a table that a foreign key
            // constraint still references. This overload derives the constraint name from the
            // dependent table, principal table and column, for example
            // FK_dbo.MARKER_dbo.MARKERTEMPLATE_MARKERTEMPLATEID.
            DropForeignKey("dbo.MARKER", "MARKERTEMPLATEID", "dbo.MARKERTEMPLATE");
            DropForeignKey("dbo.ALLOWEDCLIENTVERSION", "DBVERSIONID", "dbo.DBVERSION");
            DropForeignKey("dbo.ACTIVITYHISTORY", "RUNTYPEID", "dbo.RUNTYPE");
            // Composite keys are passed as a column array, and the derived constraint name joins
            // the columns with underscores, giving
            // FK_dbo.ACTIVITYHISTORY_dbo.INSTRUMENT_INSTRUMENTID_INSTRUMENTVERSION.
            DropForeignKey("dbo.ACTIVITYHISTORY", new[] { "INSTRUMENTID", "INSTRUMENTVERSION" }, "dbo.INSTRUMENT");
            DropForeignKey("dbo.ACTIVITYHISTORY", "USERID", "dbo.SOLRATOUSER");
            DropForeignKey("dbo.USERPARAMETER", "USERID", "dbo.SOLRATOUSER");
            DropForeignKey("dbo.TABLECOLUMNTEMPLATE", "USERID", "dbo.SOLRATOUSER");
            DropForeignKey("dbo.MARKERTEMPLATELASTUSED", "USERID", "dbo.SOLRATOUSER");
            DropForeignKey("dbo.EVALUATION", "VERSIONID", "dbo.VERSION");
            // RUNEVALUATIONMAP links RUN and EVALUATION rows; both of its keys are removed here,
            // before either side's table is dropped below.
            DropForeignKey("dbo.RUNEVALUATIONMAP", "RUNID", "dbo.RUN");
            DropForeignKey("dbo.RUNEVALUATIONMAP", "EVALUATIONID", "dbo.EVALUATION");
            DropForeignKey("dbo.EVALUATION", "FOLDERID", "dbo.FOLDER");
            DropForeignKey("dbo.EVALUATION", "EVALUATIONTEMPLATEID", "dbo.EVALUATIONTEMPLATE");
            DropForeignKey("dbo.EVALUATIONTEMPLATE", "VERSIONID", "dbo.VERSION");
            DropForeignKey("dbo.EVALUATIONTEMPLATE", "MODIFIEDBY", "dbo.SOLRATOUSER");
            DropForeignKey("dbo.EVALUATIONTEMPLATE", "FOLDERID", "dbo.FOLDER");
            DropForeignKey("dbo.FOLDER", "PARENTID", "dbo.FOLDER");
            DropForeignKey("dbo.METHODTEMPLATE", "VERSIONID", "dbo.VERSION");
            DropForeignKey("dbo.RUN", "VERSIONID", "dbo.VERSION");
            DropForeignKey("dbo.RUN", "RUNTYPEID", "dbo.RUNTYPE");
            DropForeignKey("dbo.RUNMETADATA", "RUNID", "dbo.RUN");
            DropForeignKey("dbo.RUN", "MODIFIEDBY", "dbo.SOLRATOUSER");
            DropForeignKey("dbo.RUN", new[] { "INSTRUMENTID", "INSTRUMENTVERSION" }, "dbo.INSTRUMENT");
            DropForeignKey("dbo.RUN", "IFCID", "dbo.IFC");
            DropForeignKey("dbo.RUN", "FOLDERID", "dbo.FOLDER");
            DropForeignKey("dbo.RUN", "CREATEDBY", "dbo.SOLRATOUSER");
            DropForeignKey("dbo.RUN", new[] { "CHIPID", "CHIPVERSION" }, "dbo.CHIP");
            DropForeignKey("dbo.CHIPSPOT", "SPOTID", "dbo.SPOT");
            DropForeignKey("dbo.SPOT", "IFCID", "dbo.IFC");
            DropForeignKey("dbo.INSTRUMENT", "IFCID", "dbo.IFC");
            DropForeignKey("dbo.INSTRUMENT", new[] { "CHIPID", "CHIPVERSION" }, "dbo.CHIP");
            DropForeignKey("dbo.DIP", "SPOTID", "dbo.SPOT");
            DropForeignKey("dbo.DIP", "DETECTORREADID", "dbo.DETECTORREAD");
            DropForeignKey("dbo.DETECTORREAD", "RUNID", "dbo.RUN");
            DropForeignKey("dbo.DETECTORREAD", new[] { "CHIPID", "CHIPVERSION" }, "dbo.CHIP");
            DropForeignKey("dbo.XDELTAVALUES", "CURVEID", "dbo.CURVE");
            DropForeignKey("dbo.TIMECORRECTION", "CURVEID", "dbo.CURVE");
            DropForeignKey("dbo.CURVE", "SPOTID", "dbo.SPOT");
            DropForeignKey("dbo.REPORTPOINT", "INJECTDATAID", "dbo.INJECTDATA");
            DropForeignKey("dbo.REPORTPOINT", "CURVEID", "dbo.CURVE");
            DropForeignKey("dbo.INJECTMETADATA", "INJECTDATAID", "dbo.INJECTDATA");
            DropForeignKey("dbo.INJECTDATA", "CURVEID", "dbo.CURVE");
            DropForeignKey("dbo.DIPFLAG", "CURVEID", "dbo.CURVE");
            DropForeignKey("dbo.CURVE", "CYCLEID", "dbo.CYCLE");
            DropForeignKey("dbo.CYCLE", "RUNID", "dbo.RUN");
            DropForeignKey("dbo.CYCLEMETADATA", "CYCLEID", "dbo.CYCLE");
            DropForeignKey("dbo.CYCLEEVENT", "CYCLEID", "dbo.CYCLE");
            DropForeignKey("dbo.CURVEMETADATA", "CURVEID", "dbo.CURVE");
            DropForeignKey("dbo.CURVE", "YAXISTYPE", "dbo.AXISTYPE");
            DropForeignKey("dbo.CURVE", "XAXISTYPE", "dbo.AXISTYPE");
            DropForeignKey("dbo.CHIPSPOT", new[] { "CHIPID", "CHIPVERSION" }, "dbo.CHIP");
            DropForeignKey("dbo.METHODTEMPLATE", "FOLDERID", "dbo.FOLDER");
            DropForeignKey("dbo.METHODTEMPLATE", "MODIFIEDBY", "dbo.SOLRATOUSER");
            DropForeignKey("dbo.METHODTEMPLATE", "CREATEDBY", "dbo.SOLRATOUSER");
            DropForeignKey("dbo.FAVORITEFOLDER", "FOLDERID", "dbo.FOLDER");
            DropForeignKey("dbo.FAVORITEFOLDER", "USERID", "dbo.SOLRATOUSER");
            DropForeignKey("dbo.EVALUATIONTEMPLATE", "CREATEDBY", "dbo.SOLRATOUSER");
            DropForeignKey("dbo.EVALUATION", "MODIFIEDBY", "dbo.SOLRATOUSER");
            DropForeignKey("dbo.EVALUATION", "CREATEDBY", "dbo.SOLRATOUSER");
            // Indexes follow once their foreign keys are gone. The column-array overload derives
            // the index name as IX_ plus the columns joined with underscores, so RUNID becomes
            // IX_RUNID.
            DropIndex("dbo.RUNEVALUATIONMAP", new[] { "RUNID" });
            DropIndex("dbo.RUNEVALUATIONMAP", new[] { "EVALUATIONID" });
            DropIndex("dbo.MARKERTEMPLATE", new[] { "NAME" });
            DropIndex("dbo.MARKER", new[] { "MARKERTEMPLATEID" });
            // Named indexes are dropped by the exact name given rather than a name derived from
            // columns.
            DropIndex("dbo.DBVERSION", "IX_DbVersionUniqueIndex");
            DropIndex("dbo.ALLOWEDCLIENTVERSION", "IX_AllowedClientVersionUniqueIndex");
            DropIndex("dbo.USERPARAMETER", new[] { "USERID" });
            DropIndex("dbo.TABLECOLUMNTEMPLATE", new[] { "USERID" });
            DropIndex("dbo.MARKERTEMPLATELASTUSED", new[] { "USERID" });
            DropIndex("dbo.RUNMETADATA", new[] { "RUNID" });
            DropIndex("dbo.INSTRUMENT", new[] { "IFCID" });
            // A composite column array names a single index, here IX_CHIPID_CHIPVERSION.
            DropIndex("dbo.INSTRUMENT", new[] { "CHIPID", "CHIPVERSION" });
            DropIndex("dbo.DETECTORREAD", new[] { "RUNID" });
            DropIndex("dbo.DETECTORREAD", new[] { "CHIPID", "CHIPVERSION" });
            DropIndex("dbo.DIP", new[] { "DETECTORREADID" });
            DropIndex("dbo.DIP", new[] { "SPOTID" });
            DropIndex("dbo.XDELTAVALUES", new[] { "CURVEID" });
            DropIndex("dbo.TIMECORRECTION", new[] { "CURVEID" });
            DropIndex("dbo.REPORTPOINT", new[] { "INJECTDATAID" });
            DropIndex("dbo.REPORTPOINT", new[] { "CURVEID" });
            DropIndex("dbo.INJECTMETADATA", new[] { "INJECTDATAID" });
            DropIndex("dbo.INJECTDATA", new[] { "CURVEID" });
            DropIndex("dbo.DIPFLAG", new[] { "CURVEID" });
            DropIndex("dbo.CYCLEMETADATA", new[] { "CYCLEID" });
            DropIndex("dbo.CYCLEEVENT", new[] { "CYCLEID" });
            DropIndex("dbo.CYCLE", new[] { "RUNID" });
            DropIndex("dbo.CURVEMETADATA", new[] { "CURVEID" });
            DropIndex("dbo.CURVE", new[] { "CYCLEID" });
            DropIndex("dbo.CURVE", new[] { "SPOTID" });
            DropIndex("dbo.CURVE", new[] { "YAXISTYPE" });
            DropIndex("dbo.CURVE", new[] { "XAXISTYPE" });
            DropIndex("dbo.SPOT", new[] { "IFCID" });
            DropIndex("dbo.CHIPSPOT", new[] { "CHIPID", "CHIPVERSION" });
            DropIndex("dbo.CHIPSPOT", new[] { "SPOTID" });
            DropIndex("dbo.RUN", new[] { "VERSIONID" });
            DropIndex("dbo.RUN", new[] { "RUNTYPEID" });
            DropIndex("dbo.RUN", new[] { "MODIFIEDBY" });
            DropIndex("dbo.RUN", new[] { "INSTRUMENTID", "INSTRUMENTVERSION" });
            DropIndex("dbo.RUN", new[] { "IFCID" });
            DropIndex("dbo.RUN", new[] { "FOLDERID" });
            DropIndex("dbo.RUN", new[] { "CREATEDBY" });
            DropIndex("dbo.RUN", new[] { "CHIPID", "CHIPVERSION" });
            DropIndex("dbo.METHODTEMPLATE", new[] { "VERSIONID" });
            DropIndex("dbo.METHODTEMPLATE", new[] { "FOLDERID" });
            DropIndex("dbo.METHODTEMPLATE", new[] { "MODIFIEDBY" });
            DropIndex("dbo.METHODTEMPLATE", new[] { "CREATEDBY" });
            DropIndex("dbo.FAVORITEFOLDER", new[] { "USERID" });
            DropIndex("dbo.FAVORITEFOLDER", new[] { "FOLDERID" });
            DropIndex("dbo.FOLDER", new[] { "PARENTID" });
            DropIndex("dbo.EVALUATIONTEMPLATE", new[] { "VERSIONID" });
            DropIndex("dbo.EVALUATIONTEMPLATE", new[] { "MODIFIEDBY" });
            DropIndex("dbo.EVALUATIONTEMPLATE", new[] { "FOLDERID" });
            DropIndex("dbo.EVALUATIONTEMPLATE", new[] { "CREATEDBY" });
            DropIndex("dbo.EVALUATION", new[] { "VERSIONID" });
            DropIndex("dbo.EVALUATION", new[] { "FOLDERID" });
            DropIndex("dbo.EVALUATION", new[] { "EVALUATIONTEMPLATEID" });
            DropIndex("dbo.EVALUATION", new[] { "MODIFIEDBY" });
            DropIndex("dbo.EVALUATION", new[] { "CREATEDBY" });
            DropIndex("dbo.ACTIVITYHISTORY", new[] { "RUNTYPEID" });
            DropIndex("dbo.ACTIVITYHISTORY", new[] { "INSTRUMENTID", "INSTRUMENTVERSION" });
            DropIndex("dbo.ACTIVITYHISTORY", new[] { "USERID" });
            // Tables go last, and their order does not follow the reference chain. For example,
            // CHIP is dropped before RUN even though RUN pointed to CHIP through CHIPID and
            // CHIPVERSION. That only works because that foreign key was dropped above.
            DropTable("dbo.RUNEVALUATIONMAP");
            DropTable("dbo.MARKERTEMPLATE");
            DropTable("dbo.MARKER");
            DropTable("dbo.DBVERSION");
            DropTable("dbo.ALLOWEDCLIENTVERSION");
            DropTable("dbo.USERPARAMETER");
            DropTable("dbo.TABLECOLUMNTEMPLATE");
            DropTable("dbo.MARKERTEMPLATELASTUSED");
            DropTable("dbo.RUNTYPE");
            DropTable("dbo.RUNMETADATA");
            DropTable("dbo.INSTRUMENT");
            DropTable("dbo.IFC");
            DropTable("dbo.DETECTORREAD");
            DropTable("dbo.DIP");
            DropTable("dbo.XDELTAVALUES");
            DropTable("dbo.TIMECORRECTION");
            DropTable("dbo.REPORTPOINT");
            DropTable("dbo.INJECTMETADATA");
            DropTable("dbo.INJECTDATA");
            DropTable("dbo.DIPFLAG");
            DropTable("dbo.CYCLEMETADATA");
            DropTable("dbo.CYCLEEVENT");
            DropTable("dbo.CYCLE");
            DropTable("dbo.CURVEMETADATA");
            DropTable("dbo.AXISTYPE");
            DropTable("dbo.CURVE");
            DropTable("dbo.SPOT");
            DropTable("dbo.CHIPSPOT");
            DropTable("dbo.CHIP");
            DropTable("dbo.RUN");
            DropTable("dbo.VERSION");
            DropTable("dbo.METHODTEMPLATE");
            DropTable("dbo.FAVORITEFOLDER");
            DropTable("dbo.FOLDER");
            DropTable("dbo.EVALUATIONTEMPLATE");
            DropTable("dbo.EVALUATION");
            DropTable("dbo.SOLRATOUSER");
            DropTable("dbo.ACTIVITYHISTORY");
        }
        
        /// <summary>
        /// Id is the key the migrator stores in its history table. Migrations are ordered by this
        /// string, so its leading timestamp places this step ahead of any migration with a later
        /// timestamp.
        /// </summary>
        string IMigrationMetadata.Id
        {
            get { return "201609121235500_Solrato8K1_0"; }
        }
        
        /// <summary>
        /// Source is the model before this migration. Returning null supplies no earlier model
        /// snapshot.
        /// </summary>
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        /// <summary>
        /// Target is the model after this migration, stored as the string resource named Target.
        /// The migrator compares it with the current model to decide whether model changes are
        /// still pending. GetString returns null if that resource is absent.
        /// </summary>
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
    }
}
