/*
 * Exposes a Web API controller whose POST action takes a table name and a dictionary of named
 * values (Data2Sync) and passes them, with a new SQL Server connection, to a shared helper. The
 * GET actions return fixed strings, and PUT and DELETE do nothing.
 */
using FormsAuthenticationExtensions;
using Hangfire;
using Newtonsoft.Json;
using RestSharp;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Linq.Dynamic.Core;
using System.Web;
using System.Web.Mvc;
using System.Web.UI;

namespace WebsiteProject.Controllers
{
    public class Data2Sync
    {
        public string table { get; set; }
        /// <summary>
        /// Deserialized from the request body's JSON object, and handed to the helper unchanged.
        /// </summary>
        public IDictionary<string, object> data { get; set; }
    }
    public class TestController : System.Web.Http.ApiController
    {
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
        public System.Web.Http.IHttpActionResult Post(Data2Sync model)
        {
            var table = model.table;
            var args = model.data;
            IDbConnection db = new System.Data.SqlClient.SqlConnection("Server=.\\SQLExpress;Database=TicketLocal;User Id=<user>;Password=<password>");
            // The connection is created but not opened here. Whatever the helper returns is sent
            // back as a 200 OK body.
            return Ok(Helper.CommonAction.BuildSqlStatement(args, table, db));
        }

        // PUT api/<controller>/5
        public void Put(int id, [System.Web.Http.FromBody]string value)
        {
        }

        // DELETE api/<controller>/5
        public void Delete(int id)
        {
        }
    }

    public class SyncObjectTemp
    {
        public string table { get; set; }
        public object data { get; set; }
    }
}
