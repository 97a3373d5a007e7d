/*
 * Applies a migration whose schema change comes wholly from a stored SQL script, fetched by the
 * same id the designer half reports.
 */
namespace Solrato.Platform20.DAL.Data.Migrations
{
    using DAL.Data.Migrations.SQL_Scripts;
    using System.Data.Entity.Migrations;
    
    public partial class PublishedProcedure : DbMigration
    {
        public override void Up()
        {
            Sql(SqlResourceFiles.GetSqlForMigration("201802060827206_PublishedProcedure"));
        }
        
        public override void Down()
        {
        }
    }
}
