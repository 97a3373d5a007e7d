/*
 * Drops the unique name index on dbo.PublishedProcedure, creates two link tables keyed on GUID
 * pairs, and then runs the stored SQL script for this migration id. Down takes the tables and
 * their keys apart in reverse order and restores the index.
 */
namespace Solrato.Platform20.DAL.Data.Migrations
{
    using DAL.Data.Migrations.SQL_Scripts;
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class PublishedProcedure2 : DbMigration
    {
        public override void Up()
        {
            // Dropped first so that names in dbo.PublishedProcedure no longer have to be unique;
            // Down recreates the index on the Name column.
            DropIndex("dbo.PublishedProcedure", "IX_PublishedProcedureNameUniqueIndex");
            // The composite key lets one template version hold several byte Values, each only
            // once; deleting a MethodTemplateVersion cascades to its rows here.
            CreateTable(
                "dbo.FeatureMethodTemplateVersion",
                c => new
                    {
                        MethodTemplateVersionId = c.Guid(nullable: false),
                        Value = c.Byte(nullable: false),
                    })
                .PrimaryKey(t => new { t.MethodTemplateVersionId, t.Value })
                .ForeignKey("dbo.MethodTemplateVersion", t => t.MethodTemplateVersionId, cascadeDelete: true)
                .Index(t => t.MethodTemplateVersionId);
            
            // Many-to-many map between features and evaluation template versions; neither foreign
            // key cascades, so a referenced row cannot be deleted while a mapping points at it.
            CreateTable(
                "dbo.FeatureToEvaluationTemplateVersionMap",
                c => new
                    {
                        FeatureId = c.Guid(nullable: false),
                        EvaluationTemplateVersionId = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => new { t.FeatureId, t.EvaluationTemplateVersionId })
                .ForeignKey("dbo.FeatureForEvaluation", t => t.FeatureId)
                .ForeignKey("dbo.EvaluationTemplateVersion", t => t.EvaluationTemplateVersionId)
                .Index(t => t.FeatureId)
                .Index(t => t.EvaluationTemplateVersionId);
            
            // Runs after both tables exist, so the script can refer to them.
            Sql(SqlResourceFiles.GetSqlForMigration("201802141240540_PublishedProcedure2"));
        }
        
        public override void Down()
        {
            // Constraints are dropped before the indexes and tables they rest on, the reverse of
            // the order in which Up creates them.
            DropForeignKey("dbo.FeatureToEvaluationTemplateVersionMap", "EvaluationTemplateVersionId", "dbo.EvaluationTemplateVersion");
            DropForeignKey("dbo.FeatureToEvaluationTemplateVersionMap", "FeatureId", "dbo.FeatureForEvaluation");
            DropForeignKey("dbo.FeatureMethodTemplateVersion", "MethodTemplateVersionId", "dbo.MethodTemplateVersion");
            DropIndex("dbo.FeatureToEvaluationTemplateVersionMap", new[] { "EvaluationTemplateVersionId" });
            DropIndex("dbo.FeatureToEvaluationTemplateVersionMap", new[] { "FeatureId" });
            DropIndex("dbo.FeatureMethodTemplateVersion", new[] { "MethodTemplateVersionId" });
            DropTable("dbo.FeatureToEvaluationTemplateVersionMap");
            DropTable("dbo.FeatureMethodTemplateVersion");
            // Restoring uniqueness fails if rows with a duplicate Name were added after Up ran.
            CreateIndex("dbo.PublishedProcedure", "Name", unique: true, name: "IX_PublishedProcedureNameUniqueIndex");
        }
    }
}
