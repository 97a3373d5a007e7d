namespace Solrato.Platform20.DAL.Data.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    public sealed partial class ActionHistoryAndMultiInstrumentSupport : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(ActionHistoryAndMultiInstrumentSupport));
        
        string IMigrationMetadata.Id
        {
            get { return "202110061345239_ActionHistoryAndMultiInstrumentSupport"; }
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
