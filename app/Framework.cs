/*
 * Holds shared helpers: text-to-number conversions that give 0 for blank or unparseable input,
 * extension forms of them, an amount formatter, and a per-session object for the user's earlier
 * choices. The extension methods only forward to Common, so both forms behave the same.
 * SessionHelper.Current creates one instance per ASP.NET session and stores it under a fixed key.
 * Every caller in the same session then reads and changes that same object's year, branch, sign-in
 * and autocomplete list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Web;
using Jalsano.TDS.Facade;

namespace Jalsano.Framework
{
    public static class Common
    {
        /// <summary>
        /// Both dates are static readonly, so each is built once per application domain and cannot
        /// be reassigned.
        /// </summary>
        public static readonly DateTime DefaultDate = new DateTime(1900, 1, 1);
        public static readonly DateTime DefaultDateF15GH = new DateTime(1753, 1, 1);

        /// <summary>0 for blank or bad text.</summary>
        public static int ConvertToInt(string value)
        {
            int result;
            // Null becomes an empty string before Trim, so null, whitespace, "12.5" and
            // overflowing text such as "99999999999" all give 0. Surrounding spaces are accepted.
            return int.TryParse((value ?? "").Trim(), out result) ? result : 0;
        }

        /// <summary>0 for blank or bad text.</summary>
        public static double ConvertToDouble(string value)
        {
            double result;
            // Parsing follows the current culture, so the decimal separator depends on the server.
            // A failed parse gives 0, which callers cannot tell apart from a real zero.
            return double.TryParse((value ?? "").Trim(), out result) ? result : 0;
        }

        /// <summary>0 for blank or bad text.</summary>
        public static decimal ConvertToDecimal(string value)
        {
            decimal result;
            return decimal.TryParse((value ?? "").Trim(), out result) ? result : 0;
        }
    }

    public static class ExtMetClass
    {
        /// <summary>An amount as the screen shows it: at most two decimals, blank stays blank,
        /// other text as given.</summary>
        public static string FormatString(string value)
        {
            double amount;
            if (string.IsNullOrWhiteSpace(value))
                return string.Empty;
            // Example: "1234.567" gives "1234.57", "12.5" stays "12.5" because it is not padded to
            // two decimals, and "abc" is returned unchanged. Midpoints use Math.Round's default
            // round-to-even rule.
            return double.TryParse(value.Trim(), out amount) ? Math.Round(amount, 2).ToString(CultureInfo.CurrentCulture) : value;
        }

        /// <summary>
        /// As an extension method it can be called on a null string reference without throwing, and
        /// then returns 0.
        /// </summary>
        public static int ConvertToInt(this string value)
        {
            return Common.ConvertToInt(value);
        }

        public static double ConvertToDouble(this string value)
        {
            return Common.ConvertToDouble(value);
        }
    }

    /// <summary>What the user chose on the larger program's earlier screens, kept in the session.</summary>
    public class SessionHelper
    {
        public static SessionHelper Current
        {
            get
            {
                // The first read in a session creates and stores the instance. Later reads return
                // that same object, so setting its properties needs no write-back to the session.
                SessionHelper current = (SessionHelper)HttpContext.Current.Session["SessionHelper"];
                if (current == null)
                {
                    current = new SessionHelper();
                    HttpContext.Current.Session["SessionHelper"] = current;
                }
                return current;
            }
        }

        public string FinYear { get; set; }
        public string FinancialYear { get; set; }
        public int SelectedBranchID { get; set; }
        public bool IsAuditTrial { get; set; }
        public AuthenticationService AuthenticationService { get; set; }
        /// <summary>
        /// The list is created with the object and has no setter, so callers add to it or clear it
        /// rather than replace it.
        /// </summary>
        public List<AutoCompleteParameter> AutoCompleteParameterList { get; } = new List<AutoCompleteParameter>();
    }
}
