using System;
using System.ComponentModel.DataAnnotations;
using System.Data.Entity;
using System.Web;

namespace ZenbeRia.Models.UserDBModel
{
    public class DeviceManager
    {
        /// <summary>
        /// Named Id, so Entity Framework makes it the key by convention without an attribute.
        /// </summary>
        public int Id { get; set; }
        public String MacID { get; set; }
        public String Code { get; set; }
    }

    public class Religion
    {
        /// <summary>
        /// Needed because RID is not named Id, so convention finds no key.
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
}
