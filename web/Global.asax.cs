using System;
using System.Configuration;
using System.Web;
using Jalsano.Framework;

/// <summary>At session start, what the larger program's earlier screens would have chosen:
/// theme, year, branch, mode and the signed-in user, from the appSettings of web.config.</summary>
public class Global : HttpApplication
{
    protected void Session_Start(object sender, EventArgs e)
    {
        Session["SelectTheme"] = ConfigurationManager.AppSettings["SelectTheme"];
        SessionHelper.Current.FinYear = ConfigurationManager.AppSettings["FinYear"];
        SessionHelper.Current.FinancialYear = ConfigurationManager.AppSettings["FinancialYear"];
        SessionHelper.Current.SelectedBranchID = Common.ConvertToInt(ConfigurationManager.AppSettings["BranchID"]);
        SessionHelper.Current.IsAuditTrial = ConfigurationManager.AppSettings["IsAuditTrial"] == "true";
        SessionHelper.Current.AuthenticationService = new AuthenticationService
        {
            AuthenticatedUser = new AuthenticatedUser
            {
                UserID = Common.ConvertToInt(ConfigurationManager.AppSettings["UserID"]),
                IsSuperAdmin = ConfigurationManager.AppSettings["IsSuperAdmin"] == "true"
            }
        };
    }
}
