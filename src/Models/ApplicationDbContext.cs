/*
 * Entity Framework context that adds religion, occupation, user-information, device, routing and
 * activity-log tables to the ASP.NET Identity store for ApplicationUser, and defines the
 * Occupation entity it maps.
 */
using Microsoft.AspNet.Identity.EntityFramework;
using System.Data.Entity;
using System.Web;
using ZenbeRia.Models.UserDBModel;
using System.ComponentModel.DataAnnotations;

namespace ZenbeRia.Models
{
    public class ApplicationDbContext : IdentityDbContext<ApplicationUser>
    {
        /// <summary>
        /// Connects through the connection named DefaultConnection; throwIfV1Schema false keeps the
        /// Identity base from throwing on a version 1 Identity schema.
        /// </summary>
        public ApplicationDbContext()
            : base("DefaultConnection", throwIfV1Schema: false)
        {
        }

        public static ApplicationDbContext Create()
        {
            return new ApplicationDbContext();
        }

        public DbSet<Religion> Religions { get; set; }
        public DbSet<Occupation> Occupations { get; set; }

        public DbSet<UserInformation> UserInformation { get; set; }

        public DbSet<DeviceManager> DeviceManagers { get; set; }

        public DbSet<RoutingInfo> RoutingInfos { get; set; }
        public DbSet<ActivityLog> ActivityLog { get; set; }
    }
    public class Occupation
    {
        /// <summary>
        /// Needed because OPID fits neither Id nor OccupationId, the key names EF finds on its own.
        /// </summary>
        [Key]
        public int OPID { get; set; }
        public string OccupationName { get; set; }
    }
}
