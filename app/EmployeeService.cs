/*
 * Both web methods run the same prefix search over the Deductee table for the session's branch;
 * they differ only in the column searched and shown. The session's filter list becomes two flags.
 * Each matching row becomes a JSON string holding its display text and packed details.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Script.Serialization;
using System.Web.Script.Services;
using System.Web.Services;
using Jalsano.Framework;
using Jalsano.TDS.BusinessLayer;
using Jalsano.TDS.Facade;

/// <summary>The employee autocomplete of the screens: the employees of the session's branch,
/// filtered by the session's AutoCompleteParameterList. Each item is {"First": text shown,
/// "Second": "id@deductee type@gender@details"}.</summary>
[WebService(Namespace = "http://tempuri.org/")]
[ScriptService]
public class EmployeeService : WebService
{
    /// <summary>By name, for the ordinary mode.</summary>
    [WebMethod(EnableSession = true)]
    public string[] GetAllEmployeeBranch(string prefixText, int count)
    {
        return Find("Name", prefixText, count);
    }

    /// <summary>By employee number, for audit mode.</summary>
    [WebMethod(EnableSession = true)]
    public string[] GetEmployeeRefNoForAutoComplete(string prefixText, int count)
    {
        return Find("EmployeeNo", prefixText, count);
    }

    /// <summary>
    /// column goes into the SQL text unbound, so it must be a Deductee column; the callers pass
    /// only Name and EmployeeNo.
    /// </summary>
    private string[] Find(string column, string prefixText, int count)
    {
        List<AutoCompleteParameter> filters = SessionHelper.Current.AutoCompleteParameterList;
        // A flag is on only if some filter of that kind holds "1". With no such filter, the
        // matching condition below passes every row.
        bool onlyEligible = filters.Any(f => f.DisplayName == AutoCompleteParameterEnum.IsOnlyEligibleForDeduction && f.Value == "1");
        bool onlyIndividuals = filters.Any(f => f.DisplayName == AutoCompleteParameterEnum.IsIndividual && f.Value == "1");
        JavaScriptSerializer json = new JavaScriptSerializer();
        // Prefix E1 on EmployeeNo matches E10 and E15; results are ordered by that column and cut
        // to count rows.
        return Database.Query("SELECT DeducteeID, " + column + ", DeducteeType, Gender, Name, EmployeeNo, PAN FROM Deductee WHERE BranchID = @BranchID AND "
                + column + " LIKE @Prefix || '%' AND (@OnlyEligible = 0 OR IsEligibleForDeduction = 1) AND (@OnlyIndividuals = 0 OR IsIndividual = 1) ORDER BY " + column + " LIMIT @Count",
            row => json.Serialize(new
            {
                First = row.GetString(1),
                Second = row.GetInt64(0) + "@" + row.GetInt64(2) + "@" + row.GetInt64(3) + "@" + row.GetString(4) + " (Employee No. " + row.GetString(5) + ", PAN " + row.GetString(6) + ")"
            }),
            "@BranchID", SessionHelper.Current.SelectedBranchID, "@Prefix", prefixText, "@OnlyEligible", onlyEligible ? 1 : 0,
            "@OnlyIndividuals", onlyIndividuals ? 1 : 0, "@Count", count).ToArray();
    }
}
