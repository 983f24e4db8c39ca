/*
 * Proxies customer payment lookups and payment batches to branch servers and relays the branch
 * answers. The branch comes from RoutingInfo: the GET takes the branch code from the customer ID,
 * and the POST takes it from the first record. Failures are written as ActivityLog entries and
 * answered with a 500 carrying the exception. The db context belongs to the controller and is
 * disposed with it.
 */
using ZenbeRia.Models;
using Microsoft.AspNet.Identity;
using Microsoft.AspNet.Identity.EntityFramework;
using Microsoft.AspNet.Identity.Owin;
using Microsoft.Owin.Security;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Web.Http;
using ZenbeRia.Models.MemberInfo;
using ZenbeRia.Models.UserDBModel;
using UserDBModel = ZenbeRia.Models.UserDBModel;
using Newtonsoft.Json;
using System.Threading.Tasks;



namespace ZenbeRia.Controllers
{
    
    public class UpayController : ApiController
    {
        private ApplicationDbContext db = new ApplicationDbContext();
        private static HttpClient client = new HttpClient();
        /// <summary>
        /// Fetches the branch's api/TeltazoPayment data for one customer ID and relays it as JSON;
        /// successful lookups write no activity log.
        /// </summary>
        [Route("api/TeltazoUpay/{CustIDNO}")]
        public async Task<IHttpActionResult> Get([FromUri] string CustIDNO)
        {
            DateTime reqDateTime = DateTime.Now;
            var request = Request.Headers;
           

            try
            {
                // The branch code is the ID's first three characters, so 1234567 routes to branch
                // 123; an ID shorter than three characters throws and takes the 500 path.
                string branchcode = CustIDNO.Substring(0, 3);
                HttpClient client = new HttpClient();
                // If no RoutingInfo row matches, routingInfo is null, which also ends in the 500
                // path.
                RoutingInfo routingInfo = db.RoutingInfos.Where(s => s.BranchCode == branchcode).FirstOrDefault();
                client.BaseAddress = new Uri("http://" + routingInfo.Ip + "/");
                HttpResponseMessage response = await client.GetAsync("api/TeltazoPayment?CustIDNO=" + CustIDNO);
                // A non-success branch status throws here and is reported as a 500 rather than
                // passed through.
                response.EnsureSuccessStatusCode();
                var jObject = Newtonsoft.Json.JsonConvert.DeserializeObject(response.Content.ReadAsStringAsync().Result);
                
                return Json(jObject);
            }
            catch (Exception ex)
            {
                // DeviceID and UserName are read inline, as empty strings when absent, and are
                // stored with the exception message.
                ActivityLog.SaveActivityLog(ref db, new ActivityLog(UserDBModel.ScreenAction.Get, request.Contains("DeviceID") ? request.GetValues("DeviceID").First() : "", request.Contains("UserName") ? request.GetValues("UserName").First() : "", ex.Message, "api/TeltazoUpay", "", ""));
                return Content(HttpStatusCode.InternalServerError, ex, Configuration.Formatters.JsonFormatter);
            }

        }
         /// <summary>
         /// Posts a batch of payment records to the api/TeltazoPayment endpoint of the branch named
         /// by the first record's BranchCode, then relays the reply body as a JSON string.
         /// </summary>
         [HttpPost]
        [Route("api/TeltazoAppCollection")]
        public async Task<IHttpActionResult> ParkData([FromBody] List<ParkApp_Data> value)
        {

            DateTime reqDateTime = DateTime.Now;
            var request = Request.Headers;
            string DeviceID = string.Empty;
            string UserName = string.Empty;
            string ApiInfo = "api/TeltazoAppCollection";
            if (request.Contains("DeviceID"))
            {
                DeviceID = request.GetValues("DeviceID").First();
            }
            if (request.Contains("UserName"))
            {
                UserName = request.GetValues("UserName").First();
            }



            try
            {
                // An empty batch returns JSON 0 without contacting a branch or writing a log.
                if (value.Count == 0)
                {
                    return Json(0);
                }
                var client = new HttpClient();
                var branchCode = value[0].BranchCode;
                RoutingInfo routingInfo = db.RoutingInfos.Where(s => s.BranchCode == branchCode).FirstOrDefault();
                client.BaseAddress = new Uri("http://" + routingInfo.Ip + "/");

                HttpResponseMessage response = await client.PostAsJsonAsync("api/TeltazoPayment", value);
                response.EnsureSuccessStatusCode();
                string statusCode = response.Content.ReadAsStringAsync().Result;


                // On success the entry holds the start and finish times and the branch status and
                // address; SaveChanges persists it.
                ActivityLog.SaveActivityLog(ref db, new ActivityLog(reqDateTime, UserDBModel.ScreenAction.Post, DeviceID, UserName, "", ApiInfo, response.StatusCode.ToString(), client.BaseAddress.ToString(), DateTime.Now));
                db.SaveChanges();
                return Json(statusCode);
            }
            catch (Exception ex)
            {

                ActivityLog.SaveActivityLog(ref db, new ActivityLog(UserDBModel.ScreenAction.Post, DeviceID, UserName, ex.Message, ApiInfo, "", ""));
                return Content(HttpStatusCode.InternalServerError, ex, Configuration.Formatters.JsonFormatter);
            }

        }

        /// <summary>
        /// Disposing the controller releases its own context.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                db.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
