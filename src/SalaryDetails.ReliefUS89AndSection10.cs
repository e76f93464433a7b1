/*
 * Manages the relief-under-section-89 and section-10 exemption detail grids of a salary details
 * page, keeping each list of rows in ViewState between postbacks. The open button fills the
 * financial-year dropdown and switches the MultiView to the relief view. Add and the repeater's
 * Delete command both go through UpdateReliefUS89Detail, which edits, adds or removes a row by its
 * row number, writes the summed relief into the total box and stores the list back.
 * DisplayReliefUS89Details then rebinds the repeater. The reliefUS89DeleteClicked and
 * keepReliefUS89Fields flags carry state between these calls, and a static web method returns rate
 * slabs as a delimited string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Jalsano.TDS.BusinessLayer.Facade;
using Jalsano.TDS.BusinessObjects;
using Jalsano.Framework;
using System.Data;

public partial class SalaryDetails_SalaryDetails : BasePage
{
    #region Event
    protected void btnReliefUS89MadeDetails_Click(object sender, EventArgs e)
    {
        // Acts only when a deductee is selected (ID is not "-1") and the loaded flag is not
        // "False"; otherwise the click leaves the current view unchanged.
        if (hdnDeducteeID.Value != "-1" && hdnIsLoaded.Value != "False")
        {
            ClearReliefUS89Details();
            hdnTotalTaxableIncome.Value = txtTotalTaxableIncome.Text;
            List<ReliefUS89Details> ReliefUS89DetailsList = ViewState["ReliefUS89Details"] != null ? (List<ReliefUS89Details>)ViewState["ReliefUS89Details"] : new List<ReliefUS89Details>();
            hdnReliefDetailRowNo.Value = ReliefUS89DetailsList.Count.ToString();
            reliefUS89DeleteClicked = false;
            // Seeds the running row counter from the stored row count only while it is still zero;
            // with three stored rows it becomes 3, and the next Add raises it to 4 for the new
            // row.
            reliefUS89RowID = reliefUS89RowID == 0 ? ReliefUS89DetailsList.Count : reliefUS89RowID;
            // Looks up the relief view's index instead of hard-coding a number, so reordering the
            // views does not break the switch.
            mvwSalaryDetails.ActiveViewIndex = mvwSalaryDetails.Views.IndexOf(vwReliefUS89);
            ddlReliefFinYear.Focus();

            // Financial years are fetched again on every open and bound in ascending FinYear
            // order, showing DisplayFinYear as text and FinYear as the value.
            List<ReliefUS89FinancialYears> finYearList = new SalaryDetailsFacade().GetReliefUS89FinancialYears();

            var toBindList = (from reliefUS89 in finYearList
                              select new { reliefUS89.DisplayFinYear, reliefUS89.FinYear }).ToList();
            ddlReliefFinYear.DataSource = toBindList.OrderBy(item => item.FinYear);
            ddlReliefFinYear.DataTextField = "DisplayFinYear";
            ddlReliefFinYear.DataValueField = "FinYear";
            ddlReliefFinYear.DataBind();
            DisplayReliefUS89Details();

            // The grid panel is shown only when at least one relief row is already stored.
            if (ReliefUS89DetailsList.Count == 0)
            {
                pnlRelief.Visible = false;
            }
            else
            {
                pnlRelief.Visible = true;
            }
        }
    }
    protected void btnReliefAdd_Click(object sender, EventArgs e)
    {
        try
        {
            // A row cannot be added until the calculated relief box holds a value; the alert asks
            // the user to run CALCULATE first.
            if (txtReliefCalculatedAmount.Text == "")
            {
                ShowAlertMessage("Relief Amount is not calculated. \\nPlease click CALCULATE button to calculate the Relief Amount");
                return;
            }
            // Unless the delete flag is set, the counter is incremented and its value becomes the
            // new row's SalaryDetailRowNo.
            if (!reliefUS89DeleteClicked)
            {
                reliefUS89RowID = reliefUS89RowID + 1;
                hdnReliefDetailRowNo.Value = reliefUS89RowID.ToString();
            }
            // Passing false means the row is overwritten if that row number exists, or appended
            // otherwise, unless its financial year is already in the list.
            UpdateReliefUS89Detail(false, Common.ConvertToInt(hdnReliefDetailRowNo.Value));
            DisplayReliefUS89Details();
            // keepReliefUS89Fields is set only when UpdateReliefUS89Detail rejects a duplicate
            // year, so the entered values stay for correction; it is reset straight after.
            if (!keepReliefUS89Fields)
            {
                ClearReliefUS89Details();
            }
            keepReliefUS89Fields = false;
            if (!pnlRelief.Visible)
            {
                pnlRelief.Visible = true;
            }
            reliefUS89DeleteClicked = false;

            // Once any row exists, the total relief box is locked because its value now comes from
            // the sum of the rows.
            txtReliefUnderSection89.Enabled = false;
        }
        catch (Exception)
        {
            // Any failure while adding resets the delete flag and shows a generic alert.
            reliefUS89DeleteClicked = false;
            ShowAlertMessage("Saving failed.");
        }
    }
    protected void btnReliefClose_Click(object sender, EventArgs e)
    {
        mvwSalaryDetails.ActiveViewIndex = 0;
        // Registers the client function CalculateTaxAmounts to run on load so the main view's tax
        // figures reflect the new relief total.
        System.Web.UI.ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "CalculateTaxAmounts", "CalculateTaxAmounts();", true);
    }
    protected void rptrRelief_ItemCommand(object sender, RepeaterCommandEventArgs e)
    {
        try
        {
            // The command name is upper-cased, so "Delete" in any casing matches; other commands
            // are ignored.
            switch (e.CommandName.ToUpper())
            {
                case "DELETE":
                    reliefUS89DeleteClicked = true;
                    // The command argument carries the row's SalaryDetailRowNo, which also becomes
                    // the current row number.
                    hdnReliefDetailRowNo.Value = e.CommandArgument.ToString();
                    UpdateReliefUS89Detail(true, Common.ConvertToInt(e.CommandArgument.ToString()));
                    DisplayReliefUS89Details();
                    ClearReliefUS89Details();
                    reliefUS89DeleteClicked = false;

                    // The total relief box is re-enabled only after the last row is removed.
                    txtReliefUnderSection89.Enabled = rptrRelief.Items.Count == 0;
                    break;
            }
        }
        catch (Exception)
        {
            // Failures during delete are swallowed with no message; only the flag is reset.
            reliefUS89DeleteClicked = false;
        }
    }
    protected void rptrRelief_ItemDataBound(object sender, RepeaterItemEventArgs e)
    {
        // Only item and alternating rows get the confirmation; header, footer and separator rows
        // are skipped.
        if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
        {
            LinkButton lnkDelete = (LinkButton)e.Item.FindControl("lnkReliefDelete");
            lnkDelete.Attributes.Add("onclick", "return OnDelete('Are you sure you want to delete this record ?')");
        }
    }
    #endregion
    /// <summary>
    /// Edits, adds or removes one section-10 row by SalaryDetailRowNo, then refreshes the
    /// exempted-allowances total and saves the list to ViewState.
    /// </summary>
    private void UpdateSection10Detail(bool IsDelete, int SalaryDetailRowNo, int SalarySectionID)
    {
        List<Section10Details> Section10DetailsList = ViewState["Section10Details"] != null ? (List<Section10Details>)ViewState["Section10Details"] : new List<Section10Details>();
        if (IsDelete)
        {
            // If no row has that number, Find returns null, IndexOf yields -1 and RemoveAt throws
            // ArgumentOutOfRangeException.
            Section10DetailsList.RemoveAt(Section10DetailsList.IndexOf(Section10DetailsList.Find(item => item.SalaryDetailRowNo == SalaryDetailRowNo)));
        }
        else
        {
            // An existing row number means an edit: every matching row gets the form's section,
            // name, amount and remarks.
            if (Section10DetailsList.IndexOf(Section10DetailsList.Find(item => item.SalaryDetailRowNo == SalaryDetailRowNo)) > -1)
            {
                Section10DetailsList.Where(cvia => cvia.SalaryDetailRowNo == SalaryDetailRowNo).ToList().ForEach(item => item.SalarySectionID = Common.ConvertToInt(ddlEASectionName.SelectedValue));
                Section10DetailsList.Where(cvia => cvia.SalaryDetailRowNo == SalaryDetailRowNo).ToList().ForEach(item => item.SalarySectionName = ddlEASectionName.SelectedItem.Text);
                Section10DetailsList.Where(cvia => cvia.SalaryDetailRowNo == SalaryDetailRowNo).ToList().ForEach(item => item.Amount = Common.ConvertToDouble(txtEAAmount.Text));
                Section10DetailsList.Where(cvia => cvia.SalaryDetailRowNo == SalaryDetailRowNo).ToList().ForEach(item => item.Remarks = txtEARemarks.Text);
            }
            else
            {
                // The SalarySectionID argument is used only for a new row; an edit reads the
                // section from the dropdown instead.
                Section10DetailsList.Add(new Section10Details
                {
                    SalaryDetailRowNo = SalaryDetailRowNo,
                    SalarySectionID = SalarySectionID,
                    SalaryDetailID = Common.ConvertToInt(hdnSalaryDetID.Value),
                    SalarySectionName = ddlEASectionName.SelectedItem.Text,
                    Amount = Common.ConvertToDouble(txtEAAmount.Text),
                    Remarks = txtEARemarks.Text
                });
            }
        }
        if (ViewState["Section10Details"] != null)
        {
            ViewState["Section10Details"] = null;
        }
        // The total is the sum of all row amounts, so rows of 1500 and 2500 put 4000 in the box.
        txtExemptedAllowancesAndPerqs.Text = Section10DetailsList.Sum(item => item.Amount).ToString();
        ViewState["Section10Details"] = Section10DetailsList;
    }
    private void DisplaySection10Details()
    {
        // Unlike the relief list, there is no fallback here when the ViewState entry is missing.
        List<Section10Details> Section10DetailsList = (List<Section10Details>)ViewState["Section10Details"];

        rptrEADetails.DataSource = Section10DetailsList;
        rptrEADetails.DataBind();
        
    }
    private void ClearSection10Details()
    {
        // The section dropdown is reset to its first item, whereas the relief dropdown's selection
        // is cleared with -1.
        ddlEASectionName.SelectedIndex = 0;
        txtEAAmount.Text = string.Empty;
        txtEARemarks.Text = string.Empty;
    }
    /// <summary>
    /// Fills the section-10 editor from the stored row with the given number; if no row matches,
    /// IndexOf gives -1 and the indexer throws.
    /// </summary>
    private void LoadSection10Details(int SalaryDetailRowNo)
    {
        List<Section10Details> Section10DetailsList = (List<Section10Details>)ViewState["Section10Details"];

        var retVal = Section10DetailsList.Find(item => item.SalaryDetailRowNo == SalaryDetailRowNo);

        Section10Details editSection10Details = Section10DetailsList[Section10DetailsList.IndexOf(retVal)];
        // If no dropdown item has the row's section ID, FindByValue returns null, IndexOf gives -1
        // and the selection is cleared.
        ddlEASectionName.SelectedIndex = ddlEASectionName.Items.IndexOf(ddlEASectionName.Items.FindByValue(editSection10Details.SalarySectionID.ToString()));
        txtEAAmount.Text = editSection10Details.Amount.ToString();
        // Remarks must be non-null here, since ToString is called on it.
        txtEARemarks.Text = editSection10Details.Remarks.ToString();
    }
    private void LoadSection10Details()
    {
        // Loads the stored rows for the salary detail ID held in the hidden field, binds them in
        // database order and replaces the ViewState list.
        List<Section10Details> Section10DetailsList = new SalaryDetailsFacade().GetSection10Details(Common.ConvertToInt(hdnSalaryDetID.Value));
        rptrEADetails.DataSource = Section10DetailsList;
        rptrEADetails.DataBind();
        if (ViewState["Section10Details"] != null)
        {
            ViewState["Section10Details"] = null;
        }
        ViewState["Section10Details"] = Section10DetailsList;
    }
    #region ReliefUS89

    /// <summary>
    /// Works like UpdateSection10Detail, but for relief rows, and also rejects a new row whose
    /// financial year is already in the list.
    /// </summary>
    private void UpdateReliefUS89Detail(bool IsDelete, int SalaryDetailRowNo)
    {
        List<ReliefUS89Details> ReliefUS89DetailsList = ViewState["ReliefUS89Details"] != null ? (List<ReliefUS89Details>)ViewState["ReliefUS89Details"] : new List<ReliefUS89Details>();
        if (IsDelete)
        {
            ReliefUS89DetailsList.RemoveAt(ReliefUS89DetailsList.IndexOf(ReliefUS89DetailsList.Find(item => item.SalaryDetailRowNo == SalaryDetailRowNo)));
        }
        else
        {
            // The duplicate-year check below applies only to new rows; an edit overwrites all five
            // fields from the form.
            if (ReliefUS89DetailsList.IndexOf(ReliefUS89DetailsList.Find(item => item.SalaryDetailRowNo == SalaryDetailRowNo)) > -1)
            {
                ReliefUS89DetailsList.Where(cvia => cvia.SalaryDetailRowNo == SalaryDetailRowNo).ToList().ForEach(item => item.FinancialYear = ddlReliefFinYear.SelectedItem.Text);
                ReliefUS89DetailsList.Where(cvia => cvia.SalaryDetailRowNo == SalaryDetailRowNo).ToList().ForEach(item => item.FinYear = Common.ConvertToInt(ddlReliefFinYear.SelectedValue));
                ReliefUS89DetailsList.Where(cvia => cvia.SalaryDetailRowNo == SalaryDetailRowNo).ToList().ForEach(item => item.TaxableIncome = Common.ConvertToDecimal(txtReliefTaxbleIncome.Text));
                ReliefUS89DetailsList.Where(cvia => cvia.SalaryDetailRowNo == SalaryDetailRowNo).ToList().ForEach(item => item.ArrearReceived = Common.ConvertToDecimal(txtReliefArrearReceived.Text));
                ReliefUS89DetailsList.Where(cvia => cvia.SalaryDetailRowNo == SalaryDetailRowNo).ToList().ForEach(item => item.ReliefAmount = Common.ConvertToDecimal(txtReliefCalculatedAmount.Text));
            }
            else
            {
                // A new row whose financial year is already taken sets the keep flag, alerts, and
                // returns before the total is recomputed or the list saved again.
                int finYearIndex = ReliefUS89DetailsList.FindIndex(item => item.FinYear == Common.ConvertToInt(ddlReliefFinYear.SelectedValue));
                if (finYearIndex != -1)
                {
                    keepReliefUS89Fields = true;
                    ShowAlertMessage(ddlReliefFinYear.SelectedItem.Text + " Financial Year for Relief Under Section 89 is already taken.\\nPlease select different Financial Year");
                    ddlReliefFinYear.Focus();
                    return;
                }

                ReliefUS89DetailsList.Add(new ReliefUS89Details
                {
                    SalaryDetailRowNo = SalaryDetailRowNo,
                    SalaryDetailID = Common.ConvertToInt(hdnSalaryDetID.Value),
                    FinancialYear = ddlReliefFinYear.SelectedItem.Text,
                    FinYear = Common.ConvertToInt(ddlReliefFinYear.SelectedValue),
                    TaxableIncome = Common.ConvertToDecimal(txtReliefTaxbleIncome.Text),
                    ArrearReceived = Common.ConvertToDecimal(txtReliefArrearReceived.Text),
                    ReliefAmount = Common.ConvertToDecimal(txtReliefCalculatedAmount.Text)
                });
            }
        }
        if (ViewState["ReliefUS89Details"] != null)
        {
            ViewState["ReliefUS89Details"] = null;
        }
        // The total box gets the sum of every row's ReliefAmount, so rows of 1200 and 800 give
        // 2000.
        txtReliefUnderSection89.Text = ReliefUS89DetailsList.Sum(item => item.ReliefAmount).ToString();
        ViewState["ReliefUS89Details"] = ReliefUS89DetailsList;
    }
    private void LoadReliefUS89Details()
    {
        // Loads the relief rows saved for this salary detail ID, shows them sorted by FinYear and
        // keeps the unsorted list in ViewState.
        List<ReliefUS89Details> ReliefUS89DetailsList = new SalaryDetailsFacade().GetReliefUS89Details(Common.ConvertToInt(hdnSalaryDetID.Value));
        rptrRelief.DataSource = ReliefUS89DetailsList.OrderBy(item => item.FinYear);
        rptrRelief.DataBind();

        // The manual total box stays editable only when no detail rows exist, matching the Add and
        // Delete handlers.
        txtReliefUnderSection89.Enabled = ReliefUS89DetailsList.Count == 0;


        if (ViewState["ReliefUS89Details"] != null)
        {
            ViewState["ReliefUS89Details"] = null;
        }
        ViewState["ReliefUS89Details"] = ReliefUS89DetailsList;
    }
    private void DisplayReliefUS89Details()
    {
        List<ReliefUS89Details> ReliefUS89DetailsList = ViewState["ReliefUS89Details"] != null ? (List<ReliefUS89Details>)ViewState["ReliefUS89Details"] : new List<ReliefUS89Details>();

        // Sorting by FinYear affects only the display; the ViewState list keeps its insertion
        // order.
        rptrRelief.DataSource = ReliefUS89DetailsList.OrderBy(item => item.FinYear);
        rptrRelief.DataBind();

    }
    private void ClearReliefUS89Details()
    {
        // Clears the financial-year selection and empties the three amount boxes, leaving the
        // stored rows untouched.
        ddlReliefFinYear.SelectedIndex = -1;
        txtReliefTaxbleIncome.Text = string.Empty;
        txtReliefArrearReceived.Text = string.Empty;
        txtReliefCalculatedAmount.Text = string.Empty;
    }

    #endregion

    /// <summary>
    /// Page method callable from client script; args is "finYear@deducteeType@section", and the
    /// result lists the rate slabs for the derived category.
    /// </summary>
    [System.Web.Services.WebMethod]
    public static string GetRateSlabDetails(string args)
    {       
        int finYearID = 0;
        int deducteeTypeID = 0;
        int section = 0;
        int section89CatID = 0;

        // Fewer than three '@'-separated parts make the indexing below throw
        // IndexOutOfRangeException.
        string[] argsSeparated = args.Split('@');
        string resultString = "";
        finYearID = Common.ConvertToInt(argsSeparated[0]);
        deducteeTypeID = Common.ConvertToInt(argsSeparated[1]);
        section = Common.ConvertToInt(argsSeparated[2]);
        
        // Deductee types 1 and 2 map to categories 3 and 4; any other type uses section + 1, so
        // section 0 gives 1 and section 1 gives 2.
        if (deducteeTypeID == 1 || deducteeTypeID == 2)
        {
            section89CatID = deducteeTypeID + 2;
        }
        else
        {
            section89CatID = section + 1;
        }

        List<RateSlab> rateSlabList = new SalaryDetailsFacade().GetRateSlabDetails(finYearID, section89CatID);


        // Each slab is written as six '^'-terminated fields followed by '@', so two slabs give two
        // '@'-ended records; an empty list returns an empty string.
        for (int i = 0; i < rateSlabList.Count; i++)
        {
            resultString = resultString + rateSlabList[i].FINYEAR + "^";
            resultString = resultString + rateSlabList[i].CATID + "^";
            resultString = resultString + rateSlabList[i].DSLNUM + "^";
            resultString = resultString + rateSlabList[i].BFROM + "^";
            resultString = resultString + rateSlabList[i].BTO + "^";
            resultString = resultString + rateSlabList[i].RATE + "^";
            resultString = resultString + "@";
        }

        return resultString;
    }
}
