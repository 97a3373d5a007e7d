/*
 * Moves the schema forward by adding a lock flag and usage flags and letting VALUE hold nulls,
 * then runs a stored SQL script; Down reverses the column changes.
 */
namespace Solrato.Platform20.DAL.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddedLockedGxpInfo : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.CYCLE", "Locked", c => c.Boolean(nullable: false));
            AddColumn("dbo.INJECTDATA", "ConcentrationUsed", c => c.Boolean(nullable: false));
            AddColumn("dbo.INJECTDATA", "MolecularWeightUsed", c => c.Boolean(nullable: false));
            AddColumn("dbo.INJECTDATA", "DilutionFactorUsed", c => c.Boolean(nullable: false));
            AlterColumn("dbo.INJECTMETADATA", "VALUE", c => c.String(maxLength: 100));
			// Runs last, so the script can rely on the new columns and the nullable VALUE column
			// already existing.
			Sql(Solrato.Platform20.DAL.Data.Migrations.SQL_Scripts.SqlResourceFiles.GetSqlForMigration("201808141014403_AddedLockedGxpInfo_Version_2_0_2"));
        }
        
        public override void Down()
        {
            // Puts back the non-null rule on VALUE, then drops the columns in the reverse of the
            // order Up added them.
            AlterColumn("dbo.INJECTMETADATA", "VALUE", c => c.String(nullable: false, maxLength: 100));
            DropColumn("dbo.INJECTDATA", "DilutionFactorUsed");
            DropColumn("dbo.INJECTDATA", "MolecularWeightUsed");
            DropColumn("dbo.INJECTDATA", "ConcentrationUsed");
            DropColumn("dbo.CYCLE", "Locked");
        }
    }
}
