namespace Solrato.Platform20.DAL.Data.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.4.4")]
    public sealed partial class ActionHistoryAndMultiInstrumentSupport : IMigrationMetadata
    {
    }
}
