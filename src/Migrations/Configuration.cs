/*
 * Sets up Entity Framework migrations for ApplicationDbContext and adds no seed data after an
 * update.
 */
namespace ZenbeRia.Migrations
{
    using ZenbeRia.Models;
    using System.Data.Entity;
    using System.Data.Entity.Migrations;
    
    internal sealed class Configuration : DbMigrationsConfiguration<ZenbeRia.Models.ApplicationDbContext>
    {
        public Configuration()
        {
            // Schema changes reach the database only through explicit migration classes.
            AutomaticMigrationsEnabled = false;
        }

        protected override void Seed(ZenbeRia.Models.ApplicationDbContext context)
        {
        }
    }
}
