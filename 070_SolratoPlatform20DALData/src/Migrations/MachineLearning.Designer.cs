namespace Solrato.Platform20.DAL.Data.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class MachineLearning : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(MachineLearning));
        
        string IMigrationMetadata.Id
        {
            get { return "202108240611301_MachineLearning"; }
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
