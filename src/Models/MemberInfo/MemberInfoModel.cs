/*
 * Plain data holders with no behaviour: MemberGetInfo carries a user with area and branch codes,
 * and ParkApp_Data carries one dated amount entry against an account number with user, branch,
 * member and staff fields.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.Web;

namespace ZenbeRia.Models.MemberInfo
{
    public class MemberGetInfo
    {
        public string UserId { get; set; }
        public string AreaCode { get; set; }
        public string BranchCode { get; set; }
    }
    public class ParkApp_Data
    {
        /// <summary>
        /// ID fits EF's key naming, but ApplicationDbContext has no DbSet for this class.
        /// </summary>
        public int ID { get; set; }
        public DateTime PDate { get; set; }
        public string AccountNumber { get; set; }
        public decimal Amount { get; set; }
        public string UserName { get; set; }
        public string BranchCode { get; set; }
        public int Cstatus { get; set; }
        public decimal EntryNo { get; set; }
        public string AreaCode { get; set; }
        public string CustIDNO { get; set; }
        public string MemberName { get; set; }
        public string StaffID { get; set; }
        /// <summary>
        /// Both dates are non-nullable, so an unset PDate or TDate reads as DateTime.MinValue
        /// rather than null.
        /// </summary>
        public DateTime TDate { get; set; }
    }

}
