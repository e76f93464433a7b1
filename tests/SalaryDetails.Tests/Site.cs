/*
 * Runs the web site inside the test process for the tests of the "Site" collection. The static
 * Host is created on first use of Site: the test assembly is copied into the site's bin folder, an
 * ASP.NET application host is started over the web folder, and it is given a fresh temporary data
 * directory. Site.Employee and Site.Loaded seed the database and open the salary screen. Browser
 * then sends GETs and form posts through Host.Process, carrying one session cookie across requests
 * and rebuilding each post from the inputs and selects of the last page, much as a real browser
 * submits a form.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Hosting;
using Jalsano.WebLicense;
using Xunit;

namespace SalaryDetails.Tests
{
    /// <summary>The site in process, with a database of its own made anew for the test run.</summary>
    public class Site
    {
        /// <summary>
        /// Local path of the test assembly; Root climbs five folders up from its directory to the
        /// web folder.
        /// </summary>
        private static readonly string Built = new Uri(typeof(Site).Assembly.CodeBase).LocalPath;
        public static readonly string Root = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(Built), "../../../../../web"));
        public static readonly Host Host = Start();

        private static Host Start()
        {
            // CreateApplicationHost loads the Host type in the new application domain from the
            // site's bin folder, so the test assembly must be there first; the copy overwrites one
            // left by an earlier run.
            File.Copy(Built, Path.Combine(Root, "bin", Path.GetFileName(Built)), true);
            Host host = (Host)ApplicationHost.CreateApplicationHost(typeof(Host), "/", Root);
            // A folder named with a fresh GUID gives each test run its own data directory.
            string data = Path.Combine(Path.GetTempPath(), "SalaryDetails.Tests." + Guid.NewGuid());
            Directory.CreateDirectory(data);
            host.DataDirectory(data);
            return host;
        }

        /// <summary>A new employee of branch 1, as the deductee screens would enter it.</summary>
        public static int Employee(string name, string employeeNo = "", int deducteeType = 0, int gender = 0, int isIndividual = 1)
        {
            // The insert and last_insert_rowid run as one scalar command that returns the new
            // row's id, which Convert.ToInt32 turns into an int.
            return Convert.ToInt32(Host.Scalar("INSERT INTO Deductee (BranchID, Name, EmployeeNo, PAN, DeducteeType, Gender, IsIndividual) VALUES (1, @Name, @No, 'ABCDE1234F', @Type, @Gender, @Individual); SELECT last_insert_rowid();",
                "@Name", name, "@No", employeeNo, "@Type", deducteeType, "@Gender", gender, "@Individual", isIndividual));
        }

        /// <summary>The screen, licensed with the features given, showing the employee loaded.</summary>
        public static Browser Loaded(int deducteeID, params Access[] features)
        {
            // ShowSalary is always licensed, ahead of any features the test adds.
            Host.Licence("2018-19", new[] { Access.ShowSalary }.Concat(features).ToArray());
            // Inserting the branch 1 deductor only when none exists lets every test call Loaded
            // without duplicating it.
            Host.Execute("INSERT INTO Deductor (BranchID, Name) SELECT 1, 'Deductor' WHERE NOT EXISTS (SELECT 1 FROM Deductor WHERE BranchID = 1)");
            // A new Browser starts a new session: the GET renders the empty form, and posting
            // btnLoad with the hidden deductee id and loaded flag fills it for that employee.
            return new Browser().Get().Post("btnLoad", "hdnDeducteeID", deducteeID.ToString(), "hdnIsLoaded", "True");
        }
    }

    /// <summary>
    /// All test classes in this collection share one host and database, so xUnit runs their tests
    /// one at a time.
    /// </summary>
    [CollectionDefinition("Site", DisableParallelization = true)]
    public class SiteCollection
    {
    }

    /// <summary>One user's browser: its session cookie, the page it shows, and its forms.</summary>
    public class Browser
    {
        public const string Page = "/SalaryDetails/SalaryDetails.aspx";
        /// <summary>
        /// Passed by reference to Host.Process on every request, so a session cookie set by the
        /// site is kept and sent with later requests.
        /// </summary>
        private string cookie;
        public string Html { get; private set; }
        public int Status { get; private set; }
        public string Location { get; private set; }

        public Browser Get(string path = Page)
        {
            return Send("GET", path, null);
        }

        /// <summary>
        /// Stores the response body, status and redirect location, and returns this browser so
        /// calls can be chained.
        /// </summary>
        private Browser Send(string verb, string path, string body)
        {
            int status;
            string location;
            Html = Site.Host.Process(verb, path, body, ref cookie, out status, out location);
            Status = status;
            Location = location;
            return this;
        }

        /// <summary>
        /// Posts the JSON body to the path and returns the reply, which also replaces Html.
        /// </summary>
        public string Call(string path, string json)
        {
            return Send("POST", path, json).Html;
        }

        private static string Attribute(string tag, string name)
        {
            // The attribute must follow whitespace and use double quotes; when it is absent the
            // result is null, otherwise its HTML-decoded value.
            Match m = Regex.Match(tag, "\\s" + name + "=\"([^\"]*)\"");
            return m.Success ? WebUtility.HtmlDecode(m.Groups[1].Value) : null;
        }

        /// <summary>The form's fields as the browser would post them.</summary>
        private Dictionary<string, string> Fields()
        {
            Dictionary<string, string> fields = new Dictionary<string, string>();
            foreach (Match input in Regex.Matches(Html, "<input [^>]*>"))
            {
                string tag = input.Value, type = Attribute(tag, "type"), name = Attribute(tag, "name");
                // Skips what a browser would not submit: inputs with no name, disabled inputs,
                // buttons, and radios or checkboxes that are not checked.
                if (name == null || tag.Contains("disabled=") || type == "submit" || type == "button" || (type == "radio" || type == "checkbox") && !tag.Contains("checked="))
                    continue;
                // An input without a value posts as empty, except a radio, which posts its id; a
                // later input with the same name overwrites an earlier one.
                fields[name] = Attribute(tag, "value") ?? (type == "radio" ? Attribute(tag, "id") : "");
            }
            foreach (Match select in Regex.Matches(Html, "<select [^>]*>(.*?)</select>", RegexOptions.Singleline))
            {
                // The pattern expects selected before value; a select with no selected option
                // posts its first option's value, and disabled selects are left out.
                Match chosen = Regex.Match(select.Groups[1].Value, "<option selected=\"selected\" value=\"([^\"]*)\"");
                Match first = Regex.Match(select.Groups[1].Value, "<option[^>]* value=\"([^\"]*)\"");
                if (!select.Value.Contains("disabled="))
                    fields[Attribute(select.Value, "name")] = WebUtility.HtmlDecode((chosen.Success ? chosen : first).Groups[1].Value);
            }
            return fields;
        }

        private string NameOf(string id)
        {
            // Form fields post under their name, which can differ from the id the tests use; an id
            // with no matching input or select throws ArgumentException.
            return Attribute(Regex.Match(Html, "<(input|select)[^>]* id=\"" + id + "\"[^>]*>").Value, "name") ?? throw new ArgumentException("no field " + id);
        }

        /// <summary>Posts the form back with the given fields (by id) changed, through a button
        /// (by id) or a link of a repeater (its text and command argument).</summary>
        public Browser Post(string button, params string[] idValuePairs)
        {
            Dictionary<string, string> fields = Fields();
            // Pairs are read two at a time and applied in order, so a later pair for the same id
            // wins.
            for (int i = 0; i < idValuePairs.Length; i += 2)
                fields[NameOf(idValuePairs[i])] = idValuePairs[i + 1];
            // A target prefixed with "__doPostBack:" (13 characters) is sent as the event target
            // with an empty argument. Any other button is posted by its name with a placeholder
            // value, which is how the page tells which button was pressed.
            if (button.StartsWith("__doPostBack:"))
            {
                fields["__EVENTTARGET"] = button.Substring(13);
                fields["__EVENTARGUMENT"] = "";
            }
            else
                fields[NameOf(button)] = "x";
            return Send("POST", Page, string.Join("&", fields.Select(f => HttpUtility.UrlEncode(f.Key) + "=" + HttpUtility.UrlEncode(f.Value))));
        }

        /// <summary>Picks the value in an AutoPostBack list.</summary>
        public Browser Change(string id, string value)
        {
            // The list's name becomes the event target, and its new value goes in the same post.
            return Post("__doPostBack:" + NameOf(id), id, value);
        }

        /// <summary>The postback target of the repeater link with that id whose row holds the text.</summary>
        public string Link(string id, int row)
        {
            // Collects every __doPostBack target in the page that ends with the id, in page order,
            // and picks the zero-based row; too few matches throw.
            return "__doPostBack:" + Regex.Matches(Html, "__doPostBack\\(&#39;([^&]*" + id + ")&#39;").Cast<Match>().Select(m => m.Groups[1].Value).ElementAt(row);
        }

        public string Value(string id)
        {
            string tag = Regex.Match(Html, "<input[^>]* id=\"" + id + "\"[^>]*>").Value;
            // Null means no input with that id; an input without a value attribute gives an empty
            // string.
            return tag == "" ? null : Attribute(tag, "value") ?? "";
        }

        public string Selected(string id)
        {
            Match select = Regex.Match(Html, "<select [^>]*id=\"" + id + "\"[^>]*>(.*?)</select>", RegexOptions.Singleline);
            // Returns the selected option's text, not its value, or an empty string when no option
            // is marked selected.
            return WebUtility.HtmlDecode(Regex.Match(select.Groups[1].Value, "<option selected=\"selected\" value=\"[^\"]*\">([^<]*)<").Groups[1].Value);
        }

        public List<string> Options(string id)
        {
            Match select = Regex.Match(Html, "<select [^>]*id=\"" + id + "\"[^>]*>(.*?)</select>", RegexOptions.Singleline);
            // Option texts in page order, HTML-decoded.
            return Regex.Matches(select.Groups[1].Value, ">([^<]*)</option>").Cast<Match>().Select(m => WebUtility.HtmlDecode(m.Groups[1].Value)).ToList();
        }
    }
}
