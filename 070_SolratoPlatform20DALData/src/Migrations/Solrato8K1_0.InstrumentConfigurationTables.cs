namespace Solrato.Platform20.DAL.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Data.SqlTypes;

    [System.CodeDom.Compiler.GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class Solrato8K1_0 : DbMigration, IMigrationMetadata
    {
        public override void Down()
        {
            DropForeignKey("dbo.ApplicationProperties", "ApplicationId", "dbo.Applications");
            DropForeignKey("dbo.ApplicationProperties", "PropertyId", "dbo.Properties");
            DropForeignKey("dbo.ApplicationProperties", "ResourceId", "dbo.Resources");
            DropForeignKey("dbo.ApplicationResources", "ApplicationId", "dbo.Applications");
            DropForeignKey("dbo.ApplicationResources", "PropertyId", "dbo.Properties");
            DropForeignKey("dbo.ApplicationResources", "ResourceId", "dbo.Resources");
            DropForeignKey("dbo.Applications", "VersionId", "dbo.Versions");
            DropForeignKey("dbo.Applications", "ProductSpecId", "dbo.ProductSpec");
            DropForeignKey("dbo.Applications", "ApplicationSpecId", "dbo.ApplicationSpecs");
            DropForeignKey("dbo.Applications", "CategoryId", "dbo.Categories");
            DropForeignKey("dbo.ApplicationSpecSections", "ApplicationSpecId", "dbo.ApplicationSpecs");
            DropForeignKey("dbo.ApplicationSpecSectionProperties", "ApplicationSpecSectionId", "dbo.ApplicationSpecSections");
            DropForeignKey("dbo.ApplicationSpecSectionProperties", "PropertyId", "dbo.Properties");
            DropForeignKey("dbo.Properties", "ParentId", "dbo.Properties");
            DropForeignKey("dbo.Categories", "ParentId", "dbo.Categories");
            DropForeignKey("dbo.CategorySubCategories", "CategoryId", "dbo.Categories");
            DropForeignKey("dbo.CategorySubCategories", "SubCategoryId", "dbo.Categories");
            DropForeignKey("dbo.CategorySubCategories", "ParentCategoryId", "dbo.Categories");
            DropForeignKey("dbo.SampleContainerListFileItems", "SampleContainerListFileId", "dbo.SampleContainerListFiles");
            DropForeignKey("dbo.SampleContainerGroupItems", "SampleContainerGroupId", "dbo.SampleContainerGroups");
            DropForeignKey("dbo.SampleContainerGroups", "SampleContainerListFileId", "dbo.SampleContainerListFiles");
            DropForeignKey("dbo.FluidicsVolumes", "FluidicsId", "dbo.VolumeProfiles");
            DropForeignKey("dbo.RunOptions", "OligoExtClampConcentrationId", "dbo.Metadata");
            DropForeignKey("dbo.RunOptions", "OligoExtClampType", "dbo.Metadata");
            DropForeignKey("dbo.RunOptions", "OligoExtCompetitorId", "dbo.Metadata");
            DropForeignKey("dbo.RunOptions", "OligoExtCompetitorConcentrationId", "dbo.Metadata");
            DropForeignKey("dbo.RunOptions", "OligoExtLigandId", "dbo.Metadata");
            DropForeignKey("dbo.RunOptions", "OligoExtLigandConcentrationId", "dbo.Metadata");
            DropForeignKey("dbo.RunOptions", "SurfaceStabilizationBufferId", "dbo.Metadata");
            DropForeignKey("dbo.RunOptions", "SurfaceStabilizationProteinId", "dbo.Metadata");
            DropForeignKey("dbo.TemperatureProfiles", "TemperatureProfileId", "dbo.VolumeProfiles");
            DropForeignKey("dbo.TemperatureVolumes", "TemperatureId", "dbo.TemperatureProfiles");
            DropForeignKey("dbo.DockingProfiles", "DockingProfileId", "dbo.VolumeProfiles");
            DropForeignKey("dbo.SensorChipProfiles", "SensorChipProfileId", "dbo.VolumeProfiles");
            DropForeignKey("dbo.SensorChips", "SensorChipId", "dbo.SensorChipProfiles");
            DropForeignKey("dbo.WashingProfiles", "WashingProfileId", "dbo.VolumeProfiles");
            DropForeignKey("dbo.WashingVolumes", "WashingProfileId", "dbo.WashingProfiles");
            DropForeignKey("dbo.StorageProfiles", "StorageProfileId", "dbo.VolumeProfiles");
            DropForeignKey("dbo.StorageVolumes", "StorageProfileId", "dbo.StorageProfiles");
            DropForeignKey("dbo.SystemInfoItems", "SystemInfoId", "dbo.SystemInfoGroups");
            DropForeignKey("dbo.BaseSystemInfos", "SystemInfoId", "dbo.SystemInfos");
            DropForeignKey("dbo.Configuration8Ks", "RemoteWSConnectionId", "dbo.RemoteWSConnections");
            DropForeignKey("dbo.Configuration8Ks", "ConfigurationRootId", "dbo.ConfigurationRoots");
            DropForeignKey("dbo.Configuration8Ks", "SystemInfoId", "dbo.SystemInfos");
            DropForeignKey("dbo.Configuration8Ks", "DealerConfigSystemInfoId", "dbo.DealerConfigSystemInfos");
            DropForeignKey("dbo.DealerConfigSystemInfos", "DealerConfigParamId", "dbo.DealerConfigParams");
            DropForeignKey("dbo.Configuration8Ks", "ComputerInfoId", "dbo.ComputerInfos");
            DropForeignKey("dbo.Configuration8Ks", "CleanTipSolutionReservoirConcentrationId", "dbo.CleaningSolutionProfiles");
            DropForeignKey("dbo.Configuration8Ks", "CleanTipSolutionDilutedConcentrationsId", "dbo.CleaningSolutionDilutedConcentrations");
            DropForeignKey("dbo.Configuration8Ks", "SystemCleanTipSolutionId", "dbo.SystemCleanTipSolutions");
            DropForeignKey("dbo.BaseSystemInfos", "ConfigurationId", "dbo.Configuration8Ks");
            DropForeignKey("dbo.DilutedSystemCleanTipSolutions", "PreparationVolumeId", "dbo.CleaningSolutionDilutedConcentrations");
            DropForeignKey("dbo.SystemCleanTipSolutions", "DilutedSystemCleanTipSolutionsId", "dbo.DilutedSystemCleanTipSolutions");
            DropForeignKey("dbo.SystemCleanTipSolutions", "PreparationVolumeId", "dbo.CleaningSolutionDilutedConcentrations");
            DropForeignKey("dbo.DilutedSystemCleanTipSolutions", "AdditivesVolumeId", "dbo.CleaningSolutionDilutedConcentrations");
            DropForeignKey("dbo.SystemCleanTipSolutions", "AdditivesVolumeId", "dbo.CleaningSolutionDilutedConcentrations");
            DropForeignKey("dbo.DilutedSystemCleanTipSolutions", "CleaningConcentrationId", "dbo.CleaningSolutionProfiles");
            DropForeignKey("dbo.DilutedSystemCleanTipSolutions", "WaterId", "dbo.CleaningSolutionProfiles");
            DropForeignKey("dbo.DilutedSystemCleanTipSolutions", "BleachId", "dbo.CleaningSolutionProfiles");
            DropForeignKey("dbo.SystemCleanTipSolutions", "CleaningConcentrationId", "dbo.CleaningSolutionProfiles");
            DropForeignKey("dbo.SystemCleanTipSolutions", "WaterId", "dbo.CleaningSolutionProfiles");
            DropForeignKey("dbo.SystemCleanTipSolutions", "BleachId", "dbo.CleaningSolutionProfiles");
            DropIndex("dbo.ApplicationProperties", new[] { "ApplicationId" });
            DropIndex("dbo.ApplicationProperties", new[] { "PropertyId" });
            DropIndex("dbo.ApplicationProperties", new[] { "ResourceId" });
            DropIndex("dbo.ApplicationResources", new[] { "ApplicationId" });
            DropIndex("dbo.ApplicationResources", new[] { "PropertyId" });
            DropIndex("dbo.ApplicationResources", new[] { "ResourceId" });
            DropIndex("dbo.Applications", "IDX_APP_SPEC_ID");
            DropIndex("dbo.Applications", "IDX_CATEGORY_ID");
            DropIndex("dbo.Applications", "IDX_PRODUCT_SPEC_ID");
            DropIndex("dbo.Applications", "IDX_VERSION_ID_APPLICATION_ACTIVE");
            DropIndex("dbo.ApplicationSpecSections", "IDX_APPSPEC_ID");
            DropIndex("dbo.ApplicationSpecSections", "IDX_RESOURCE_ID");
            DropIndex("dbo.ApplicationSpecSectionProperties", "IDX_APPSPECSECTION_ID");
            DropIndex("dbo.ApplicationSpecSectionProperties", "IDX_PROPERTY_ID");
            DropIndex("dbo.Properties", new[] { "ParentId" });
            DropIndex("dbo.Categories", "IDX_PARENT_ID");
            DropIndex("dbo.CategorySubCategories", "IDX_CATEGORY_ID");
            DropIndex("dbo.CategorySubCategories", "IDX_SUBCATEGORY_ID");
            DropIndex("dbo.CategorySubCategories", "IDX_PARENTCATEGORY_ID");
            DropIndex("dbo.SampleContainerListFileItems", "IDX_SAMPLECONTAINERLISTFILE_ID");
            DropIndex("dbo.SampleContainerGroupItems", "IDX_SAMPLECONTAINERGROUP_ID");
            DropIndex("dbo.SampleContainerGroups", "IDX_SAMPLECONTAINERLISTFILE_ID");
            DropIndex("dbo.FluidicsVolumes", "IDX_Fluidic_ID");
            DropIndex("dbo.RunOptions", "IDX_OLIGOEXTCLAMPCONCENTRATION_RUNOPTION");
            DropIndex("dbo.RunOptions", "IDX_OLIGOEXTCLAMPTYPE_RUNOPTION");
            DropIndex("dbo.RunOptions", "IDX_OLIGOEXTCOMPETITOR_RUNOPTION");
            DropIndex("dbo.RunOptions", "IDX_OLIGOEXTCOMPETITORCONCENTRATION_RUNOPTION");
            DropIndex("dbo.RunOptions", "IDX_OLIGOEXTLIGAND_RUNOPTION");
            DropIndex("dbo.RunOptions", "IDX_OLIGOEXTLIGANDCONCENTRATION_RUNOPTION");
            DropIndex("dbo.RunOptions", "IDX_SURFACESTABILIZATIONBUFFER_RUNOPTION");
            DropIndex("dbo.RunOptions", "IDX_SURFACESTABILIZATION_RUNOPTION");
            DropIndex("dbo.TemperatureProfiles", "IDX_Temp_ID");
            DropIndex("dbo.DockingProfiles", new[] { "DockingProfileId" });
            DropIndex("dbo.SensorChipProfiles", new[] { "SensorChipProfileId" });
            DropIndex("dbo.SensorChips", "IDX_SensorChip_ID");
            DropIndex("dbo.WashingProfiles", "IDX_Washing_ID");
            DropIndex("dbo.WashingVolumes", "IDX_Washing_ID");
            DropIndex("dbo.StorageProfiles", "IDX_Storage_ID");
            DropIndex("dbo.StorageVolumes", "IDX_Storage_ID");
            DropIndex("dbo.SystemInfoItems", new[] { "SystemInfoId" });
            DropIndex("dbo.BaseSystemInfos", "IDX_SYSTEMINFOID");
            DropIndex("dbo.Configuration8Ks", "IDX_REMOTEWSCONNECTION_ID");
            DropIndex("dbo.Configuration8Ks", "IDX_CONFIGURATIONROOT_ID");
            DropIndex("dbo.Configuration8Ks", "IDX_SYSTEMINFOID");
            DropIndex("dbo.Configuration8Ks", new[] { "DealerConfigSystemInfoId" });
            DropIndex("dbo.DealerConfigSystemInfos", new[] { "DealerConfigParamId" });
            DropIndex("dbo.Configuration8Ks", "IDX_COMPUTERINFO_ID");
            DropIndex("dbo.Configuration8Ks", "IDX_CLEANINGPROFILESYSCONCENTRATION_ID");
            DropIndex("dbo.Configuration8Ks", "IDX_CLEANINGPROFILESYSDILUTEDCONCENTRATION_ID");
            DropIndex("dbo.Configuration8Ks", new[] { "SystemCleanTipSolutionId" });
            DropIndex("dbo.BaseSystemInfos", "IDX_CONFIGURATIONID");
            DropIndex("dbo.DilutedSystemCleanTipSolutions", "IDX_CLEANINGCONCENTRATION_ID");
            DropIndex("dbo.DilutedSystemCleanTipSolutions", "IDX_WATER_ID");
            DropIndex("dbo.DilutedSystemCleanTipSolutions", "IDX_BLEACH_ID");
            DropIndex("dbo.DilutedSystemCleanTipSolutions", "IDX_ADDITIVES_ID");
            DropIndex("dbo.DilutedSystemCleanTipSolutions", "IDX_PREPARATIONVOLUME_ID");
            DropIndex("dbo.SystemCleanTipSolutions", "IDX_CLEANINGCONCENTRATION_ID");
            DropIndex("dbo.SystemCleanTipSolutions", "IDX_BLEACH_ID");
            DropIndex("dbo.SystemCleanTipSolutions", "IDX_WATER_ID");
            DropIndex("dbo.SystemCleanTipSolutions", "IDX_ADDITIVES_ID");
            DropIndex("dbo.SystemCleanTipSolutions", "IDX_PREPARATIONVOLUME_ID");
            DropIndex("dbo.SystemCleanTipSolutions", "IDX_DILUTEDSYSTEMCLEANTIPSOLUTIONS_ID");
            DropTable("dbo.ApplicationProperties");
            DropTable("dbo.Resources");
            DropTable("dbo.ApplicationResources");
            DropTable("dbo.Versions");
            DropTable("dbo.Applications");
            DropTable("dbo.ApplicationSpecs");
            DropTable("dbo.ApplicationSpecSections");
            DropTable("dbo.ApplicationSpecSectionProperties");
            DropTable("dbo.Datatypes");
            DropTable("dbo.Properties");
            DropTable("dbo.Categories");
            DropTable("dbo.CategorySubCategories");
            DropTable("dbo.ProductSpec");
            DropTable("dbo.SampleContainerListFiles");
            DropTable("dbo.SampleContainerListFileItems");
            DropTable("dbo.SampleContainerGroups");
            DropTable("dbo.SampleContainerGroupItems");
            DropTable("dbo.FluidicsVolumes");
            DropTable("dbo.Metadata");
            DropTable("dbo.RunOptions");
            DropTable("dbo.TemperatureProfiles");
            DropTable("dbo.TemperatureVolumes");
            DropTable("dbo.DockingProfiles");
            DropTable("dbo.SensorChipProfiles");
            DropTable("dbo.SensorChips");
            DropTable("dbo.WashingProfiles");
            DropTable("dbo.WashingVolumes");
            DropTable("dbo.StorageProfiles");
            DropTable("dbo.StorageVolumes");
            DropTable("dbo.VolumeProfiles");
            DropTable("dbo.SystemInfoItems");
            DropTable("dbo.SystemInfoGroups");
            DropForeignKey("dbo.Configuration8Ks", "BaseSystemInfo_BaseSystemInfoId", "dbo.BaseSystemInfos");
            DropForeignKey("dbo.SystemInfos", "RemoteConfigurationId", "dbo.BaseSystemInfos");
            DropTable("dbo.BaseSystemInfos");
            DropTable("dbo.RemoteWSConnections");
            DropTable("dbo.ConfigurationRoots");
            DropTable("dbo.Configuration8Ks");
            DropTable("dbo.ComputerInfos");
            DropTable("dbo.DealerConfigSystemInfos");
            DropTable("dbo.DealerConfigParams");
            DropTable("dbo.CleaningSolutionProfiles");
            DropTable("dbo.CleaningSolutionDilutedConcentrations");
            DropTable("dbo.DilutedSystemCleanTipSolutions");
            DropTable("dbo.SystemCleanTipSolutions");
            DropTable("dbo.SystemInfos");
        }
        
        public override void Up()
        {
            CreateTable(
                "dbo.Properties",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        Name = c.String(maxLength: 100),
                        IsCollection = c.Boolean(),
                        DefaultValue = c.String(),
                        ValueType = c.String(maxLength: 25),
                        ArrayLength = c.Int(),
                        ParentId = c.Guid(),
                        MinValue = c.Double(),
                        MaxValue = c.Double(),
                        Units = c.String(maxLength: 25),
                        Version = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        StorageDuration = c.Int(nullable: false),
                        Required = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Properties", t => t.ParentId)
                .Index(t => t.Name, name: "IDX_NAME")
                .Index(t => t.ParentId);
            
            CreateTable(
                "dbo.Resources",
                c => new
                    {
                        ResourceId = c.Int(nullable: false, identity: true),
                        Locale = c.String(nullable: false, maxLength: 100),
                        ResourceSetName = c.String(nullable: false, maxLength: 100),
                        Resource1 = c.String(nullable: false, maxLength: 100),
                        ResourceValue = c.String(nullable: false),
                        Version = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                    })
                .PrimaryKey(t => t.ResourceId);
            
            CreateTable(
                "dbo.Versions",
                c => new
                    {
                        Id = c.Int(nullable: false),
                        Description = c.String(nullable: false, maxLength: 500),
                        Version = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                    })
                .PrimaryKey(t => t.Id);
            
            CreateTable(
                "dbo.Datatypes",
                c => new
                    {
                        DatatypeId = c.Int(nullable: false, identity: true),
                        Type = c.String(nullable: false, maxLength: 100),
                        Version = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                    })
                .PrimaryKey(t => t.DatatypeId);
            
            CreateTable(
                "dbo.ProductSpec",
                c => new
                    {
                        SpecId = c.Int(nullable: false, identity: true),
                        Spec = c.String(nullable: false, maxLength: 50),
                        Description = c.String(maxLength: 250),
                        Version = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                    })
                .PrimaryKey(t => t.SpecId);
            
            CreateTable(
                "dbo.SampleContainerListFiles",
                c => new
                    {
                        SampleContainerListFileId = c.Int(nullable: false, identity: true),
                        ListName = c.String(maxLength: 255),
                        Type = c.Int(nullable: false),
                        Version = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                    })
                .PrimaryKey(t => t.SampleContainerListFileId);
            
            CreateTable(
                "dbo.SystemInfoGroups",
                c => new
                    {
                        SystemInfoGroupId = c.Int(nullable: false, identity: true),
                        Name = c.String(maxLength: 50),
                        Version = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        Active = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.SystemInfoGroupId);
            
            CreateTable(
                "dbo.ConfigurationRoots",
                c => new
                    {
                        ConfigurationRootId = c.Int(nullable: false, identity: true),
                        Name = c.String(maxLength: 100),
                        Version = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        Active = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.ConfigurationRootId);
            
            CreateTable(
                "dbo.ApplicationProperties",
                c => new
                    {
                        ApplicationId = c.Int(nullable: false),
                        PropertyId = c.Guid(nullable: false),
                        ResourceId = c.Int(nullable: false),
                        Value = c.String(),
                        Version = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        ApplicationPropertyId = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => new { t.ApplicationId, t.PropertyId, t.ResourceId })
                .ForeignKey("dbo.Applications", t => t.ApplicationId, cascadeDelete: true)
                .ForeignKey("dbo.Properties", t => t.PropertyId, cascadeDelete: true)
                .ForeignKey("dbo.Resources", t => t.ResourceId, cascadeDelete: true)
                .Index(t => t.ApplicationId)
                .Index(t => t.PropertyId)
                .Index(t => t.ResourceId);
            
            CreateTable(
                "dbo.ApplicationResources",
                c => new
                    {
                        ApplicationId = c.Int(nullable: false),
                        PropertyId = c.Guid(nullable: false),
                        ResourceId = c.Int(nullable: false),
                        Value = c.String(),
                        Version = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        ApplicationResourceId = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => new { t.ApplicationId, t.PropertyId, t.ResourceId })
                .ForeignKey("dbo.Applications", t => t.ApplicationId, cascadeDelete: true)
                .ForeignKey("dbo.Properties", t => t.PropertyId, cascadeDelete: true)
                .ForeignKey("dbo.Resources", t => t.ResourceId, cascadeDelete: true)
                .Index(t => t.ApplicationId)
                .Index(t => t.PropertyId)
                .Index(t => t.ResourceId);
            
            CreateTable(
                "dbo.Applications",
                c => new
                    {
                        ApplicationId = c.Int(nullable: false, identity: true),
                        Name = c.String(nullable: false, maxLength: 50),
                        VersionId = c.Int(nullable: false),
                        ProductSpecId = c.Int(nullable: false),
                        ApplicationSpecId = c.Int(nullable: false),
                        CategoryId = c.Int(nullable: false),
                        Inactive = c.Int(nullable: false),
                        Active = c.Boolean(),
                        Version = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        ApplicationGuid = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => t.ApplicationId)
                .ForeignKey("dbo.ApplicationSpecs", t => t.ApplicationSpecId, cascadeDelete: true)
                .ForeignKey("dbo.Categories", t => t.CategoryId, cascadeDelete: true)
                .ForeignKey("dbo.ProductSpec", t => t.ProductSpecId, cascadeDelete: true)
                .ForeignKey("dbo.Versions", t => t.VersionId, cascadeDelete: true)
                .Index(t => t.ApplicationSpecId, name: "IDX_APP_SPEC_ID")
                .Index(t => t.CategoryId, name: "IDX_CATEGORY_ID")
                .Index(t => t.ProductSpecId, name: "IDX_PRODUCT_SPEC_ID")
                .Index(t => new { t.VersionId, t.Active }, name: "IDX_VERSION_ID_APPLICATION_ACTIVE");
            
            CreateTable(
                "dbo.ApplicationSpecs",
                c => new
                    {
                        ApplicationSpecId = c.Int(nullable: false, identity: true),
                        Name = c.String(nullable: false, maxLength: 50),
                        Version = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                    })
                .PrimaryKey(t => t.ApplicationSpecId)
                .Index(t => t.Name, unique: true, name: "IDX_APPLICATIONSPEC_NAME");
            
            CreateTable(
                "dbo.ApplicationSpecSections",
                c => new
                    {
                        ApplicationSpecSectionId = c.Int(nullable: false, identity: true),
                        ResourceId = c.Int(nullable: false),
                        ApplicationSpecId = c.Int(nullable: false),
                        Required = c.Boolean(nullable: false),
                        Version = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                    })
                .PrimaryKey(t => t.ApplicationSpecSectionId)
                .ForeignKey("dbo.ApplicationSpecs", t => t.ApplicationSpecId, cascadeDelete: true)
                .Index(t => t.ApplicationSpecId, name: "IDX_APPSPEC_ID")
                .Index(t => t.ResourceId, name: "IDX_RESOURCE_ID");
            
            CreateTable(
                "dbo.ApplicationSpecSectionProperties",
                c => new
                    {
                        ApplicationSpecSectionId = c.Int(nullable: false),
                        PropertyId = c.Guid(nullable: false),
                        ApplicationSpecSectionPropertyId = c.Int(nullable: false, identity: true),
                        Index = c.Int(nullable: false),
                        Version = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        Active = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => new { t.ApplicationSpecSectionId, t.PropertyId })
                .ForeignKey("dbo.ApplicationSpecSections", t => t.ApplicationSpecSectionId, cascadeDelete: true)
                .ForeignKey("dbo.Properties", t => t.PropertyId, cascadeDelete: true)
                .Index(t => t.ApplicationSpecSectionId, name: "IDX_APPSPECSECTION_ID")
                .Index(t => t.PropertyId, name: "IDX_PROPERTY_ID");
            
            CreateTable(
                "dbo.Categories",
                c => new
                    {
                        CategoryId = c.Int(nullable: false, identity: true),
                        Name = c.String(nullable: false, maxLength: 50),
                        ParentId = c.Int(nullable: false),
                        Active = c.Boolean(),
                        Version = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        Available = c.Boolean(),
                    })
                .PrimaryKey(t => t.CategoryId)
                .ForeignKey("dbo.Categories", t => t.ParentId)
                .Index(t => t.Active, name: "IDX_ACTIVE")
                .Index(t => t.ParentId, name: "IDX_PARENT_ID");
            
            CreateTable(
                "dbo.CategorySubCategories",
                c => new
                    {
                        CategorySubCategoryId = c.Int(nullable: false, identity: true),
                        CategoryId = c.Int(nullable: false),
                        SubCategoryId = c.Int(nullable: false),
                        ParentCategoryId = c.Int(nullable: false),
                        Active = c.Boolean(nullable: false),
                        Version = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                    })
                .PrimaryKey(t => t.CategorySubCategoryId)
                .ForeignKey("dbo.Categories", t => t.CategoryId, cascadeDelete: false)
                .ForeignKey("dbo.Categories", t => t.SubCategoryId, cascadeDelete: false)
                .ForeignKey("dbo.Categories", t => t.ParentCategoryId, cascadeDelete: false)
                .Index(t => new { t.CategoryId, t.SubCategoryId, t.ParentCategoryId }, unique: true, name: "IDX_ACTIVE")
                .Index(t => t.CategoryId, name: "IDX_CATEGORY_ID")
                .Index(t => t.SubCategoryId, name: "IDX_SUBCATEGORY_ID")
                .Index(t => t.ParentCategoryId, name: "IDX_PARENTCATEGORY_ID");
            
            CreateTable(
                "dbo.SampleContainerListFileItems",
                c => new
                    {
                        SampleContainerListFileItemId = c.Int(nullable: false, identity: true),
                        RackPosition = c.Int(nullable: false),
                        Row = c.Int(nullable: false),
                        Column = c.Int(nullable: false),
                        Volume = c.Short(nullable: false),
                        Label = c.String(nullable: false, maxLength: 100),
                        MWCO = c.Short(nullable: false),
                        ConcentrationFactor = c.Short(nullable: false),
                        VolumeOutIn = c.Short(nullable: false),
                        Name = c.String(nullable: false, maxLength: 50),
                        Comment = c.String(maxLength: 200),
                        SampleContainerListFileId = c.Int(nullable: false),
                        PositionDescriptor = c.String(nullable: false, maxLength: 25),
                        RackPositionDescriptor = c.String(nullable: false, maxLength: 25),
                        TemperatureMax = c.Byte(nullable: false),
                        ProteinConcentration = c.Short(nullable: false),
                        SmallMoleculConcentration = c.Short(nullable: false),
                        SmallMoleculMWC = c.Int(nullable: false),
                        Grouping1 = c.String(maxLength: 50),
                        Grouping2 = c.String(maxLength: 50),
                        Active = c.Boolean(nullable: false),
                        GroupId = c.Int(nullable: false),
                        Version = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                    })
                .PrimaryKey(t => t.SampleContainerListFileItemId)
                .ForeignKey("dbo.SampleContainerListFiles", t => t.SampleContainerListFileId, cascadeDelete: true)
                .Index(t => t.SampleContainerListFileId, name: "IDX_SAMPLECONTAINERLISTFILE_ID");
            
            CreateTable(
                "dbo.SampleContainerGroups",
                c => new
                    {
                        SampleContainerGroupId = c.Int(nullable: false, identity: true),
                        Required = c.Boolean(nullable: false),
                        Supplier = c.String(maxLength: 255),
                        Description = c.String(maxLength: 255),
                        Code = c.String(maxLength: 25),
                        SampleContainerListFileId = c.Int(nullable: false),
                        LowerVolumeLimit = c.Int(nullable: false),
                        UpperWaterLevel = c.Int(nullable: false),
                        LowerWaterLevel = c.Int(nullable: false),
                        AllowCustom = c.Boolean(nullable: false),
                        Version = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        Active = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.SampleContainerGroupId)
                .ForeignKey("dbo.SampleContainerListFiles", t => t.SampleContainerListFileId, cascadeDelete: true)
                .Index(t => new { t.SampleContainerGroupId, t.Active }, unique: true, name: "IDX_ACTIVE")
                .Index(t => t.SampleContainerListFileId, name: "IDX_SAMPLECONTAINERLISTFILE_ID");
            
            CreateTable(
                "dbo.SampleContainerGroupItems",
                c => new
                    {
                        SampleContainerGroupItemId = c.Int(nullable: false, identity: true),
                        Volume = c.Short(nullable: false),
                        Module = c.String(maxLength: 100),
                        Label = c.String(nullable: false, maxLength: 100),
                        SampleContainerGroupId = c.Int(nullable: false),
                        Version = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        Active = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.SampleContainerGroupItemId)
                .ForeignKey("dbo.SampleContainerGroups", t => t.SampleContainerGroupId, cascadeDelete: true)
                .Index(t => t.SampleContainerGroupId, name: "IDX_SAMPLECONTAINERGROUP_ID");
            
            CreateTable(
                "dbo.Metadata",
                c => new
                    {
                        MetadataId = c.Int(nullable: false, identity: true),
                        DODataId = c.Guid(),
                        Name = c.String(nullable: false, maxLength: 200),
                        Value = c.String(nullable: false),
                        Version = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        Active = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.MetadataId);
            
            CreateTable(
                "dbo.VolumeProfiles",
                c => new
                    {
                        VolumeProfileId = c.Guid(nullable: false),
                        VolumeValueType = c.Int(nullable: false),
                        Version = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                    })
                .PrimaryKey(t => t.VolumeProfileId);
            
            CreateTable(
                "dbo.StorageVolumes",
                c => new
                    {
                        StorageProfileId = c.Guid(nullable: false),
                        Volume = c.Int(nullable: false),
                        Key = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new { t.StorageProfileId, t.Key })
                .ForeignKey("dbo.StorageProfiles", t => t.StorageProfileId, cascadeDelete: true)
                .Index(t => t.StorageProfileId, name: "IDX_Storage_ID");
            
            CreateTable(
                "dbo.StorageProfiles",
                c => new
                    {
                        StorageProfileId = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => t.StorageProfileId)
                .ForeignKey("dbo.VolumeProfiles", t => t.StorageProfileId)
                .Index(t => t.StorageProfileId, name: "IDX_Storage_ID");
            
            CreateTable(
                "dbo.WashingVolumes",
                c => new
                    {
                        WashingProfileId = c.Guid(nullable: false),
                        StorageSolution = c.Int(nullable: false),
                        CleanSolution = c.Int(nullable: false),
                        Volume = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new { t.WashingProfileId, t.StorageSolution, t.CleanSolution })
                .ForeignKey("dbo.WashingProfiles", t => t.WashingProfileId, cascadeDelete: true)
                .Index(t => t.WashingProfileId, name: "IDX_Washing_ID");
            
            CreateTable(
                "dbo.WashingProfiles",
                c => new
                    {
                        WashingProfileId = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => t.WashingProfileId)
                .ForeignKey("dbo.VolumeProfiles", t => t.WashingProfileId)
                .Index(t => t.WashingProfileId, name: "IDX_Washing_ID");
            
            CreateTable(
                "dbo.SensorChips",
                c => new
                    {
                        SensorChipId = c.Guid(nullable: false),
                        Holder = c.Int(nullable: false),
                        Volume = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new { t.SensorChipId, t.Holder })
                .ForeignKey("dbo.SensorChipProfiles", t => t.SensorChipId, cascadeDelete: true)
                .Index(t => t.SensorChipId, name: "IDX_SensorChip_ID");
            
            CreateTable(
                "dbo.SensorChipProfiles",
                c => new
                    {
                        SensorChipProfileId = c.Guid(nullable: false),
                        Warning_equil_storage = c.Int(nullable: false),
                        Warning_equil_cleaning = c.Int(nullable: false),
                        Warning_equil_washing = c.Int(nullable: false),
                        Warning_equil_running = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.SensorChipProfileId)
                .ForeignKey("dbo.VolumeProfiles", t => t.SensorChipProfileId)
                .Index(t => t.SensorChipProfileId);
            
            CreateTable(
                "dbo.DockingProfiles",
                c => new
                    {
                        DockingProfileId = c.Guid(nullable: false),
                        Autocal = c.Int(nullable: false),
                        Calibration = c.Int(nullable: false),
                        UpperIgnitionPoint = c.Int(nullable: false),
                        Version = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                    })
                .PrimaryKey(t => t.DockingProfileId)
                .ForeignKey("dbo.VolumeProfiles", t => t.DockingProfileId)
                .Index(t => t.DockingProfileId);
            
            CreateTable(
                "dbo.TemperatureVolumes",
                c => new
                    {
                        TemperatureId = c.Guid(nullable: false),
                        RobotVol = c.Int(nullable: false),
                        RobotTemp = c.Int(nullable: false),
                        OligoextractorVol = c.Int(nullable: false),
                        OligoextractorTemp = c.Int(nullable: false),
                        AutoSamplerVol = c.Int(nullable: false),
                        AutoSamplerTemp = c.Int(nullable: false),
                        SCAVol = c.Int(nullable: false),
                        SCATemp = c.Int(nullable: false),
                        StorageSamplerVol = c.Int(nullable: false),
                        StorageSamplerTemp = c.Int(nullable: false),
                        DockingVol = c.Int(nullable: false),
                        DockingTemp = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.TemperatureId)
                .ForeignKey("dbo.TemperatureProfiles", t => t.TemperatureId, cascadeDelete: true);
            
            CreateTable(
                "dbo.TemperatureProfiles",
                c => new
                    {
                        TemperatureProfileId = c.Guid(nullable: false),
                        SourcePlateSystem = c.Int(nullable: false),
                        SourcePlateFridge = c.Int(nullable: false),
                        SourcePlateUser = c.Int(nullable: false),
                        SampleSeparation = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.TemperatureProfileId)
                .ForeignKey("dbo.VolumeProfiles", t => t.TemperatureProfileId)
                .Index(t => t.TemperatureProfileId, name: "IDX_Temp_ID");
            
            CreateTable(
                "dbo.FluidicsVolumes",
                c => new
                    {
                        FluidicId = c.Guid(nullable: false),
                        FluidicsId = c.Guid(nullable: false),
                        Volume = c.Int(nullable: false),
                        Key = c.Int(nullable: false),
                        Active = c.Boolean(nullable: false),
                        Version = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                    })
                .PrimaryKey(t => new { t.FluidicId, t.FluidicsId, t.Key })
                .ForeignKey("dbo.VolumeProfiles", t => t.FluidicsId, cascadeDelete: true)
                .Index(t => t.FluidicsId, name: "IDX_Fluidic_ID");
            
            CreateTable(
                "dbo.RunOptions",
                c => new
                    {
                        RunOptionId = c.Guid(nullable: false),
                        Type = c.String(maxLength: 64),
                        AssayType = c.String(maxLength: 50),
                        HandshakeInvestType = c.String(maxLength: 50),
                        ImmobType = c.String(maxLength: 50),
                        OligoExtClampType = c.Int(),
                        OligoExtClampConcentrationId = c.Int(),
                        OligoExtClampConcentrationValue = c.Double(),
                        OligoExtLigandId = c.Int(),
                        OligoExtLigandConcentrationId = c.Int(),
                        OligoExtLigandConcentrationValue = c.Double(),
                        OligoExtCompetitorId = c.Int(),
                        OligoExtCompetitorConcentrationId = c.Int(),
                        OligoExtCompetitorConcentrationValue = c.Double(),
                        SurfaceStabilizationBufferId = c.Int(),
                        SurfaceStabilizationProteinId = c.Int(),
                        Active = c.Boolean(nullable: false),
                        Version = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        EntityId = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => t.RunOptionId)
                .ForeignKey("dbo.Metadata", t => t.OligoExtClampConcentrationId)
                .ForeignKey("dbo.Metadata", t => t.OligoExtClampType)
                .ForeignKey("dbo.Metadata", t => t.OligoExtCompetitorConcentrationId)
                .ForeignKey("dbo.Metadata", t => t.OligoExtCompetitorId)
                .ForeignKey("dbo.Metadata", t => t.OligoExtLigandConcentrationId)
                .ForeignKey("dbo.Metadata", t => t.OligoExtLigandId)
                .ForeignKey("dbo.Metadata", t => t.SurfaceStabilizationBufferId)
                .ForeignKey("dbo.Metadata", t => t.SurfaceStabilizationProteinId)
                .Index(t => t.OligoExtClampConcentrationId, name: "IDX_OLIGOEXTCLAMPCONCENTRATION_RUNOPTION")
                .Index(t => t.OligoExtClampType, name: "IDX_OLIGOEXTCLAMPTYPE_RUNOPTION")
                .Index(t => t.OligoExtCompetitorConcentrationId, name: "IDX_OLIGOEXTCOMPETITORCONCENTRATION_RUNOPTION")
                .Index(t => t.OligoExtCompetitorId, name: "IDX_OLIGOEXTCOMPETITOR_RUNOPTION")
                .Index(t => t.OligoExtLigandConcentrationId, name: "IDX_OLIGOEXTLIGANDCONCENTRATION_RUNOPTION")
                .Index(t => t.OligoExtLigandId, name: "IDX_OLIGOEXTLIGAND_RUNOPTION")
                .Index(t => t.SurfaceStabilizationBufferId, name: "IDX_SURFACESTABILIZATIONBUFFER_RUNOPTION")
                .Index(t => t.SurfaceStabilizationProteinId, name: "IDX_SURFACESTABILIZATION_RUNOPTION");
            
            CreateTable(
                "dbo.DealerConfigParams",
                c => new
                    {
                        DealerConfigParamId = c.Int(nullable: false, identity: true),
                        SystemGeometry = c.String(nullable: false, maxLength: 50),
                        Sampler = c.String(nullable: false, maxLength: 50),
                        Arm = c.String(nullable: false, maxLength: 50),
                        Active = c.Boolean(nullable: false),
                        Version = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                    })
                .PrimaryKey(t => t.DealerConfigParamId);
            
            CreateTable(
                "dbo.ComputerInfos",
                c => new
                    {
                        ComputerInfoId = c.Int(nullable: false, identity: true),
                        Vendor = c.String(nullable: false, maxLength: 50),
                        Model = c.String(nullable: false, maxLength: 50),
                        OperatingSystem = c.String(nullable: false, maxLength: 50),
                        OSVersion = c.String(nullable: false, maxLength: 50),
                        Name = c.String(nullable: false, maxLength: 100),
                        UserName = c.String(nullable: false, maxLength: 50),
                        Version = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        Active = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.ComputerInfoId);
            
            CreateTable(
                "dbo.Configuration8Ks",
                c => new
                    {
                        BaseSystemInfo_BaseSystemInfoId = c.Int(nullable: false),
                        RemoteWSConnectionId = c.Int(),
                        ConfigurationRootId = c.Int(),
                        SystemInfoId = c.Int(),
                        DealerConfigSystemInfoId = c.Int(),
                        ComputerInfoId = c.Int(),
                        CleanTipSolutionReservoirConcentrationId = c.Guid(),
                        CleanTipSolutionDilutedConcentrationsId = c.Guid(),
                        SystemCleanTipSolutionId = c.Guid(),
                        StartingLinearDistanceSlider = c.Int(nullable: false),
                        ColorStartingPoint = c.Int(nullable: false),
                        ColorProgression = c.Int(nullable: false),
                        ChangeOptions = c.Boolean(nullable: false),
                        MacroConfig = c.String(nullable: false, maxLength: 50),
                        OligoSetup = c.String(nullable: false, maxLength: 50),
                        SamplingArmConfig = c.String(nullable: false, maxLength: 50),
                        Supply = c.String(nullable: false, maxLength: 50),
                        Package = c.String(nullable: false, maxLength: 50),
                        QualityPack = c.String(nullable: false, maxLength: 50),
                        DilutionProt = c.String(nullable: false, maxLength: 50),
                        SamplingArmRefTips = c.String(nullable: false, maxLength: 50),
                        SamplingArmCarrier = c.String(maxLength: 50),
                        Version = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                    })
                .PrimaryKey(t => t.BaseSystemInfo_BaseSystemInfoId)
                .ForeignKey("dbo.BaseSystemInfos", t => t.BaseSystemInfo_BaseSystemInfoId)
                .ForeignKey("dbo.RemoteWSConnections", t => t.RemoteWSConnectionId)
                .ForeignKey("dbo.ConfigurationRoots", t => t.ConfigurationRootId)
                .ForeignKey("dbo.SystemInfos", t => t.SystemInfoId)
                .ForeignKey("dbo.DealerConfigSystemInfos", t => t.DealerConfigSystemInfoId)
                .ForeignKey("dbo.ComputerInfos", t => t.ComputerInfoId)
                .ForeignKey("dbo.CleaningSolutionProfiles", t => t.CleanTipSolutionReservoirConcentrationId)
                .ForeignKey("dbo.CleaningSolutionDilutedConcentrations", t => t.CleanTipSolutionDilutedConcentrationsId)
                .ForeignKey("dbo.SystemCleanTipSolutions", t => t.SystemCleanTipSolutionId)
                .Index(t => t.SystemInfoId, name: "IDX_SYSTEMINFOID")
                .Index(t => t.ConfigurationRootId, name: "IDX_CONFIGURATIONROOT_ID")
                .Index(t => t.RemoteWSConnectionId, name: "IDX_REMOTEWSCONNECTION_ID")
                .Index(t => t.ComputerInfoId, name: "IDX_COMPUTERINFO_ID")
                .Index(t => t.DealerConfigSystemInfoId)
                .Index(t => t.CleanTipSolutionReservoirConcentrationId, name: "IDX_CLEANINGPROFILESYSCONCENTRATION_ID")
                .Index(t => t.CleanTipSolutionDilutedConcentrationsId, name: "IDX_CLEANINGPROFILESYSDILUTEDCONCENTRATION_ID")
                .Index(t => t.SystemCleanTipSolutionId);
            
            CreateTable(
                "dbo.RemoteWSConnections",
                c => new
                    {
                        RemoteWSConnectionId = c.Int(nullable: false, identity: true),
                        EnforceInstrumentSettings = c.Boolean(nullable: false),
                        Version = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                    })
                .PrimaryKey(t => t.RemoteWSConnectionId);
            
            CreateTable(
                "dbo.BaseSystemInfos",
                c => new
                    {
                        BaseSystemInfoId = c.Int(nullable: false),
                        ConfigurationId = c.Int(nullable: false),
                        SystemInfoId = c.Int(nullable: false),
                        Outdated = c.Boolean(nullable: false),
                        User = c.String(nullable: false, maxLength: 50),
                        Date = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
                        Comment = c.String(maxLength: 100),
                        Active = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.BaseSystemInfoId)
                .ForeignKey("dbo.Configuration8Ks", t => t.ConfigurationId, cascadeDelete: true)
                .ForeignKey("dbo.SystemInfos", t => t.SystemInfoId, cascadeDelete: true)
                .Index(t => t.ConfigurationId, name: "IDX_CONFIGURATIONID")
                .Index(t => t.SystemInfoId, name: "IDX_SYSTEMINFOID");
            
            CreateTable(
                "dbo.SystemInfoItems",
                c => new
                    {
                        Key = c.String(nullable: false, maxLength: 200),
                        SystemInfoId = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new { t.Key, t.SystemInfoId })
                .ForeignKey("dbo.SystemInfoGroups", t => t.SystemInfoId, cascadeDelete: true)
                .Index(t => t.SystemInfoId);
            
            CreateTable(
                "dbo.SystemInfos",
                c => new
                    {
                        SystemInfoId = c.Int(nullable: false, identity: true),
                        DilutionSystem = c.String(maxLength: 50),
                        DilutionUnit = c.String(maxLength: 50),
                        Injection = c.String(maxLength: 50),
                        SyringeType = c.String(maxLength: 50),
                        TipHolder = c.String(maxLength: 50),
                        SampleLiquidHandling = c.String(maxLength: 50),
                        Pump = c.String(maxLength: 50),
                        Version = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        RemoteConfigurationId = c.Int(),
                    })
                .PrimaryKey(t => t.SystemInfoId)
                .ForeignKey("dbo.BaseSystemInfos", t => t.RemoteConfigurationId)
                .Index(t => t.RemoteConfigurationId);
            
            CreateTable(
                "dbo.DealerConfigSystemInfos",
                c => new
                    {
                        DealerConfigSystemInfoId = c.Int(nullable: false),
                        DealerConfigParamId = c.Int(nullable: false),
                        Active = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.DealerConfigSystemInfoId)
                .ForeignKey("dbo.DealerConfigParams", t => t.DealerConfigParamId, cascadeDelete: true)
                .Index(t => t.DealerConfigParamId);
            
            CreateTable(
                "dbo.CleaningSolutionProfiles",
                c => new
                    {
                        CleaningSolutionProfileId = c.Guid(nullable: false),
                        Name = c.Int(nullable: false),
                        ConcentrationPercent = c.Double(nullable: false),
                        ConcentrationPercentAge = c.Int(nullable: false),
                        Composition = c.String(nullable: false, maxLength: 128),
                        Version = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        Active = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.CleaningSolutionProfileId)
                .Index(t => new { t.CleaningSolutionProfileId, t.Active }, unique: true, name: "IDX_ACTIVE");
            
            CreateTable(
                "dbo.DilutedSystemCleanTipSolutions",
                c => new
                    {
                        DilutedSystemCleanTipSolutionsId = c.Guid(nullable: false),
                        CleaningConcentrationId = c.Guid(nullable: false),
                        WaterId = c.Guid(nullable: false),
                        BleachId = c.Guid(nullable: false),
                        AdditivesId = c.Guid(nullable: false),
                        AdditivesPercent = c.Double(nullable: false),
                        AdditivesSolutionIsDiluted = c.Boolean(nullable: false),
                        AdditivesVolumeId = c.Guid(nullable: false),
                        PreparationVolumeId = c.Guid(nullable: false),
                        DilutionDate = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
                        HighlightingRatio = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.DilutedSystemCleanTipSolutionsId)
                .ForeignKey("dbo.CleaningSolutionProfiles", t => t.BleachId, cascadeDelete: false)
                .ForeignKey("dbo.CleaningSolutionProfiles", t => t.CleaningConcentrationId, cascadeDelete: false)
                .ForeignKey("dbo.CleaningSolutionDilutedConcentrations", t => t.AdditivesVolumeId)
                .ForeignKey("dbo.CleaningSolutionDilutedConcentrations", t => t.PreparationVolumeId)
                .ForeignKey("dbo.CleaningSolutionProfiles", t => t.WaterId, cascadeDelete: false)
                .Index(t => t.CleaningConcentrationId, name: "IDX_CLEANINGCONCENTRATION_ID")
                .Index(t => t.WaterId, name: "IDX_WATER_ID")
                .Index(t => t.BleachId, name: "IDX_BLEACH_ID")
                .Index(t => t.AdditivesVolumeId, name: "IDX_ADDITIVES_ID")
                .Index(t => t.PreparationVolumeId, name: "IDX_PREPARATIONVOLUME_ID");
            
            CreateTable(
                "dbo.CleaningSolutionDilutedConcentrations",
                c => new
                    {
                        CleaningSolutionDilutedConcentrationId = c.Guid(nullable: false),
                        HighlightingRatio = c.Int(nullable: false),
                        SamplingWashingCycles = c.Int(nullable: false),
                        CleaningCycles = c.Int(nullable: false),
                        LinearDistance = c.Int(nullable: false),
                        PercentBleach = c.Double(nullable: false),
                        PercentTriton = c.Double(nullable: false),
                        UsedVolume = c.Double(nullable: false),
                        ReservoirVolume = c.Double(nullable: false),
                        PercentBleachActual = c.Double(nullable: false),
                        PercentTritonActual = c.Double(nullable: false),
                        SolutionUsedVolume = c.Int(nullable: false),
                        Version = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                    })
                .PrimaryKey(t => t.CleaningSolutionDilutedConcentrationId);
            
            CreateTable(
                "dbo.SystemCleanTipSolutions",
                c => new
                    {
                        SystemCleanTipSolutionsId = c.Guid(nullable: false),
                        CleaningConcentrationId = c.Guid(nullable: false),
                        WaterId = c.Guid(nullable: false),
                        BleachId = c.Guid(nullable: false),
                        AdditivesId = c.Guid(nullable: false),
                        AdditivesSolutionIsDiluted = c.Boolean(nullable: false),
                        AdditivesVolumeId = c.Guid(nullable: false),
                        PreparationVolumeId = c.Guid(nullable: false),
                        DilutedSystemCleanTipSolutionsId = c.Guid(),
                        DilutionDate = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
                        HighlightingRatio = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.SystemCleanTipSolutionsId)
                .ForeignKey("dbo.CleaningSolutionProfiles", t => t.BleachId, cascadeDelete: false)
                .ForeignKey("dbo.CleaningSolutionProfiles", t => t.CleaningConcentrationId, cascadeDelete: false)
                .ForeignKey("dbo.CleaningSolutionDilutedConcentrations", t => t.AdditivesVolumeId)
                .ForeignKey("dbo.CleaningSolutionDilutedConcentrations", t => t.PreparationVolumeId)
                .ForeignKey("dbo.CleaningSolutionProfiles", t => t.WaterId, cascadeDelete: false)
                .ForeignKey("dbo.DilutedSystemCleanTipSolutions", t => t.DilutedSystemCleanTipSolutionsId)
                .Index(t => t.CleaningConcentrationId, name: "IDX_CLEANINGCONCENTRATION_ID")
                .Index(t => t.WaterId, name: "IDX_WATER_ID")
                .Index(t => t.BleachId, name: "IDX_BLEACH_ID")
                .Index(t => t.AdditivesVolumeId, name: "IDX_ADDITIVES_ID")
                .Index(t => t.PreparationVolumeId, name: "IDX_PREPARATIONVOLUME_ID")
                .Index(t => t.DilutedSystemCleanTipSolutionsId, name: "IDX_DILUTEDSYSTEMCLEANTIPSOLUTIONS_ID");
            
        }
    }
}
