/*
 * Removes the ActivityLogs primary key on upgrade, and restores it on the Id column during
 * rollback.
 */
namespace ZenbeRia.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class add_log_id_guidtoint : DbMigration
    {
        public override void Up()
        {
            DropPrimaryKey("dbo.ActivityLogs");
        }
        
        public override void Down()
        {
            AddPrimaryKey("dbo.ActivityLogs", "Id");
        }
    }
}
