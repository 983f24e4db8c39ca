/*
 * Adds a nullable ResDate date-time column to the ActivityLogs table on upgrade, and drops it
 * again on rollback.
 */
namespace ZenbeRia.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class ResDate : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.ActivityLogs", "ResDate", c => c.DateTime());
        }
        
        public override void Down()
        {
            DropColumn("dbo.ActivityLogs", "ResDate");
        }
    }
}
