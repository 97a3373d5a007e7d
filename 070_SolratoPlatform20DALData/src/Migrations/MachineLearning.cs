/*
 * Creates and removes five tables in the MachineLearning schema that hold prediction models, their
 * numbered versions, trained models with serialized binary content, and training data linked to
 * trained models through a map table. Up creates the tables with their keys, foreign keys and
 * indexes, then runs an SQL script looked up by the same id that the metadata part of this class
 * reports. Down undoes the table work by dropping foreign keys, then indexes, then tables. Deletes
 * cascade from PredictionModel to PredictionModelVersion to MachineLearningModel to the map rows.
 */
namespace Solrato.Platform20.DAL.Data.Migrations
{
    using Solrato.Platform20.DAL.Data.Migrations.SQL_Scripts;
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class MachineLearning : DbMigration
    {
        public override void Up()
        {
            // A trained model points at one exact version through (PredictionModelId,
            // PredictionModelVersionKey), which matches the composite key (PredictionModelId,
            // Version) of PredictionModelVersion. For example, model G with key 2 refers to
            // version row (G, 2), and deleting that version row also deletes this one.
            CreateTable(
                "MachineLearning.MachineLearningModel",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        PredictionModelId = c.Guid(nullable: false),
                        PredictionModelVersionKey = c.Int(nullable: false),
                        TrainigTestDataSplitStrategyId = c.Int(nullable: false),
                        SerializedModel = c.Binary(nullable: false),
                        MetricsId = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("MachineLearning.PredictionModelVersion", t => new { t.PredictionModelId, t.PredictionModelVersionKey }, cascadeDelete: true)
                .Index(t => new { t.PredictionModelId, t.PredictionModelVersionKey });
            
            // The composite primary key allows each pair of trained model and training data only
            // once. Deleting either side removes its link rows and leaves the other side in place.
            CreateTable(
                "MachineLearning.MachineLearningModelTrainingDataMap",
                c => new
                    {
                        MachineLearningModelId = c.Guid(nullable: false),
                        TrainingDataId = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => new { t.MachineLearningModelId, t.TrainingDataId })
                .ForeignKey("MachineLearning.MachineLearningModel", t => t.MachineLearningModelId, cascadeDelete: true)
                .ForeignKey("MachineLearning.TrainingData", t => t.TrainingDataId, cascadeDelete: true)
                .Index(t => t.MachineLearningModelId)
                .Index(t => t.TrainingDataId);
            
            // With no foreign keys, training data rows outlive any model they were linked to.
            CreateTable(
                "MachineLearning.TrainingData",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        SerializedData = c.Binary(nullable: false),
                        MlModelVersion = c.Int(nullable: false),
                        ValidThroughDateTime = c.DateTimeOffset(nullable: false, precision: 7),
                        DataContent = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id);
            
            // Version numbers are counted per prediction model because the key is
            // (PredictionModelId, Version). The database sets the rowversion Timestamp on every
            // insert and update, so Entity Framework can use it as a concurrency token.
            CreateTable(
                "MachineLearning.PredictionModelVersion",
                c => new
                    {
                        PredictionModelId = c.Guid(nullable: false),
                        Version = c.Int(nullable: false),
                        CreatedById = c.Guid(nullable: false),
                        CreatedDateTime = c.DateTimeOffset(nullable: false, precision: 7),
                        CodeSource = c.String(maxLength: 300),
                        Threshold = c.Double(),
                        Timestamp = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                    })
                .PrimaryKey(t => new { t.PredictionModelId, t.Version })
                .ForeignKey("MachineLearning.PredictionModel", t => t.PredictionModelId, cascadeDelete: true)
                .Index(t => t.PredictionModelId);
            
            // The unique index on Name makes inserting a second model with an existing name fail.
            CreateTable(
                "MachineLearning.PredictionModel",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        Name = c.String(nullable: false, maxLength: 100),
                        SourceDirectory = c.String(maxLength: 300),
                        QuantityOfPredictions = c.Int(nullable: false),
                        MaxTimeSpan = c.Int(nullable: false),
                        ThresholdPercentage = c.Boolean(nullable: false),
                        Timestamp = c.Binary(),
                    })
                .PrimaryKey(t => t.Id)
                .Index(t => t.Name, unique: true);
            
            // Runs last so that the script can use every table created above.
            Sql(SqlResourceFiles.GetSqlForMigration("202108240611301_MachineLearning"));
        }
        
        public override void Down()
        {
            // Foreign keys go first, because a table that a constraint still references cannot be
            // dropped.
            DropForeignKey("MachineLearning.MachineLearningModel", new[] { "PredictionModelId", "PredictionModelVersionKey" }, "MachineLearning.PredictionModelVersion");
            DropForeignKey("MachineLearning.PredictionModelVersion", "PredictionModelId", "MachineLearning.PredictionModel");
            DropForeignKey("MachineLearning.MachineLearningModelTrainingDataMap", "TrainingDataId", "MachineLearning.TrainingData");
            DropForeignKey("MachineLearning.MachineLearningModelTrainingDataMap", "MachineLearningModelId", "MachineLearning.MachineLearningModel");
            // Each table and column list here must match the index created in Up, or the drop
            // cannot find it.
            DropIndex("MachineLearning.PredictionModel", new[] { "Name" });
            DropIndex("MachineLearning.PredictionModelVersion", new[] { "PredictionModelId" });
            DropIndex("MachineLearning.MachineLearningModelTrainingDataMap", new[] { "TrainingDataId" });
            DropIndex("MachineLearning.MachineLearningModelTrainingDataMap", new[] { "MachineLearningModelId" });
            DropIndex("MachineLearning.MachineLearningModel", new[] { "PredictionModelId", "PredictionModelVersionKey" });
            // Once no foreign keys remain, the tables can be dropped in this order.
            DropTable("MachineLearning.PredictionModel");
            DropTable("MachineLearning.PredictionModelVersion");
            DropTable("MachineLearning.TrainingData");
            DropTable("MachineLearning.MachineLearningModelTrainingDataMap");
            DropTable("MachineLearning.MachineLearningModel");
        }
    }
}
