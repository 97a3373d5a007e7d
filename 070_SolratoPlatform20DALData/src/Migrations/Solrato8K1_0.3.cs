namespace Solrato.Platform20.DAL.Data.Migrations
{
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    
    public sealed partial class Solrato8K1_0 : DbMigration, IMigrationMetadata
    {
    }
}
