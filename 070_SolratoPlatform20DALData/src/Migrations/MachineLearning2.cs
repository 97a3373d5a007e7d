/*
 * Changes the MachineLearning schema in one step. Up creates a ClassificationName table owned by
 * PredictionModel and adds metrics, version and rowversion columns to several tables. It then
 * drops two old columns and runs a SQL script looked up by this migration's id. Down reverses the
 * schema steps but runs no script, and the columns it restores do not get their earlier values
 * back.
 */
namespace Solrato.Platform20.DAL.Data.Migrations
{
    using Solrato.Platform20.DAL.Data.Migrations.SQL_Scripts;
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class MachineLearning2 : DbMigration
    {
        public override void Up()
        {
            // Id has no identity setting, so inserts must supply the Guid; cascadeDelete means
            // deleting a PredictionModel row also deletes its classification names.
            CreateTable(
                "MachineLearning.ClassificationName",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        ClassificationId = c.Int(nullable: false),
                        ExternalId = c.Int(nullable: false),
                        PredictionModelId = c.Guid(nullable: false),
                        RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        Name = c.String(maxLength: 100),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("MachineLearning.PredictionModel", t => t.PredictionModelId, cascadeDelete: true)
                .Index(t => t.PredictionModelId);
            
            AddColumn("MachineLearning.MachineLearningModel", "Metrics", c => c.Binary());
            AddColumn("MachineLearning.MachineLearningModel", "MetricsVersion", c => c.Int(nullable: false));
            // Values in rowversion columns are set by SQL Server on each insert and update, not by
            // the application.
            AddColumn("MachineLearning.MachineLearningModel", "RowVersion", c => c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"));
            AddColumn("MachineLearning.MachineLearningModelTrainingDataMap", "RowVersion", c => c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"));
            AddColumn("MachineLearning.TrainingData", "RowVersion", c => c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"));
            AddColumn("MachineLearning.PredictionModel", "ApplicationVersion", c => c.Int(nullable: false));
            // SQL Server cannot turn an existing column into rowversion, so the column is dropped
            // and added again, and any values it held are lost.
            DropColumn("MachineLearning.PredictionModel", "RowVersion");
            AddColumn("MachineLearning.PredictionModel", "RowVersion", c => c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"));
            // Dropping these columns discards their data; Down re-adds them but cannot restore the
            // values.
            DropColumn("MachineLearning.PredictionModelVersion", "Accuracy");
            DropColumn("MachineLearning.PredictionModel", "CompatibilityVersion");

            // Runs after every schema step above, so the script can use the new table and columns.
            Sql(SqlResourceFiles.GetSqlForMigration("202305310727361_MachineLearning2"));
        }
        
        public override void Down()
        {
            AddColumn("MachineLearning.PredictionModel", "CompatibilityVersion", c => c.Int(nullable: false));
            AddColumn("MachineLearning.PredictionModelVersion", "Accuracy", c => c.Double());
            // The foreign key and index are removed before DropTable at the end removes the table
            // itself.
            DropForeignKey("MachineLearning.ClassificationName", "PredictionModelId", "MachineLearning.PredictionModel");
            DropIndex("MachineLearning.ClassificationName", new[] { "PredictionModelId" });
            // Turns RowVersion back into a plain nullable binary column, and the server-generated
            // values are discarded.
            DropColumn("MachineLearning.PredictionModel", "RowVersion");
            AddColumn("MachineLearning.PredictionModel", "RowVersion", c => c.Binary());
            DropColumn("MachineLearning.PredictionModel", "ApplicationVersion");
            DropColumn("MachineLearning.TrainingData", "RowVersion");
            DropColumn("MachineLearning.MachineLearningModelTrainingDataMap", "RowVersion");
            DropColumn("MachineLearning.MachineLearningModel", "RowVersion");
            DropColumn("MachineLearning.MachineLearningModel", "MetricsVersion");
            DropColumn("MachineLearning.MachineLearningModel", "Metrics");
            DropTable("MachineLearning.ClassificationName");
        }
    }
}
