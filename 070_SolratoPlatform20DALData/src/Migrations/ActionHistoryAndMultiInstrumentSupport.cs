namespace Solrato.Platform20.DAL.Data.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public partial class ActionHistoryAndMultiInstrumentSupport : DbMigration
    {
        public override void Up()
        {
            CreateTable(
                "dbo.ActionHistoryAllowedClientVersion",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        ActionHistory_Id = c.Guid(nullable: false),
                        MajorVersion = c.Short(nullable: false),
                        MinorVersion = c.Byte(nullable: false),
                        SoftwareName = c.String(nullable: false, maxLength: 50),
                        LastSeenDateTimeOffset = c.DateTimeOffset(nullable: false, precision: 7),
                        InstrumentType = c.String(nullable: false, maxLength: 200),
                    })
                .PrimaryKey(t => t.Id);
            
            CreateTable(
                "dbo.ActionHistoryEvaluation",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        ActionHistory_Id = c.Guid(nullable: false),
                        AnalysisLifetimeSignature = c.Int(nullable: false),
                        EvaluationGuid = c.Guid(nullable: false),
                        DraftComment = c.String(nullable: false, maxLength: 100),
                        OriginalVersion = c.Byte(nullable: false),
                        CreationDateTime = c.DateTimeOffset(nullable: false, precision: 7),
                        EvaluationContext = c.Int(nullable: false),
                        FunctionId = c.String(maxLength: 2000),
                        UserName = c.String(maxLength: 200),
                        SigningUserGuid = c.Guid(),
                        SigningMeaning = c.String(maxLength: 2000),
                        SigningDate = c.String(maxLength: 200),
                        EvaluationChecksum = c.Guid(),
                        FormType = c.String(maxLength: 2000),
                        FormChecksum = c.Guid(),
                        RepresentativeSensorgram = c.String(maxLength: 200),
                        IsCurrentCopyTemplate = c.Boolean(nullable: false),
                        IsExportTemplate = c.Boolean(nullable: false),
                        IsChecksumOK = c.Boolean(),
                        ParentEvaluationId = c.Guid(),
                        SignatureId = c.Guid(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Signature", t => t.SignatureId)
                .Index(t => t.SignatureId);
            
            CreateTable(
                "dbo.Signature",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        Password = c.String(nullable: false, maxLength: 100),
                        SeqNo = c.Int(),
                        Meaning = c.Byte(nullable: false),
                        CreationDateTime = c.DateTimeOffset(nullable: false, precision: 7),
                        SignedById = c.Guid(nullable: false),
                        SignatureId = c.Guid(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Signatures", t => t.SignatureId, cascadeDelete: true)
                .ForeignKey("dbo.SOLRATOUSER", t => t.SignedById, cascadeDelete: true)
                .Index(t => t.SignatureId)
                .Index(t => t.SignedById);
            
            CreateTable(
                "dbo.Signatures",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        Description = c.String(maxLength: 1000),
                        NumberOfSigners = c.Byte(nullable: false),
                        NumberOfGroupsNeeded = c.Byte(nullable: false),
                        Meaning = c.Byte(nullable: false),
                        CreationDateTime = c.DateTimeOffset(nullable: false, precision: 7),
                        GroupId = c.Guid(nullable: false),
                        OwnerId = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => t.Id);
            
            CreateTable(
                "dbo.ActionHistoryFilter",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        ActionHistory_Id = c.Guid(nullable: false),
                        FilterType = c.Int(nullable: false),
                        Description = c.String(nullable: false, maxLength: 200),
                        CreationDateTime = c.DateTimeOffset(nullable: false, precision: 7),
                        UserId = c.Guid(nullable: false),
                        SettingsVersion = c.Int(nullable: false),
                        XmlData = c.String(nullable: false, storeType: "xml"),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.SOLRATOUSER", t => t.UserId, cascadeDelete: true)
                .Index(t => t.UserId);
            
            CreateTable(
                "dbo.ActionHistoryRun",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        ActionHistory_Id = c.Guid(nullable: false),
                        RunName = c.String(nullable: false, maxLength: 100),
                        CreationDateTime = c.DateTimeOffset(nullable: false, precision: 7),
                        UserId = c.Guid(nullable: false),
                        InstrumentType = c.Byte(nullable: false),
                        RunPhase = c.Int(nullable: false),
                        LastSelectedMethodTemplateGroup = c.Guid(),
                        LastSelectedIOSEvaluationFunctionName = c.String(maxLength: 200),
                        LastSelectedMethodTemplateDataRowLifetimeSignature = c.Guid(),
                        LastSelectedMethodId = c.String(maxLength: 2000),
                        LastSelectedChipId = c.Guid(),
                        LastInstrumentId = c.Guid(),
                        LastInstrumentVersion = c.Int(),
                        LastRunType = c.Int(),
                        ExpectedAcquisitionTime = c.Int(),
                        ExecutedAcquisitionTime = c.Int(),
                        Reference_Frc_Id = c.Int(),
                        Reference_SampleId = c.String(maxLength: 200),
                        ActivityHistoryId = c.Int(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.ACTIVITYHISTORY", t => t.ActivityHistoryId)
                .Index(t => t.ActivityHistoryId);
            
            CreateTable(
                "dbo.ActionHistoryIgnoredReminder",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        ActionHistory_Id = c.Guid(nullable: false),
                        ReminderId = c.String(nullable: false, maxLength: 200),
                        CreationDateTime = c.DateTimeOffset(nullable: false, precision: 7),
                        UserId = c.Guid(nullable: false),
                        CreationLevel = c.Int(nullable: false),
                        UsageCount = c.Int(nullable: false),
                        MaxUsageCount = c.Int(nullable: false),
                        TimeoutSecs = c.Short(nullable: false),
                        SignatureConfigId = c.Guid(),
                    })
                .PrimaryKey(t => t.Id);
            
            CreateTable(
                "dbo.CHIP",
                c => new
                    {
                        ChipId = c.Guid(nullable: false),
                        ChipVersion = c.Int(nullable: false),
                        ArrayFormatId = c.String(nullable: false, maxLength: 200),
                        CreationDateTime = c.DateTimeOffset(nullable: false, precision: 7),
                        CreationProcedureId = c.String(maxLength: 200),
                        CreatorUserId = c.Guid(),
                        CreationInstrumentId = c.Guid(),
                        CreationInstrumentVersion = c.Int(),
                        IsBuffer = c.Boolean(nullable: false),
                        IsDummy = c.Boolean(nullable: false),
                        IsLocked = c.Boolean(nullable: false),
                        BufferContainerID = c.Guid(),
                        SplitFromChipId = c.Guid(),
                        SplitFromChipVersion = c.Int(),
                    })
                .PrimaryKey(t => new { t.ChipId, t.ChipVersion });
            
            CreateTable(
                "dbo.INSTRUMENT",
                c => new
                    {
                        InstrumentId = c.Guid(nullable: false),
                        InstrumentVersion = c.Int(nullable: false),
                        InstrumentType = c.Int(nullable: false),
                        InstrumentName = c.String(nullable: false, maxLength: 200),
                        IsSinglePipetting = c.Boolean(nullable: false),
                        IsMultiCycle = c.Boolean(nullable: false),
                        IsBarcodeSupported = c.Boolean(nullable: false),
                        IsMethodWriter = c.Boolean(nullable: false),
                        IsSplit = c.Boolean(nullable: false),
                        IsReferenceFlowCell = c.Boolean(nullable: false),
                        IsBackup = c.Boolean(nullable: false),
                        IncludeBackup = c.Boolean(nullable: false),
                        IncludeSystemUsage = c.Boolean(nullable: false),
                        HasFractionCollector = c.Boolean(nullable: false),
                        RunTypeId = c.Int(nullable: false),
                        RunFinishedAfterLastFractionCollected = c.Boolean(nullable: false),
                        CreationDateTime = c.DateTimeOffset(nullable: false, precision: 7),
                        DefaultSpottingDirectionLeftToRight = c.Boolean(nullable: false),
                        DefaultSpottingOrderLeftToRight = c.Boolean(nullable: false),
                        AcquisitionRate = c.Single(nullable: false),
                        DefaultMatchingSpanSizeFactor = c.Double(nullable: false),
                        DefaultMaxMatchingCurveDataPoints = c.Int(nullable: false),
                        MethodSVNPath = c.String(maxLength: 500),
                        IsDummy = c.Boolean(nullable: false),
                        ValidationState = c.Int(nullable: false),
                        EventTypeChangedMask = c.Long(nullable: false),
                        IsTestInstrument = c.Boolean(nullable: false),
                        BSW = c.Boolean(nullable: false),
                        IsImported = c.Boolean(nullable: false),
                        CHIPID = c.Guid(),
                        CHIPVERSION = c.Int(),
                    })
                .PrimaryKey(t => new { t.InstrumentId, t.InstrumentVersion })
                .ForeignKey("dbo.RUNTYPE", t => t.RunTypeId)
                .ForeignKey("dbo.CHIP", t => new { t.CHIPID, t.CHIPVERSION })
                .Index(t => t.RunTypeId)
                .Index(t => new { t.CHIPID, t.CHIPVERSION });
            
            CreateTable(
                "dbo.ActionHistoryUserDefined",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Name = c.String(nullable: false, maxLength: 200),
                        InstrumentId = c.Guid(nullable: false),
                        Value = c.String(nullable: false),
                        CreationDateTime = c.DateTimeOffset(nullable: false, precision: 7),
                        ChipId = c.Guid(),
                        ChipVersion = c.Int(),
                        InstrumentVersion = c.Int(),
                        DisplayOrder = c.Short(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.CHIP", t => new { t.ChipId, t.ChipVersion })
                .ForeignKey("dbo.INSTRUMENT", t => new { t.InstrumentId, t.InstrumentVersion })
                .Index(t => new { t.ChipId, t.ChipVersion })
                .Index(t => new { t.InstrumentId, t.InstrumentVersion });
            
            CreateTable(
                "dbo.ReferenceFlowCellMapping",
                c => new
                    {
                        CycleId = c.Int(nullable: false),
                        ReferenceFlowCell = c.Int(nullable: false),
                        UsedFlowCell = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new { t.CycleId, t.ReferenceFlowCell, t.UsedFlowCell })
                .ForeignKey("dbo.CYCLE", t => t.CycleId, cascadeDelete: true)
                .Index(t => t.CycleId);
            
            CreateTable(
                "dbo.InstrumentTypeMethodTemplate",
                c => new
                    {
                        MethodTemplateId = c.Guid(nullable: false),
                        InstrumentType = c.Byte(nullable: false),
                    })
                .PrimaryKey(t => new { t.MethodTemplateId, t.InstrumentType })
                .ForeignKey("dbo.METHODTEMPLATE", t => t.MethodTemplateId, cascadeDelete: true)
                .Index(t => t.MethodTemplateId);
            
            CreateTable(
                "dbo.InstrumentTypeMethodTemplateVersion",
                c => new
                    {
                        MethodTemplateVersionId = c.Guid(nullable: false),
                        InstrumentType = c.Byte(nullable: false),
                    })
                .PrimaryKey(t => new { t.MethodTemplateVersionId, t.InstrumentType })
                .ForeignKey("dbo.MethodTemplateVersion", t => t.MethodTemplateVersionId, cascadeDelete: true)
                .Index(t => t.MethodTemplateVersionId);
            
            CreateTable(
                "dbo.SignatureConfig",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        GroupId = c.String(maxLength: 100),
                        MeaningMask = c.Int(nullable: false),
                        NumberOfSigners = c.Byte(nullable: false),
                        NumberOfGroupsNeeded = c.Byte(nullable: false),
                        AllowAuthorSigds = c.Boolean(nullable: false),
                        SignatureConfigId = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.SignaturesConfig", t => t.SignatureConfigId, cascadeDelete: true)
                .Index(t => t.SignatureConfigId);
            
            CreateTable(
                "dbo.SignaturesConfig",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        TypeOfRequest = c.Byte(nullable: false),
                        Meaning = c.Byte(nullable: false),
                        IsDefault = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.Id);
            
            CreateTable(
                "dbo.InstrumentTypeSolratoUser",
                c => new
                    {
                        UserId = c.Guid(nullable: false),
                        InstrumentType = c.Byte(nullable: false),
                    })
                .PrimaryKey(t => new { t.UserId, t.InstrumentType })
                .ForeignKey("dbo.SOLRATOUSER", t => t.UserId, cascadeDelete: true)
                .Index(t => t.UserId);
            
            CreateTable(
                "dbo.ActionHistoryEvaluationTemplate",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        ActionHistory_Id = c.Guid(nullable: false),
                        AnalysisLifetimeSignature = c.Int(nullable: false),
                        EvaluationGuid = c.Guid(nullable: false),
                        OriginalVersion = c.Byte(nullable: false),
                        CreationDateTime = c.DateTimeOffset(nullable: false, precision: 7),
                        EvaluationContext = c.Int(nullable: false),
                        FunctionId = c.String(maxLength: 2000),
                        UserName = c.String(maxLength: 200),
                        SigningUserGuid = c.Guid(),
                        SigningMeaning = c.String(maxLength: 2000),
                        SigningDate = c.String(maxLength: 200),
                        FormType = c.String(maxLength: 2000),
                        FormChecksum = c.Guid(),
                        IsCurrentCopyTemplate = c.Boolean(nullable: false),
                        IsExportTemplate = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.Id);
            
            CreateTable(
                "dbo.ActionHistoryFolder",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        ActionHistory_Id = c.Guid(nullable: false),
                        FolderType = c.Int(nullable: false),
                        Name = c.String(nullable: false, maxLength: 100),
                        CreationDateTime = c.DateTimeOffset(nullable: false, precision: 7),
                        GroupId = c.Guid(nullable: false),
                        OwnerId = c.Guid(nullable: false),
                        Description = c.String(maxLength: 200),
                        RowGuid = c.Guid(nullable: false),
                        ParentRowGuid = c.Guid(),
                        FolderId = c.Guid(nullable: false),
                        ParentFolderId = c.String(maxLength: 200),
                        ChildFolderIds = c.String(maxLength: 2000),
                        ItemIds = c.String(maxLength: 2000),
                    })
                .PrimaryKey(t => t.Id);
            
            CreateTable(
                "dbo.ActionHistoryMethodTemplate",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        ActionHistory_Id = c.Guid(nullable: false),
                        AnalysisLifetimeSignature = c.Int(nullable: false),
                        MethodTemplateGuid = c.Guid(nullable: false),
                        OriginalVersion = c.Byte(nullable: false),
                        SavingType = c.Byte(nullable: false),
                        CreationDateTime = c.DateTimeOffset(nullable: false, precision: 7),
                        UserName = c.String(maxLength: 200),
                        SigningUserGuid = c.Guid(),
                        SigningMeaning = c.String(maxLength: 2000),
                        SigningDate = c.String(maxLength: 200),
                        FormType = c.String(maxLength: 2000),
                        FormChecksum = c.Guid(),
                        RepresentativeSensorgram = c.String(maxLength: 200),
                        IsCurrentCopyTemplate = c.Boolean(nullable: false),
                        IsExportTemplate = c.Boolean(nullable: false),
                        ParentMethodTemplateId = c.Guid(),
                    })
                .PrimaryKey(t => t.Id);
            
            CreateTable(
                "dbo.ActionHistoryPublishedProcedure",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        ActionHistory_Id = c.Guid(nullable: false),
                        AnalysisLifetimeSignature = c.Int(nullable: false),
                        ProcedureGuid = c.Guid(nullable: false),
                        OriginalVersion = c.Byte(nullable: false),
                        PublishedVersion = c.Int(),
                        CreationDateTime = c.DateTimeOffset(nullable: false, precision: 7),
                        UserName = c.String(maxLength: 200),
                        SigningUserGuid = c.Guid(),
                        SigningMeaning = c.String(maxLength: 2000),
                        SigningDate = c.String(maxLength: 200),
                        IsCurrentCopyProcedure = c.Boolean(nullable: false),
                        OfficialInformation_ReleaseDate = c.String(),
                        OfficialInformation_OfficialUrl = c.String(),
                        ShortDescription_TitleBar = c.Boolean(),
                        ShortDescription_StatusBar = c.Boolean(),
                        ShortDescription_StartScreen = c.Guid(),
                        SignatureId = c.Guid(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Signature", t => t.SignatureId)
                .Index(t => t.SignatureId);
            
            CreateTable(
                "dbo.ActionHistorySignaturesConfig",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        ActionHistory_Id = c.Guid(nullable: false),
                        ConfigGuid = c.Guid(nullable: false),
                        TypeOfRequest = c.Byte(nullable: false),
                        GroupId = c.String(nullable: false, maxLength: 100),
                        UserName = c.String(nullable: false, maxLength: 1000),
                        Meaning = c.Byte(nullable: false),
                        CreationDateTime = c.DateTimeOffset(nullable: false, precision: 7),
                    })
                .PrimaryKey(t => t.Id);
            
            CreateTable(
                "dbo.ActionHistoryUser",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        ActionHistory_Id = c.Guid(nullable: false),
                        Action = c.Byte(nullable: false),
                        LevelMask = c.Short(nullable: false),
                        CreationDateTime = c.DateTimeOffset(nullable: false, precision: 7),
                        UserName = c.String(nullable: false, maxLength: 200),
                        OperatorName = c.String(nullable: false, maxLength: 200),
                    })
                .PrimaryKey(t => t.Id);
            
            CreateTable(
                "dbo.ImmobilizationCheckpoint",
                c => new
                    {
                        ImmobilizationCheckpointId = c.Guid(nullable: false),
                        IsReferenceCheckpoint = c.Boolean(nullable: false),
                        SpotCount = c.Byte(nullable: false),
                        ChipId = c.Guid(),
                        CreationTick = c.Int(),
                    })
                .PrimaryKey(t => t.ImmobilizationCheckpointId);
            
            CreateTable(
                "dbo.ImmobilizationCheckpointSpot",
                c => new
                    {
                        ImmobilizationCheckpointSpotId = c.Guid(nullable: false),
                        MeasurementIndex = c.Short(nullable: false),
                        Index = c.Short(nullable: false),
                        IsReferenceSpot = c.Boolean(nullable: false),
                        Mask = c.Boolean(nullable: false),
                        ReferenceSpotUsingFlowCell = c.Double(),
                        ReferenceSpotIndex = c.Double(),
                        DerivedReferenceSpotIndex = c.Double(),
                        Invalid = c.Boolean(nullable: false),
                        ImmobilizationCheckpointId = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => t.ImmobilizationCheckpointSpotId)
                .ForeignKey("dbo.ImmobilizationCheckpoint", t => t.ImmobilizationCheckpointId, cascadeDelete: true)
                .Index(t => t.ImmobilizationCheckpointId);
            
            CreateTable(
                "dbo.AuditTrailToEvaluationMap",
                c => new
                    {
                        AuditTrailEntryId = c.Guid(nullable: false),
                        EvaluationId = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => new { t.AuditTrailEntryId, t.EvaluationId })
                .ForeignKey("dbo.AuditTrailEntry", t => t.AuditTrailEntryId)
                .ForeignKey("dbo.EvaluationData", t => t.EvaluationId)
                .Index(t => t.AuditTrailEntryId)
                .Index(t => t.EvaluationId);
            
            CreateTable(
                "dbo.SignatureConfigSolratoUsers",
                c => new
                    {
                        SignatureConfig_Id = c.Guid(nullable: false),
                        SolratoUser_UserId = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => new { t.SignatureConfig_Id, t.SolratoUser_UserId })
                .ForeignKey("dbo.SignatureConfig", t => t.SignatureConfig_Id)
                .ForeignKey("dbo.SOLRATOUSER", t => t.SolratoUser_UserId)
                .Index(t => t.SignatureConfig_Id)
                .Index(t => t.SolratoUser_UserId);
            
            AddColumn("dbo.ACTIVITYHISTORY", "IsImported", c => c.Boolean(nullable: false));
            AddColumn("dbo.ACTIVITYHISTORY", "CHIPID", c => c.Guid());
            AddColumn("dbo.ACTIVITYHISTORY", "CHIPVERSION", c => c.Int());
            AddColumn("dbo.ACTIVITYHISTORY", "NewChipId", c => c.Guid());
            AddColumn("dbo.ACTIVITYHISTORY", "NewChipVersion", c => c.Int());
            AddColumn("dbo.EvaluationData", "VersionDraftComment", c => c.String());
            AddColumn("dbo.EVALUATION", "IsImported", c => c.Boolean(nullable: false));
            AddColumn("dbo.EVALUATIONTEMPLATE", "IsImported", c => c.Boolean(nullable: false));
            AddColumn("dbo.METHODTEMPLATE", "IsImported", c => c.Boolean(nullable: false));
            AddColumn("dbo.INJECTDATA", "ConcentrationUnit", c => c.Int(nullable: false));
            AlterColumn("dbo.ACTIVITYHISTORY", "NAME", c => c.String(maxLength: 100));
            CreateIndex("dbo.ACTIVITYHISTORY", new[] { "CHIPID", "CHIPVERSION" });
            CreateIndex("dbo.ACTIVITYHISTORY", new[] { "NewChipId", "NewChipVersion" });
            AddForeignKey("dbo.ACTIVITYHISTORY", new[] { "CHIPID", "CHIPVERSION" }, "dbo.CHIP", new[] { "ChipId", "ChipVersion" });
            AddForeignKey("dbo.ACTIVITYHISTORY", new[] { "NewChipId", "NewChipVersion" }, "dbo.CHIP", new[] { "ChipId", "ChipVersion" });
            DropColumn("dbo.AuditTrailEntry", "Comment");
            AddColumn("dbo.BULK_INJECTDATA", "ConcentrationUnit", c => c.Int(nullable: false));
            Sql(Solrato.Platform20.DAL.Data.Migrations.SQL_Scripts.SqlResourceFiles.GetSqlForMigration("202002110824033_ActionHistory"));
            DropColumn("dbo.RUN", "CONCENTRATIONUNITTYPE");
            Sql(Solrato.Platform20.DAL.Data.Migrations.SQL_Scripts.SqlResourceFiles.GetSqlForMigration("202010061344161_MultiInstrumentTypeSupport"));
            Sql(Solrato.Platform20.DAL.Data.Migrations.SQL_Scripts.SqlResourceFiles.GetSqlForMigration("202012021013112_MultiInstrument2"));
        }
    }
}
