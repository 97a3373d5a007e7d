/*
 * Adds an optional UserDefinedPurpose text column of up to 500 characters to ClassificationName,
 * then runs the SQL script stored for this migration's id; Down only drops the column.
 */
namespace Solrato.Platform20.DAL.Data.Migrations
{
    using Solrato.Platform20.DAL.Data.Migrations.SQL_Scripts;
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class NewProfilesUpdatedMachineLearning : DbMigration
    {
        public override void Up()
        {
            AddColumn("MachineLearning.ClassificationName", "UserDefinedPurpose", c => c.String(maxLength: 500));

            Sql(SqlResourceFiles.GetSqlForMigration("202401250956105_NewProfilesUpdatedMachineLearning"));
        }

        public override void Down()
        {
            DropColumn("MachineLearning.ClassificationName", "UserDefinedPurpose");
        }
    }
}
