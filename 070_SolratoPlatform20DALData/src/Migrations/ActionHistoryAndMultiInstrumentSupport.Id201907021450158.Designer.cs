namespace Solrato.Platform20.DAL.Data.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed partial class ActionHistoryAndMultiInstrumentSupport : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(ActionHistoryAndMultiInstrumentSupport));
        
        string IMigrationMetadata.Id
        {
            get { return "201907021450158_ActionHistoryAndMultiInstrumentSupport"; }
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
