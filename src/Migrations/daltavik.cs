/*
 * Marks a migration point whose upgrade and rollback steps change no schema.
 */
namespace ZenbeRia.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class daltavik : DbMigration
    {
        public override void Up()
        {
        }
        
        public override void Down()
        {
        }
    }
}
