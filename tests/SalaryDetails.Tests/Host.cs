/*
 * Bridges the tests into the ASP.NET application domain. Tests call it across the domain boundary,
 * as a MarshalByRefObject. It runs requests through HttpRuntime with its own SimpleWorkerRequest,
 * and it changes licence grants, settings, the data folder and table rows inside the site. Process
 * sends in the verb, path, body and cookie. It returns the body text plus the status, the redirect
 * location and any new session cookie, which the caller passes to its next request.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Configuration;
using System.Web.Hosting;
using Jalsano;
using Jalsano.TDS.BusinessLayer;
using Jalsano.WebLicense;

namespace SalaryDetails.Tests
{
    /// <summary>Lives in the site's own application domain: runs requests through ASP.NET, and
    /// sets up what the tests need there (licence grants, settings, rows).</summary>
    public class Host : MarshalByRefObject
    {
        public override object InitializeLifetimeService()
        {
            // A null lease means the remote proxy never expires, so a long test run keeps its
            // handle on the host.
            return null;
        }

        public string Process(string verb, string pathAndQuery, string body, ref string cookie, out int status, out string location)
        {
            Request request = new Request(verb, pathAndQuery, body, cookie);
            HttpRuntime.ProcessRequest(request);
            request.Output.Flush();
            // The cookie is replaced only when the response sets one. Otherwise the caller keeps
            // its current session.
            if (request.SessionCookie != null)
                cookie = request.SessionCookie;
            status = request.Status;
            location = request.Location;
            // The collected response bytes are decoded as UTF-8.
            return Encoding.UTF8.GetString(request.Body.ToArray());
        }

        /// <summary>The licence grants these features for the year, and no others.</summary>
        public void Licence(string financialYear, params Access[] granted)
        {
            // Every Access value is written for that year: true if it is listed, false otherwise.
            // Licence(year, ShowSalary) therefore grants ShowSalary and clears the other eight.
            foreach (Access access in Enum.GetValues(typeof(Access)))
                ApplicationHelper.Current.License.Features[financialYear].AccessControls[access] = Array.IndexOf(granted, access) >= 0;
        }

        /// <summary>What the earlier screens chose, for the screen's sessions that start from now on.</summary>
        public void Setting(string key, string value)
        {
            // Reads the appSettings collection as configuration resolves it for the page's path.
            NameValueCollection settings = (NameValueCollection)WebConfigurationManager.GetSection("appSettings", "/SalaryDetails/SalaryDetails.aspx");
            // That collection is read-only. Reflection clears its non-public IsReadOnly flag so
            // the value can be changed in place.
            typeof(NameObjectCollectionBase).GetProperty("IsReadOnly", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(settings, false, null);
            settings[key] = value;
        }

        public void DataDirectory(string folder)
        {
            // Sets the folder that the |DataDirectory| placeholder in connection strings resolves
            // to.
            AppDomain.CurrentDomain.SetData("DataDirectory", folder);
        }

        public string Encrypt(string value)
        {
            // Encryption runs inside the site's domain, so it reads the same QueryStringKey
            // setting the site uses to decrypt.
            return Jalsano.Security.QueryStringCrypto.Encrypt(value);
        }

        public int Execute(string sql, params object[] parameters)
        {
            // The parameters are passed through as given. The tests pass name and value pairs such
            // as "@ID", id.
            return Database.Execute(sql, parameters);
        }

        public object Scalar(string sql, params object[] parameters)
        {
            return Database.Scalar(sql, parameters);
        }

        private class Request : SimpleWorkerRequest
        {
            private readonly string verb, path, cookie;
            private readonly byte[] body;
            public readonly MemoryStream Body = new MemoryStream();
            public readonly StringWriter Output;
            public string SessionCookie, Location;
            public int Status = 200;

            /// <summary>
            /// Splits at '?': "a/b?x=1" gives path "a/b" and query "x=1". With no '?', the query is
            /// empty.
            /// </summary>
            public Request(string verb, string pathAndQuery, string body, string cookie)
                : this(verb, pathAndQuery.Split('?')[0], pathAndQuery.Contains("?") ? pathAndQuery.Split('?')[1] : "", body, cookie, new StringWriter())
            {
            }

            private Request(string verb, string path, string query, string body, string cookie, StringWriter output)
                : base(path.TrimStart('/'), query, output)
            {
                this.verb = verb;
                this.path = path;
                this.cookie = cookie;
                // A null body becomes an empty array, so a GET reports zero length.
                this.body = Encoding.UTF8.GetBytes(body ?? "");
                Output = output;
            }

            public override string GetHttpVerbName() { return verb; }
            public override string GetUriPath() { return path; }
            /// <summary>
            /// Takes the path up to the first segment with an extension.
            /// "/Services/EmployeeService.asmx/GetAllEmployeeBranch" gives the file path
            /// "/Services/EmployeeService.asmx"; GetPathInfo then returns "/GetAllEmployeeBranch".
            /// </summary>
            public override string GetFilePath() { return Regex.Match(path, @"^.*?\.\w+(?=/|$)").Value; }
            public override string GetPathInfo() { return path.Substring(GetFilePath().Length); }
            public override byte[] GetPreloadedEntityBody() { return body; }
            public override int GetPreloadedEntityBodyLength() { return body.Length; }
            public override bool IsEntireEntityBodyIsPreloaded() { return true; }

            public override string GetKnownRequestHeader(int index)
            {
                switch (index)
                {
                    // A POST body that starts with '{' is sent as JSON, as page methods and script
                    // service calls expect. Any other POST body is sent as form data.
                    case HeaderContentType: return verb == "POST" ? (body.Length > 0 && body[0] == '{' ? "application/json; charset=utf-8" : "application/x-www-form-urlencoded") : null;
                    // Content-Length is reported only for POST.
                    case HeaderContentLength: return verb == "POST" ? body.Length.ToString() : null;
                    // The caller's session cookie goes out with every request.
                    case HeaderCookie: return cookie;
                }
                return base.GetKnownRequestHeader(index);
            }

            /// <summary>
            /// Only the status code is recorded; its description is ignored.
            /// </summary>
            public override void SendStatus(int statusCode, string statusDescription) { Status = statusCode; }

            public override void SendKnownResponseHeader(int index, string value)
            {
                if (index == HeaderLocation) Location = value;
                // Only the name=value part before the first ';' is kept, dropping attributes such
                // as the path.
                if (index == HeaderSetCookie) SessionCookie = value.Split(';')[0];
            }

            public override void SendUnknownResponseHeader(string name, string value)
            {
                // Handles the same two headers when the runtime sends them as unknown headers.
                if (name.Equals("Set-Cookie", StringComparison.OrdinalIgnoreCase)) SessionCookie = value.Split(';')[0];
                if (name.Equals("Location", StringComparison.OrdinalIgnoreCase)) Location = value;
            }

            /// <summary>
            /// Response chunks are appended in order to build the full body.
            /// </summary>
            public override void SendResponseFromMemory(byte[] data, int length) { Body.Write(data, 0, length); }
        }
    }
}
