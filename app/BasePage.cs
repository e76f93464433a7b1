using System;
using System.Web;
using System.Web.UI;
using Jalsano.Framework;
using Jalsano.Security;
using Jalsano.TDS.BusinessLayer;
using Jalsano.TDS.BusinessLayer.Facade;

/// <summary>What every screen of the program shares.</summary>
public class BasePage : Page
{
    /// <summary>Shows the message in an alert once the page has loaded.</summary>
    public static void ShowAlertMessage(string message)
    {
        Page page = (Page)HttpContext.Current.Handler;
        ScriptManager.RegisterStartupScript(page, page.GetType(), message, "alert('" + message.Replace("'", "\\'") + "');", true);
    }

    /// <summary>Whether the signed-in user may use the control of the form: a super admin may use
    /// every one, others those the database grants them.</summary>
    public bool CheckAccessForControl(string formName, string controlName)
    {
        AuthenticatedUser user = SessionHelper.Current.AuthenticationService.AuthenticatedUser;
        return user.IsSuperAdmin || Convert.ToInt32(Database.Scalar("SELECT COUNT(*) FROM UserRights WHERE UserID = @UserID AND FormName = @FormName AND ControlName = @ControlName",
            "@UserID", user.UserID, "@FormName", formName, "@ControlName", controlName)) > 0;
    }

    /// <summary>The decrypted query-string value, null when there is none.</summary>
    public string Decrypt_Query_String_Master(string value)
    {
        return string.IsNullOrEmpty(value) ? null : QueryStringCrypto.Decrypt(value);
    }

    /// <summary>Whether the µ-delimited audit code, such as µSALDETAILUPDµ, is audited.</summary>
    public bool FindString(string code)
    {
        return new DefaultSettingsFacade().GetDefaultSettings().AuditCodes.Contains(code);
    }
}
