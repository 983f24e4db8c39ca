/*
 * Creates the ActivityLogs table on upgrade and drops it on rollback. Every column except the key
 * is nullable, and the text columns are non-Unicode strings.
 */
namespace ZenbeRia.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class add_log : DbMigration
    {
        public override void Up()
        {
            // Id is a Guid generated by the database on insert and serves as the primary key. The
            // date range bounds are stored as text, not as dates.
            CreateTable(
                "dbo.ActivityLogs",
                c => new
                    {
                        Id = c.Guid(nullable: false, identity: true),
                        User_Id = c.Guid(),
                        ActivityDate = c.DateTime(),
                        Notice = c.String(unicode: false),
                        ApiUrl = c.String(unicode: false),
                        DaterangeBegin = c.String(unicode: false),
                        DaterangeEnd = c.String(unicode: false),
                        Service_Name = c.String(unicode: false),
                        Vehicle_License = c.String(unicode: false),
                        Department_Name = c.String(unicode: false),
                    })
                .PrimaryKey(t => t.Id);
            
        }
        
        public override void Down()
        {
            DropTable("dbo.ActivityLogs");
        }
    }
}
