/*
 * Holds a Web API controller whose actions return fixed placeholder values or do nothing.
 * [Authorize] requires an authenticated caller for every action. Its db context is released in
 * Dispose.
 */
using System.Data;
using System.Net.Http.Headers;
using System.Net.Http;
using System.Web.Http;
using System.Collections.Generic;
using System.Data.Entity;
using ZenbeRia.Models;

namespace ZenbeRia.Controllers
{
    [Authorize]
    public class ValuesController : ApiController
    {
        ApplicationDbContext db = new ApplicationDbContext();
        List<DataTable> responseObj = new List<DataTable>();
        /// <summary>
        /// Static, so one HttpClient instance is shared by every instance of this controller.
        /// </summary>
        private static HttpClient client = new HttpClient();
        // GET api/<controller>
        public IEnumerable<string> Get()
        {
            return new string[] { "value1", "value2" };
        }

        


        // GET api/<controller>/5
        public string Get(int id)
        {
            return "value";
        }

        // POST api/<controller>
        public void Post([FromBody]string value)
        {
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
        /// Web API disposes the controller after the request, and this releases the context that
        /// was created with it.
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
