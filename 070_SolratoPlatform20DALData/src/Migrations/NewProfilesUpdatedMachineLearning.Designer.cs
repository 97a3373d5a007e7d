namespace Solrato.Platform20.DAL.Data.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed partial class NewProfilesUpdatedMachineLearning : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(NewProfilesUpdatedMachineLearning));
        
        string IMigrationMetadata.Id
        {
            get { return "202401250956105_NewProfilesUpdatedMachineLearning"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
    }
}
