/*
 * Widens the AuditTrailEntry Action column to 500 characters, then runs this migration's stored
 * SQL script.
 */
namespace Solrato.Platform20.DAL.Data.Migrations
{
    using DAL.Data.Migrations.SQL_Scripts;
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class PublishedProcedure3 : DbMigration
    {
        public override void Up()
        {
            AlterColumn("dbo.AuditTrailEntry", "Action", c => c.String(maxLength: 500));
            Sql(SqlResourceFiles.GetSqlForMigration("201805071340408_PublishedProcedure3"));
        }
        
        public override void Down()
        {
            // Narrowing to 200 fails if any stored Action value is longer than 200 characters.
            AlterColumn("dbo.AuditTrailEntry", "Action", c => c.String(maxLength: 200));
        }
    }
}
