/*
 * Forwards member-data requests from clients to a branch server and relays the answers. Each proxy
 * action reads the optional DeviceID and UserName headers. It looks up the RoutingInfo row whose
 * BranchCode matches the request, calls an endpoint at that row's Ip over HTTP, and returns the
 * result as JSON. Proxy actions record an ActivityLog through the shared db context: timings and
 * the branch address on success, or the exception message on failure. Each catch answers with a
 * 500 carrying the exception. The context lives as long as the controller and is released in
 * Dispose.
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
    public class MemberInfoController : ApiController
    {
        /// <summary>
        /// Web API creates a controller per request, so each request gets its own context, used
        /// both for routing lookups and for activity logging.
        /// </summary>
        public ApplicationDbContext db = new ApplicationDbContext();
        /// <summary>
        /// Placeholder GET that returns two fixed strings and calls nothing downstream.
        /// </summary>
        public IEnumerable<string> Get()
        {
            return new string[] { "value1", "value2" };
        }

        /// <summary>
        /// Returns the branch server's api/MemberAccountInfo answer for value.AreaCode, with
        /// value.BranchCode choosing which branch to call.
        /// </summary>
        public async Task<IHttpActionResult> Post([FromBody] MemberGetInfo value)
        {

            // The time is taken before the downstream call, so the success log holds both the
            // start time and the finish time.
            DateTime reqDateTime = DateTime.Now;
            var request = Request.Headers;
            string DeviceID = string.Empty;
            string UserName = string.Empty;
            string ApiInfo = "MemberInfo";
            // Both headers are optional; a missing one stays an empty string, and if a header
            // repeats only its first value is kept.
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
                HttpClient client = new HttpClient();
                // FirstOrDefault yields null when no RoutingInfo row has this branch code; reading
                // Ip then throws, and the catch logs it and returns 500.
                RoutingInfo routingInfo = db.RoutingInfos.Where(s => s.BranchCode == value.BranchCode).FirstOrDefault();
                client.BaseAddress = new Uri("http://" + routingInfo.Ip + "/");
                HttpResponseMessage response = await client.GetAsync("api/MemberAccountInfo?AreaCode=" + value.AreaCode);
                // A non-success status throws HttpRequestException here, so the branch's error
                // body is not relayed; the client gets the 500 path instead.
                response.EnsureSuccessStatusCode();
                // Deserializing without a target type gives a JSON.NET token tree, which Json
                // serializes again, so the branch's JSON keeps its shape.
                var jObject = Newtonsoft.Json.JsonConvert.DeserializeObject(response.Content.ReadAsStringAsync().Result);


                // The success entry carries the request time, the branch status code, the branch
                // base address and the finish time; SaveChanges then writes it.
                ActivityLog.SaveActivityLog(ref db, new ActivityLog(reqDateTime, UserDBModel.ScreenAction.Post, DeviceID, UserName, "All Active Member Information", ApiInfo, response.StatusCode.ToString(), client.BaseAddress.ToString(), DateTime.Now));
                db.SaveChanges();
                return Json(jObject);
            }
            catch (Exception ex)
            {

                // The error entry uses the constructor without timestamps or address, stores
                // ex.Message, and is saved before the response is built.
                ActivityLog.SaveActivityLog(ref db, new ActivityLog(UserDBModel.ScreenAction.Post, DeviceID, UserName, ex.Message, ApiInfo, "", ""));
                db.SaveChanges();
                // The response body is the serialized exception, written with the JSON formatter.
                return Content(HttpStatusCode.InternalServerError, ex, Configuration.Formatters.JsonFormatter);
            }

        }


        /// <summary>
        /// Proxies the branch's api/CollectableData and follows the same flow as Post, but logs as
        /// a Get action with an empty description. With no verb attribute and no verb prefix, Web
        /// API maps it to POST.
        /// </summary>
        [Route("api/CollectableData")]
        public async Task<IHttpActionResult> CollectableData([FromBody] MemberGetInfo value)
        {

            DateTime reqDateTime = DateTime.Now;
            var request = Request.Headers;
            string DeviceID = string.Empty;
            string UserName = string.Empty;
            string ApiInfo = "api/CollectableData";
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
                HttpClient client = new HttpClient();
                RoutingInfo routingInfo = db.RoutingInfos.Where(s => s.BranchCode == value.BranchCode).FirstOrDefault();
                client.BaseAddress = new Uri("http://" + routingInfo.Ip + "/");
                HttpResponseMessage response = await client.GetAsync("api/CollectableData?AreaCode=" + value.AreaCode);
                response.EnsureSuccessStatusCode();
                var jObject = Newtonsoft.Json.JsonConvert.DeserializeObject(response.Content.ReadAsStringAsync().Result);


                ActivityLog.SaveActivityLog(ref db, new ActivityLog(reqDateTime, UserDBModel.ScreenAction.Get, DeviceID, UserName, "", ApiInfo, response.StatusCode.ToString(), client.BaseAddress.ToString(), DateTime.Now));
                db.SaveChanges();
                return Json(jObject);
            }
            catch (Exception ex)
            {

                ActivityLog.SaveActivityLog(ref db, new ActivityLog(UserDBModel.ScreenAction.Get, DeviceID, UserName, ex.Message, ApiInfo, "", ""));
                db.SaveChanges();
                return Content(HttpStatusCode.InternalServerError, ex, Configuration.Formatters.JsonFormatter);
            }

        }


        /// <summary>
        /// Proxies the branch's api/AllDataByAreaCode and, unlike the other actions, wraps the
        /// answer in an object, so clients read it under the result property.
        /// </summary>
        [Route("api/AllDatabyUser")]
        public async Task<IHttpActionResult> AllDatabyUser([FromBody] MemberGetInfo value)
        {

            DateTime reqDateTime = DateTime.Now;
            var request = Request.Headers;
            string DeviceID = string.Empty;
            string UserName = string.Empty;
            string ApiInfo = "api/AllDatabyUser";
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
                HttpClient client = new HttpClient();
                RoutingInfo routingInfo = db.RoutingInfos.Where(s => s.BranchCode == value.BranchCode).FirstOrDefault();
                client.BaseAddress = new Uri("http://" + routingInfo.Ip + "/");
                HttpResponseMessage response = await client.GetAsync("api/AllDataByAreaCode?AreaCode=" + value.AreaCode);
                response.EnsureSuccessStatusCode();
                var jObject = Newtonsoft.Json.JsonConvert.DeserializeObject(response.Content.ReadAsStringAsync().Result);

                //Save the log for request to db 


                ActivityLog.SaveActivityLog(ref db, new ActivityLog(reqDateTime, UserDBModel.ScreenAction.Get, DeviceID, UserName, "", ApiInfo, response.StatusCode.ToString(), client.BaseAddress.ToString(), DateTime.Now));
                db.SaveChanges();
                return Json(new { result = jObject });
            }
            catch (Exception ex)
            {

                ActivityLog.SaveActivityLog(ref db, new ActivityLog(UserDBModel.ScreenAction.Get, DeviceID, UserName, ex.Message, ApiInfo, "", ""));

                return Content(HttpStatusCode.InternalServerError, ex, Configuration.Formatters.JsonFormatter);
            }

        }

        /// <summary>
        /// Sends a batch of collection records to one branch's api/MemberAccountInfo as a JSON
        /// body.
        /// </summary>
        [HttpPost]
        [Route("api/Collection")]
        public async Task<IHttpActionResult> ParkData([FromBody] List<ParkApp_Data> value)
        {

            DateTime reqDateTime = DateTime.Now;
            var request = Request.Headers;
            string DeviceID = string.Empty;
            string UserName = string.Empty;
            string ApiInfo = "api/Collection";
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
                // An empty list returns JSON 0 straight away, with no routing lookup, no
                // downstream call and no log entry.
                if (value.Count == 0)
                {
                    return Json(0);
                }
                var client = new HttpClient();
                // Only the first record decides routing, so records with other branch codes in the
                // same batch go to that same branch.
                var branchCode = value[0].BranchCode;
                RoutingInfo routingInfo = db.RoutingInfos.Where(s => s.BranchCode == branchCode).FirstOrDefault();
                client.BaseAddress = new Uri("http://" + routingInfo.Ip + "/");

                HttpResponseMessage response = await client.PostAsJsonAsync("api/MemberAccountInfo", value);
                response.EnsureSuccessStatusCode();
                // The branch's body is relayed unparsed as a JSON string; for example, a body of 1
                // comes back as the string "1".
                string statusCode = response.Content.ReadAsStringAsync().Result;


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

        // PUT api/<controller>/5
        public void Put(int id, [FromBody]string value)
        {
        }

        // DELETE api/<controller>/5
        public void Delete(int id)
        {
        }

        /// <summary>
        /// Disposing the controller also disposes the context it created.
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
