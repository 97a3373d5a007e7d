namespace Solrato.Platform20.DAL.Data.Migrations
{
    using System;
    using System.Collections.Generic;
    using System.Data.Entity.Infrastructure.Annotations;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class PublishedProcedure : DbMigration, IMigrationMetadata
    {
        public override void Up()
        {
            CreateTable(
                "dbo.PublishedCallTask",
                c => new
                    {
                        RID = c.Guid(nullable: false),
                        SchemaID = c.String(nullable: false, maxLength: 100),
                        Code = c.String(maxLength: 1000),
                        LocaleCode = c.String(maxLength: 1000),
                        Genericxml = c.String(storeType: "xml"),
                        Ord = c.Int(nullable: false),
                        ModTime = c.DateTimeOffset(nullable: false, precision: 7),
                        Schema_RID = c.Guid(nullable: false),
                        ModUser_RID = c.Guid(),
                        Publish_RID = c.Guid(
                            annotations: new Dictionary<string, AnnotationValues>
                            {
                                { 
                                    "ForeignKey", 
                                    new AnnotationValues(oldValue: null, newValue: "Publish")
                                },
                            }),
                    })
                .PrimaryKey(t => t.RID)
                .ForeignKey("dbo.Schema_", t => t.Schema_RID)
                .ForeignKey("dbo.md_User", t => t.ModUser_RID)
                .ForeignKey("dbo.Publish", t => t.Publish_RID)
                .Index(t => t.Schema_RID)
                .Index(t => t.ModUser_RID)
                .Index(t => t.Publish_RID);
            
            CreateTable(
                "dbo.PublishedCall",
                c => new
                    {
                        RID = c.Guid(nullable: false),
                        SchemaID = c.String(maxLength: 100),
                        Code = c.String(maxLength: 1000),
                        LocaleCode = c.String(maxLength: 1000),
                        Genericxml = c.String(storeType: "xml"),
                        ModTime = c.DateTimeOffset(nullable: false, precision: 7),
                        CallObjCode = c.String(maxLength: 1000),
                        CallName = c.String(maxLength: 1000),
                        CallParts = c.String(maxLength: 1000),
                        CallMode = c.String(maxLength: 1000),
                        CallIsCallTask = c.Boolean(nullable: false),
                        CallContent = c.String(storeType: "xml"),
                        CallIsPostValidation = c.Boolean(nullable: false),
                        CallExecActionType = c.Int(nullable: false),
                        Ord = c.Int(nullable: false),
                        PublishedCall_RID = c.Guid(),
                        Schema_RID = c.Guid(nullable: false),
                        ModUser_RID = c.Guid(),
                        Activity_RID = c.Guid(),
                        ParentCall_RID = c.Guid(),
                        Publish_RID = c.Guid(
                            annotations: new Dictionary<string, AnnotationValues>
                            {
                                { 
                                    "ForeignKey", 
                                    new AnnotationValues(oldValue: null, newValue: "Publish")
                                },
                            }),
                    })
                .PrimaryKey(t => t.RID)
                .ForeignKey("dbo.PublishedCall", t => t.PublishedCall_RID)
                .ForeignKey("dbo.Schema_", t => t.Schema_RID)
                .ForeignKey("dbo.md_User", t => t.ModUser_RID)
                .ForeignKey("dbo.Activity", t => t.Activity_RID)
                .ForeignKey("dbo.PublishedCall", t => t.ParentCall_RID)
                .ForeignKey("dbo.Publish", t => t.Publish_RID)
                .Index(t => t.PublishedCall_RID)
                .Index(t => t.Schema_RID)
                .Index(t => t.ModUser_RID)
                .Index(t => t.Activity_RID)
                .Index(t => t.ParentCall_RID)
                .Index(t => t.Publish_RID);
            
            CreateTable(
                "dbo.PublishedForm",
                c => new
                    {
                        RID = c.Guid(nullable: false),
                        SchemaID = c.String(maxLength: 100),
                        Code = c.String(maxLength: 1000),
                        LocaleCode = c.String(maxLength: 1000),
                        Genericxml = c.String(storeType: "xml"),
                        ModTime = c.DateTimeOffset(nullable: false, precision: 7),
                        FormInstanceName = c.String(maxLength: 1000),
                        FormCode = c.String(maxLength: 1000),
                        FormContent = c.String(storeType: "xml"),
                        FormParentForm = c.String(maxLength: 100),
                        FormDefaultForm = c.String(maxLength: 100),
                        FormIsDefault = c.Boolean(nullable: false),
                        FormLayoutLoader = c.String(maxLength: 1000),
                        FormLayoutLoaderType = c.String(maxLength: 1000),
                        PublishedForm_RID = c.Guid(),
                        Schema_RID = c.Guid(nullable: false),
                        ModUser_RID = c.Guid(),
                        CreateUser_RID = c.Guid(),
                        Activity_RID = c.Guid(),
                        Publish_RID = c.Guid(
                            annotations: new Dictionary<string, AnnotationValues>
                            {
                                { 
                                    "ForeignKey", 
                                    new AnnotationValues(oldValue: null, newValue: "Publish")
                                },
                            }),
                    })
                .PrimaryKey(t => t.RID)
                .ForeignKey("dbo.PublishedForm", t => t.PublishedForm_RID)
                .ForeignKey("dbo.Schema_", t => t.Schema_RID)
                .ForeignKey("dbo.md_User", t => t.ModUser_RID)
                .ForeignKey("dbo.md_User", t => t.CreateUser_RID)
                .ForeignKey("dbo.Activity", t => t.Activity_RID)
                .ForeignKey("dbo.Publish", t => t.Publish_RID)
                .Index(t => t.PublishedForm_RID)
                .Index(t => t.Schema_RID)
                .Index(t => t.ModUser_RID)
                .Index(t => t.CreateUser_RID)
                .Index(t => t.Activity_RID)
                .Index(t => t.Publish_RID);
            
            CreateTable(
                "dbo.PublishedFormCached",
                c => new
                    {
                        RID = c.Guid(nullable: false),
                        SchemaID = c.String(maxLength: 100),
                        Code = c.String(maxLength: 1000),
                        LocaleCode = c.String(maxLength: 1000),
                        Genericxml = c.String(storeType: "xml"),
                        ModTime = c.DateTimeOffset(nullable: false, precision: 7),
                        FormInstanceName = c.String(maxLength: 1000),
                        FormCode = c.String(maxLength: 1000),
                        FormContent = c.String(storeType: "xml"),
                        FormParentForm = c.String(maxLength: 100),
                        FormIsDefault = c.Boolean(nullable: false),
                        PublishedFormCached_RID = c.Guid(),
                        Schema_RID = c.Guid(nullable: false),
                        ModUser_RID = c.Guid(),
                        CreateUser_RID = c.Guid(),
                        Activity_RID = c.Guid(),
                        Publish_RID = c.Guid(
                            annotations: new Dictionary<string, AnnotationValues>
                            {
                                { 
                                    "ForeignKey", 
                                    new AnnotationValues(oldValue: null, newValue: "Publish")
                                },
                            }),
                    })
                .PrimaryKey(t => t.RID)
                .ForeignKey("dbo.PublishedFormCached", t => t.PublishedFormCached_RID)
                .ForeignKey("dbo.Schema_", t => t.Schema_RID)
                .ForeignKey("dbo.md_User", t => t.ModUser_RID)
                .ForeignKey("dbo.md_User", t => t.CreateUser_RID)
                .ForeignKey("dbo.Activity", t => t.Activity_RID)
                .ForeignKey("dbo.Publish", t => t.Publish_RID)
                .Index(t => t.PublishedFormCached_RID)
                .Index(t => t.Schema_RID)
                .Index(t => t.ModUser_RID)
                .Index(t => t.CreateUser_RID)
                .Index(t => t.Activity_RID)
                .Index(t => t.Publish_RID);
            
            CreateTable(
                "dbo.PublishedFormTemplate",
                c => new
                    {
                        RID = c.Guid(nullable: false),
                        SchemaID = c.String(maxLength: 100),
                        Code = c.String(maxLength: 1000),
                        LocaleCode = c.String(maxLength: 1000),
                        Genericxml = c.String(storeType: "xml"),
                        ModTime = c.DateTimeOffset(nullable: false, precision: 7),
                        FormInstanceName = c.String(maxLength: 1000),
                        FormCode = c.String(maxLength: 1000),
                        FormContent = c.String(storeType: "xml"),
                        FormParentForm = c.String(maxLength: 100),
                        FormIsDefault = c.Boolean(nullable: false),
                        FormIsMain = c.Boolean(nullable: false),
                        PublishedFormTemplate_RID = c.Guid(),
                        Schema_RID = c.Guid(nullable: false),
                        ModUser_RID = c.Guid(),
                        CreateUser_RID = c.Guid(),
                        Activity_RID = c.Guid(),
                        Publish_RID = c.Guid(
                            annotations: new Dictionary<string, AnnotationValues>
                            {
                                { 
                                    "ForeignKey", 
                                    new AnnotationValues(oldValue: null, newValue: "Publish")
                                },
                            }),
                    })
                .PrimaryKey(t => t.RID)
                .ForeignKey("dbo.PublishedFormTemplate", t => t.PublishedFormTemplate_RID)
                .ForeignKey("dbo.Schema_", t => t.Schema_RID)
                .ForeignKey("dbo.md_User", t => t.ModUser_RID)
                .ForeignKey("dbo.md_User", t => t.CreateUser_RID)
                .ForeignKey("dbo.Activity", t => t.Activity_RID)
                .ForeignKey("dbo.Publish", t => t.Publish_RID)
                .Index(t => t.PublishedFormTemplate_RID)
                .Index(t => t.Schema_RID)
                .Index(t => t.ModUser_RID)
                .Index(t => t.CreateUser_RID)
                .Index(t => t.Activity_RID)
                .Index(t => t.Publish_RID);
            
            CreateTable(
                "dbo.PublishedProcedure",
                c => new
                    {
                        RID = c.Guid(nullable: false),
                        SchemaID = c.String(maxLength: 100),
                        Code = c.String(maxLength: 1000),
                        LocaleCode = c.String(maxLength: 1000),
                        Genericxml = c.String(storeType: "xml"),
                        ModTime = c.DateTimeOffset(nullable: false, precision: 7),
                        ProcServerProvider = c.String(maxLength: 1000),
                        ProcType = c.String(maxLength: 1000),
                        ProcText = c.String(maxLength: 1000),
                        ProcExecCode = c.String(storeType: "xml"),
                        ProcIsActivity = c.Boolean(nullable: false),
                        ProcIsOutputFile = c.Boolean(nullable: false),
                        ProcIsInputFile = c.Boolean(nullable: false),
                        ProcAvailableInMenu = c.Boolean(nullable: false),
                        ProcInstanceReferenceNumberRequired = c.Boolean(nullable: false),
                        ProcCanBeUndone = c.Boolean(nullable: false),
                        ProcCanBeFulfilled = c.Boolean(nullable: false),
                        ProcShowAlertOnSuccess = c.Boolean(nullable: false),
                        Ord = c.Int(nullable: false),
                        PublishedProcedure_RID = c.Guid(),
                        Schema_RID = c.Guid(nullable: false),
                        ModUser_RID = c.Guid(),
                        SourceSchema_RID = c.Guid(nullable: false),
                        DestinationSchema_RID = c.Guid(nullable: false),
                        UndoDestinationSchema_RID = c.Guid(nullable: false),
                        Publish_RID = c.Guid(
                            annotations: new Dictionary<string, AnnotationValues>
                            {
                                { 
                                    "ForeignKey", 
                                    new AnnotationValues(oldValue: null, newValue: "Publish")
                                },
                            }),
                    })
                .PrimaryKey(t => t.RID)
                .ForeignKey("dbo.PublishedProcedure", t => t.PublishedProcedure_RID)
                .ForeignKey("dbo.Schema_", t => t.Schema_RID)
                .ForeignKey("dbo.md_User", t => t.ModUser_RID)
                .ForeignKey("dbo.Schema_", t => t.SourceSchema_RID)
                .ForeignKey("dbo.Schema_", t => t.DestinationSchema_RID)
                .ForeignKey("dbo.Schema_", t => t.UndoDestinationSchema_RID)
                .ForeignKey("dbo.Publish", t => t.Publish_RID)
                .Index(t => t.PublishedProcedure_RID)
                .Index(t => t.Schema_RID)
                .Index(t => t.ModUser_RID)
                .Index(t => t.SourceSchema_RID)
                .Index(t => t.DestinationSchema_RID)
                .Index(t => t.UndoDestinationSchema_RID)
                .Index(t => t.Publish_RID);
            
            CreateTable(
                "dbo.md_PublishedProceduredv2",
                c => new
                    {
                        Guid = c.Guid(nullable: false),
                        ProcDescription = c.String(),
                        ProcServerProvider = c.String(maxLength: 100),
                        ProcText = c.String(maxLength: 100),
                        ProcTag = c.String(),
                        SchemaGuid = c.Guid(),
                        SchemaDestinationGuid = c.Guid(),
                        SchemaUndoDestinationGuid = c.Guid(),
                        ProcExecCode = c.String(),
                        VersionId = c.Guid(),
                        DebugMode = c.Boolean(nullable: false),
                        NewInstanceIsActive = c.Boolean(nullable: false, defaultValue: true),
                        UndoProcInstanceGuid = c.Guid(),
                        ProcIsActivity = c.Boolean(nullable: false),
                        ProcAvailableInMenu = c.Boolean(nullable: false),
                        ProcInstanceReferenceNumberRequired = c.Boolean(nullable: false),
                        ProcCanBeUndone = c.Boolean(nullable: false),
                        ProcCanBeFulfilled = c.Boolean(nullable: false),
                        ProcShowAlertOnSuccess = c.Boolean(nullable: false),
                        PublishedProcedure_RID = c.Guid(),
                        Schema_RID = c.Guid(nullable: false),
                        ModUser_RID = c.Guid(),
                        SchemaSource_RID = c.Guid(nullable: false),
                        SchemaDestination_RID = c.Guid(),
                        SchemaUndoDestination_RID = c.Guid(),
                        Publish_RID = c.Guid(
                            annotations: new Dictionary<string, AnnotationValues>
                            {
                                { 
                                    "ForeignKey", 
                                    new AnnotationValues(oldValue: null, newValue: "Publish")
                                },
                            }),
                    })
                .PrimaryKey(t => t.Guid)
                .ForeignKey("dbo.md_PublishedProceduredv2", t => t.PublishedProcedure_RID)
                .ForeignKey("dbo.Schema_", t => t.Schema_RID)
                .ForeignKey("dbo.md_User", t => t.ModUser_RID)
                .ForeignKey("dbo.Schema_", t => t.SchemaSource_RID)
                .ForeignKey("dbo.Schema_", t => t.SchemaDestination_RID)
                .ForeignKey("dbo.Schema_", t => t.SchemaUndoDestination_RID)
                .ForeignKey("dbo.Publish", t => t.Publish_RID)
                .Index(t => t.PublishedProcedure_RID)
                .Index(t => t.Schema_RID)
                .Index(t => t.ModUser_RID)
                .Index(t => t.SchemaSource_RID)
                .Index(t => t.SchemaDestination_RID)
                .Index(t => t.SchemaUndoDestination_RID)
                .Index(t => t.Publish_RID);
            
            CreateTable(
                "dbo.md_PublishedProceduredv1",
                c => new
                    {
                        Guid = c.Guid(nullable: false),
                        ProcDescription = c.String(),
                        ProcServerProvider = c.String(maxLength: 100),
                        ProcText = c.String(maxLength: 100),
                        ProcTag = c.String(),
                        SchemaGuid = c.Guid(),
                        SchemaDestinationGuid = c.Guid(),
                        SchemaUndoDestinationGuid = c.Guid(),
                        ProcExecCode = c.String(),
                        VersionId = c.Guid(),
                        DebugMode = c.Boolean(nullable: false),
                        NewInstanceIsActive = c.Boolean(nullable: false, defaultValue: true),
                        UndoProcInstanceGuid = c.Guid(),
                        ProcIsActivity = c.Boolean(nullable: false),
                        ProcAvailableInMenu = c.Boolean(nullable: false),
                        ProcInstanceReferenceNumberRequired = c.Boolean(nullable: false),
                        ProcCanBeUndone = c.Boolean(nullable: false),
                        ProcCanBeFulfilled = c.Boolean(nullable: false),
                        ProcShowAlertOnSuccess = c.Boolean(nullable: false),
                        PublishedProcedure_RID = c.Guid(),
                        Schema_RID = c.Guid(nullable: false),
                        ModUser_RID = c.Guid(),
                        SchemaSource_RID = c.Guid(nullable: false),
                        SchemaDestination_RID = c.Guid(),
                        SchemaUndoDestination_RID = c.Guid(),
                        Publish_RID = c.Guid(
                            annotations: new Dictionary<string, AnnotationValues>
                            {
                                { 
                                    "ForeignKey", 
                                    new AnnotationValues(oldValue: null, newValue: "Publish")
                                },
                            }),
                    })
                .PrimaryKey(t => t.Guid)
                .ForeignKey("dbo.md_PublishedProceduredv1", t => t.PublishedProcedure_RID)
                .ForeignKey("dbo.Schema_", t => t.Schema_RID)
                .ForeignKey("dbo.md_User", t => t.ModUser_RID)
                .ForeignKey("dbo.Schema_", t => t.SchemaSource_RID)
                .ForeignKey("dbo.Schema_", t => t.SchemaDestination_RID)
                .ForeignKey("dbo.Schema_", t => t.SchemaUndoDestination_RID)
                .ForeignKey("dbo.Publish", t => t.Publish_RID)
                .Index(t => t.PublishedProcedure_RID)
                .Index(t => t.Schema_RID)
                .Index(t => t.ModUser_RID)
                .Index(t => t.SchemaSource_RID)
                .Index(t => t.SchemaDestination_RID)
                .Index(t => t.SchemaUndoDestination_RID)
                .Index(t => t.Publish_RID);
            
        }
        
        public override void Down()
        {
            DropForeignKey("dbo.md_PublishedProceduredv1", "Publish_RID", "dbo.Publish");
            DropForeignKey("dbo.md_PublishedProceduredv1", "SchemaUndoDestination_RID", "dbo.Schema_");
            DropForeignKey("dbo.md_PublishedProceduredv1", "SchemaDestination_RID", "dbo.Schema_");
            DropForeignKey("dbo.md_PublishedProceduredv1", "SchemaSource_RID", "dbo.Schema_");
            DropForeignKey("dbo.md_PublishedProceduredv1", "ModUser_RID", "dbo.md_User");
            DropForeignKey("dbo.md_PublishedProceduredv1", "Schema_RID", "dbo.Schema_");
            DropForeignKey("dbo.md_PublishedProceduredv1", "PublishedProcedure_RID", "dbo.md_PublishedProceduredv1");
            DropForeignKey("dbo.md_PublishedProceduredv2", "Publish_RID", "dbo.Publish");
            DropForeignKey("dbo.md_PublishedProceduredv2", "SchemaUndoDestination_RID", "dbo.Schema_");
            DropForeignKey("dbo.md_PublishedProceduredv2", "SchemaDestination_RID", "dbo.Schema_");
            DropForeignKey("dbo.md_PublishedProceduredv2", "SchemaSource_RID", "dbo.Schema_");
            DropForeignKey("dbo.md_PublishedProceduredv2", "ModUser_RID", "dbo.md_User");
            DropForeignKey("dbo.md_PublishedProceduredv2", "Schema_RID", "dbo.Schema_");
            DropForeignKey("dbo.md_PublishedProceduredv2", "PublishedProcedure_RID", "dbo.md_PublishedProceduredv2");
            DropForeignKey("dbo.PublishedProcedure", "Publish_RID", "dbo.Publish");
            DropForeignKey("dbo.PublishedProcedure", "UndoDestinationSchema_RID", "dbo.Schema_");
            DropForeignKey("dbo.PublishedProcedure", "DestinationSchema_RID", "dbo.Schema_");
            DropForeignKey("dbo.PublishedProcedure", "SourceSchema_RID", "dbo.Schema_");
            DropForeignKey("dbo.PublishedProcedure", "ModUser_RID", "dbo.md_User");
            DropForeignKey("dbo.PublishedProcedure", "Schema_RID", "dbo.Schema_");
            DropForeignKey("dbo.PublishedProcedure", "PublishedProcedure_RID", "dbo.PublishedProcedure");
            DropForeignKey("dbo.PublishedFormTemplate", "Publish_RID", "dbo.Publish");
            DropForeignKey("dbo.PublishedFormTemplate", "Activity_RID", "dbo.Activity");
            DropForeignKey("dbo.PublishedFormTemplate", "CreateUser_RID", "dbo.md_User");
            DropForeignKey("dbo.PublishedFormTemplate", "ModUser_RID", "dbo.md_User");
            DropForeignKey("dbo.PublishedFormTemplate", "Schema_RID", "dbo.Schema_");
            DropForeignKey("dbo.PublishedFormTemplate", "PublishedFormTemplate_RID", "dbo.PublishedFormTemplate");
            DropForeignKey("dbo.PublishedFormCached", "Publish_RID", "dbo.Publish");
            DropForeignKey("dbo.PublishedFormCached", "Activity_RID", "dbo.Activity");
            DropForeignKey("dbo.PublishedFormCached", "CreateUser_RID", "dbo.md_User");
            DropForeignKey("dbo.PublishedFormCached", "ModUser_RID", "dbo.md_User");
            DropForeignKey("dbo.PublishedFormCached", "Schema_RID", "dbo.Schema_");
            DropForeignKey("dbo.PublishedFormCached", "PublishedFormCached_RID", "dbo.PublishedFormCached");
            DropForeignKey("dbo.PublishedForm", "Publish_RID", "dbo.Publish");
            DropForeignKey("dbo.PublishedForm", "Activity_RID", "dbo.Activity");
            DropForeignKey("dbo.PublishedForm", "CreateUser_RID", "dbo.md_User");
            DropForeignKey("dbo.PublishedForm", "ModUser_RID", "dbo.md_User");
            DropForeignKey("dbo.PublishedForm", "Schema_RID", "dbo.Schema_");
            DropForeignKey("dbo.PublishedForm", "PublishedForm_RID", "dbo.PublishedForm");
            DropForeignKey("dbo.PublishedCall", "Publish_RID", "dbo.Publish");
            DropForeignKey("dbo.PublishedCall", "ParentCall_RID", "dbo.PublishedCall");
            DropForeignKey("dbo.PublishedCall", "Activity_RID", "dbo.Activity");
            DropForeignKey("dbo.PublishedCall", "ModUser_RID", "dbo.md_User");
            DropForeignKey("dbo.PublishedCall", "Schema_RID", "dbo.Schema_");
            DropForeignKey("dbo.PublishedCall", "PublishedCall_RID", "dbo.PublishedCall");
            DropForeignKey("dbo.PublishedCallTask", "Publish_RID", "dbo.Publish");
            DropForeignKey("dbo.PublishedCallTask", "ModUser_RID", "dbo.md_User");
            DropForeignKey("dbo.PublishedCallTask", "Schema_RID", "dbo.Schema_");
            DropIndex("dbo.md_PublishedProceduredv1", new[] { "Publish_RID" });
            DropIndex("dbo.md_PublishedProceduredv1", new[] { "SchemaUndoDestination_RID" });
            DropIndex("dbo.md_PublishedProceduredv1", new[] { "SchemaDestination_RID" });
            DropIndex("dbo.md_PublishedProceduredv1", new[] { "SchemaSource_RID" });
            DropIndex("dbo.md_PublishedProceduredv1", new[] { "ModUser_RID" });
            DropIndex("dbo.md_PublishedProceduredv1", new[] { "Schema_RID" });
            DropIndex("dbo.md_PublishedProceduredv1", new[] { "PublishedProcedure_RID" });
            DropIndex("dbo.md_PublishedProceduredv2", new[] { "Publish_RID" });
            DropIndex("dbo.md_PublishedProceduredv2", new[] { "SchemaUndoDestination_RID" });
            DropIndex("dbo.md_PublishedProceduredv2", new[] { "SchemaDestination_RID" });
            DropIndex("dbo.md_PublishedProceduredv2", new[] { "SchemaSource_RID" });
            DropIndex("dbo.md_PublishedProceduredv2", new[] { "ModUser_RID" });
            DropIndex("dbo.md_PublishedProceduredv2", new[] { "Schema_RID" });
            DropIndex("dbo.md_PublishedProceduredv2", new[] { "PublishedProcedure_RID" });
            DropIndex("dbo.PublishedProcedure", new[] { "Publish_RID" });
            DropIndex("dbo.PublishedProcedure", new[] { "UndoDestinationSchema_RID" });
            DropIndex("dbo.PublishedProcedure", new[] { "DestinationSchema_RID" });
            DropIndex("dbo.PublishedProcedure", new[] { "SourceSchema_RID" });
            DropIndex("dbo.PublishedProcedure", new[] { "ModUser_RID" });
            DropIndex("dbo.PublishedProcedure", new[] { "Schema_RID" });
            DropIndex("dbo.PublishedProcedure", new[] { "PublishedProcedure_RID" });
            DropIndex("dbo.PublishedFormTemplate", new[] { "Publish_RID" });
            DropIndex("dbo.PublishedFormTemplate", new[] { "Activity_RID" });
            DropIndex("dbo.PublishedFormTemplate", new[] { "CreateUser_RID" });
            DropIndex("dbo.PublishedFormTemplate", new[] { "ModUser_RID" });
            DropIndex("dbo.PublishedFormTemplate", new[] { "Schema_RID" });
            DropIndex("dbo.PublishedFormTemplate", new[] { "PublishedFormTemplate_RID" });
            DropIndex("dbo.PublishedFormCached", new[] { "Publish_RID" });
            DropIndex("dbo.PublishedFormCached", new[] { "Activity_RID" });
            DropIndex("dbo.PublishedFormCached", new[] { "CreateUser_RID" });
            DropIndex("dbo.PublishedFormCached", new[] { "ModUser_RID" });
            DropIndex("dbo.PublishedFormCached", new[] { "Schema_RID" });
            DropIndex("dbo.PublishedFormCached", new[] { "PublishedFormCached_RID" });
            DropIndex("dbo.PublishedForm", new[] { "Publish_RID" });
            DropIndex("dbo.PublishedForm", new[] { "Activity_RID" });
            DropIndex("dbo.PublishedForm", new[] { "CreateUser_RID" });
            DropIndex("dbo.PublishedForm", new[] { "ModUser_RID" });
            DropIndex("dbo.PublishedForm", new[] { "Schema_RID" });
            DropIndex("dbo.PublishedForm", new[] { "PublishedForm_RID" });
            DropIndex("dbo.PublishedCall", new[] { "Publish_RID" });
            DropIndex("dbo.PublishedCall", new[] { "ParentCall_RID" });
            DropIndex("dbo.PublishedCall", new[] { "Activity_RID" });
            DropIndex("dbo.PublishedCall", new[] { "ModUser_RID" });
            DropIndex("dbo.PublishedCall", new[] { "Schema_RID" });
            DropIndex("dbo.PublishedCall", new[] { "PublishedCall_RID" });
            DropIndex("dbo.PublishedCallTask", new[] { "Publish_RID" });
            DropIndex("dbo.PublishedCallTask", new[] { "ModUser_RID" });
            DropIndex("dbo.PublishedCallTask", new[] { "Schema_RID" });
            DropTable("dbo.md_PublishedProceduredv1",
                removedColumnAnnotations: new Dictionary<string, IDictionary<string, object>>
                {
                    {
                        "SchemaUndoDestinationGuid",
                        new Dictionary<string, object>
                        {
                            { "ForeignKey", "SchemaUndoDestination" },
                        }
                    },
                    {
                        "SchemaDestinationGuid",
                        new Dictionary<string, object>
                        {
                            { "ForeignKey", "SchemaDestination" },
                        }
                    },
                    {
                        "SchemaGuid",
                        new Dictionary<string, object>
                        {
                            { "ForeignKey", "Schema" },
                        }
                    },
                    {
                        "PublishedProcedure_RID",
                        new Dictionary<string, object>
                        {
                            { "ForeignKey", "PublishedProcedure" },
                        }
                    },
                });
            DropTable("dbo.md_PublishedProceduredv2",
                removedColumnAnnotations: new Dictionary<string, IDictionary<string, object>>
                {
                    {
                        "SchemaUndoDestinationGuid",
                        new Dictionary<string, object>
                        {
                            { "ForeignKey", "SchemaUndoDestination" },
                        }
                    },
                    {
                        "SchemaDestinationGuid",
                        new Dictionary<string, object>
                        {
                            { "ForeignKey", "SchemaDestination" },
                        }
                    },
                    {
                        "SchemaGuid",
                        new Dictionary<string, object>
                        {
                            { "ForeignKey", "Schema" },
                        }
                    },
                    {
                        "PublishedProcedure_RID",
                        new Dictionary<string, object>
                        {
                            { "ForeignKey", "PublishedProcedure" },
                        }
                    },
                });
            DropTable("dbo.PublishedProcedure",
                removedColumnAnnotations: new Dictionary<string, IDictionary<string, object>>
                {
                    {
                        "DestinationSchema_RID",
                        new Dictionary<string, object>
                        {
                            { "ForeignKey", "DestinationSchema" },
                        }
                    },
                    {
                        "SourceSchema_RID",
                        new Dictionary<string, object>
                        {
                            { "ForeignKey", "SourceSchema" },
                        }
                    },
                    {
                        "Schema_RID",
                        new Dictionary<string, object>
                        {
                            { "ForeignKey", "Schema" },
                        }
                    },
                    {
                        "PublishedProcedure_RID",
                        new Dictionary<string, object>
                        {
                            { "ForeignKey", "PublishedProcedure" },
                        }
                    },
                });
            DropTable("dbo.PublishedFormTemplate",
                removedColumnAnnotations: new Dictionary<string, IDictionary<string, object>>
                {
                    {
                        "Activity_RID",
                        new Dictionary<string, object>
                        {
                            { "ForeignKey", "Activity" },
                        }
                    },
                    {
                        "CreateUser_RID",
                        new Dictionary<string, object>
                        {
                            { "ForeignKey", "CreateUser" },
                        }
                    },
                    {
                        "Schema_RID",
                        new Dictionary<string, object>
                        {
                            { "ForeignKey", "Schema" },
                        }
                    },
                    {
                        "PublishedFormTemplate_RID",
                        new Dictionary<string, object>
                        {
                            { "ForeignKey", "PublishedFormTemplate" },
                        }
                    },
                });
            DropTable("dbo.PublishedFormCached",
                removedColumnAnnotations: new Dictionary<string, IDictionary<string, object>>
                {
                    {
                        "Activity_RID",
                        new Dictionary<string, object>
                        {
                            { "ForeignKey", "Activity" },
                        }
                    },
                    {
                        "CreateUser_RID",
                        new Dictionary<string, object>
                        {
                            { "ForeignKey", "CreateUser" },
                        }
                    },
                    {
                        "Schema_RID",
                        new Dictionary<string, object>
                        {
                            { "ForeignKey", "Schema" },
                        }
                    },
                    {
                        "PublishedFormCached_RID",
                        new Dictionary<string, object>
                        {
                            { "ForeignKey", "PublishedFormCached" },
                        }
                    },
                });
            DropTable("dbo.PublishedForm",
                removedColumnAnnotations: new Dictionary<string, IDictionary<string, object>>
                {
                    {
                        "Activity_RID",
                        new Dictionary<string, object>
                        {
                            { "ForeignKey", "Activity" },
                        }
                    },
                    {
                        "CreateUser_RID",
                        new Dictionary<string, object>
                        {
                            { "ForeignKey", "CreateUser" },
                        }
                    },
                    {
                        "Schema_RID",
                        new Dictionary<string, object>
                        {
                            { "ForeignKey", "Schema" },
                        }
                    },
                    {
                        "PublishedForm_RID",
                        new Dictionary<string, object>
                        {
                            { "ForeignKey", "PublishedForm" },
                        }
                    },
                });
            DropTable("dbo.PublishedCall",
                removedColumnAnnotations: new Dictionary<string, IDictionary<string, object>>
                {
                    {
                        "ParentCall_RID",
                        new Dictionary<string, object>
                        {
                            { "ForeignKey", "ParentCall" },
                        }
                    },
                    {
                        "Activity_RID",
                        new Dictionary<string, object>
                        {
                            { "ForeignKey", "Activity" },
                        }
                    },
                    {
                        "Schema_RID",
                        new Dictionary<string, object>
                        {
                            { "ForeignKey", "Schema" },
                        }
                    },
                    {
                        "PublishedCall_RID",
                        new Dictionary<string, object>
                        {
                            { "ForeignKey", "PublishedCall" },
                        }
                    },
                });
            DropTable("dbo.PublishedCallTask",
                removedColumnAnnotations: new Dictionary<string, IDictionary<string, object>>
                {
                    {
                        "Schema_RID",
                        new Dictionary<string, object>
                        {
                            { "ForeignKey", "Schema" },
                        }
                    },
                });
        }
    }
}
