/*
 * Entity classes for the device, religion, routing, user-information and activity-log tables
 * exposed by ApplicationDbContext; ActivityLog also builds log rows and writes one straight to the
 * database through a context passed in.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Data.Entity;
using System.Web;

namespace ZenbeRia.Models.UserDBModel
{
    public class DeviceManager
    {
        public int Id { get; set; }
        public String MacID { get; set; }
        public String Code { get; set; }
    }

    public class Religion
    {
        /// <summary>
        /// Needed because RID fits neither Id nor ReligionId, the key names EF finds on its own.
        /// </summary>
        [Key]
        public int RID { get; set; }
        public string ReligionName { get; set; }
    }

    public class RoutingInfo
    {
        public int Id { get; set; }
        public String Ip { get; set; }
        public String BranchCode { get; set; }
    }

    public class UserInformation
    {
        public int Id { get; set; }
    }

    public class ActivityLog
    {
        public int Id { get; set; }
        public DateTime ActivityDate { get; set; }
        public string Action { get; set; }
        public string DeviceID { get; set; }
        public string UserName { get; set; }
        public string Notice { get; set; }
        public string ApiUrl { get; set; }
        public string StatusCode { get; set; }
        public string BranchUrl { get; set; }
        /// <summary>
        /// Nullable, unlike ActivityDate, and left null by the seven-argument constructor.
        /// </summary>
        public DateTime? ResDate { get; set; }

        /// <summary>
        /// Parameterless constructor that Entity Framework uses when it builds rows read back from
        /// the database.
        /// </summary>
        public ActivityLog()
        {
        }

        /// <summary>
        /// Stamps ActivityDate with local DateTime.Now, not UTC, and chains to the full constructor
        /// with ResDate null.
        /// </summary>
        public ActivityLog(string action, string deviceID, string userName, string notice, string apiUrl, string statusCode, string branchUrl)
            : this(DateTime.Now, action, deviceID, userName, notice, apiUrl, statusCode, branchUrl, null)
        {
        }

        public ActivityLog(DateTime activityDate, string action, string deviceID, string userName, string notice, string apiUrl, string statusCode, string branchUrl, DateTime? resDate)
        {
            ActivityDate = activityDate;
            Action = action;
            DeviceID = deviceID;
            UserName = userName;
            Notice = notice;
            ApiUrl = apiUrl;
            StatusCode = statusCode;
            BranchUrl = branchUrl;
            ResDate = resDate;
        }

        /// <summary>
        /// Adds the log and saves at once, so any other pending changes tracked by the same context
        /// are committed in this call as well; if the save fails, SaveChanges throws to the caller.
        /// db is not reassigned here, so the caller's reference is unchanged.
        /// </summary>
        public static void SaveActivityLog(ref ApplicationDbContext db, ActivityLog log)
        {
            db.ActivityLog.Add(log);
            db.SaveChanges();
        }
    }
}
