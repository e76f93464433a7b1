/*
 * Code-behind for the deductions, "more details" and exempted-allowances screens of one salary
 * page, all views of the same multiview that the click handlers switch between and that return to
 * view 0. Chapter VI-A deductions are read from a list: LoadChapterVIADetails computes capped
 * totals into hidden fields first, then LoadDetail fills the editor for the selected section,
 * reading those hidden fields. The 80C breakdown rows live in ViewState["C80CDetails"] and lock
 * the 80C amount boxes when present. The lender and superannuation details go to
 * Session["MoreDetails"] as a one-item list. Section 10 rows are numbered through section10RowID,
 * with section10EditDeleteClicked telling a save whether it edits an existing row or adds one.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Jalsano.TDS.Facade;
using Jalsano.TDS.BusinessLayer.Facade;
using Jalsano.TDS.BusinessObjects;
using System.Collections.Generic;
using Jalsano.Framework;
using System.Web.UI.HtmlControls;
using System.Drawing;
using Jalsano.TDS.BusinessLayer;
using System.Data.SqlClient;
using OfficeOpenXml;
using OfficeOpenXml.Style;
using Jalsano.Security;

public partial class SalaryDetails_SalaryDetails : BasePage
{
    #region 80C Local Custom method(s)
    /// <summary>
    /// Fills the 80C breakdown editor from the ViewState list, matching on CVIA80CID. If no entry
    /// has that ID, Find returns null, IndexOf gives -1 and the indexer throws, so callers must
    /// pass an ID that is in the list.
    /// </summary>
    private void Load80CDetails(int CVIA80CID)
    {
        List<CVIA80C> items = (List<CVIA80C>)ViewState["C80CDetails"];
        CVIA80C item = items[items.IndexOf(items.Find(i => i.CVIA80CID == CVIA80CID))];
        // The hidden field takes the detail-row ID, not the CVIA80CID used to find the entry.
        hdnCVIA80CID.Value = item.CVIA80CDetID.ToString();

        ddlParticulars.SelectedIndex = ddlParticulars.Items.IndexOf(ddlParticulars.Items.FindByValue(item.CVIA80CID.ToString()));
        txt80CGross.Text = item.GrossAmount.ToString();
        txt80CQualifying.Text = item.QualifyingAmount.ToString();
        txt80CDeductible.Text = item.DeductibleAmount.ToString();
    }
    /// <summary>
    /// The facade returns a bool; on false the user sees the generic "Saving failed." message, the
    /// same text the save paths use.
    /// </summary>
    private void Delete80CDetail(int CVIA80CDetID)
    {
        if (new SalaryDetailsFacade().Delete80CDetail(CVIA80CDetID))
            ShowAlertMessage("Record deleted successfully.");
        else
            ShowAlertMessage("Saving failed.");
    }

    /// <summary>
    /// Puts the breakdown editor back to the first drop-down entry and blank amounts, and sets the
    /// hidden detail ID back to -1.
    /// </summary>
    private void Clear80CDetails()
    {
        ddlParticulars.SelectedIndex = 0;
        txt80CGross.Text = string.Empty;
        txt80CQualifying.Text = string.Empty;
        txt80CDeductible.Text = string.Empty;
        hdnCVIA80CID.Value = "-1";
    }

    #endregion
    private void LoadDetail(ChapterVIADetails chapterVIADetails)
    {
        txtGrossAmount.Text = ExtMetClass.FormatString(Convert.ToString(chapterVIADetails.GrossAmount));
        if (chapterVIADetails.SalarySectionID == 3) //80C Total Qualifying allow Max. 1.50 lakh & Deductable amount should be 1.5 lakhs or less than 1.5 lakh
        {
            // At or over the limit both boxes show 150000 whatever was stored; for example a gross
            // of 180000 shows 150000 and 150000, while a gross of 120000 shows the stored
            // qualifying and deductible values.
            if (chapterVIADetails.GrossAmount >= 150000)
            {
                txtQualifyingAmount.Text = "150000";
                txtDeductibleAmount.Text = "150000";
            }
            else
            {
                txtQualifyingAmount.Text = ExtMetClass.FormatString(Convert.ToString(chapterVIADetails.QualifyingAmount));
                txtDeductibleAmount.Text = ExtMetClass.FormatString(Convert.ToString(chapterVIADetails.DeductibleAmount));
            }
        }
        else if (chapterVIADetails.SalarySectionID == 20)
        //80CCC is a sub-section of 80C.Hence Maximum limit to deduct the same section shouldn't be considered
        {
            txtQualifyingAmount.Text = ExtMetClass.FormatString(Convert.ToString(chapterVIADetails.QualifyingAmount));
            txtDeductibleAmount.Text = ExtMetClass.FormatString(Convert.ToString(chapterVIADetails.DeductibleAmount));
        }
        else if (chapterVIADetails.SalarySectionID != 20 && chapterVIADetails.SalarySectionID != 3)
        {
            // Reached for every section except 3 and 20, so this branch and the 20 branch fill the
            // boxes the same way.
            txtQualifyingAmount.Text = ExtMetClass.FormatString(Convert.ToString(chapterVIADetails.QualifyingAmount));
            txtDeductibleAmount.Text = ExtMetClass.FormatString(Convert.ToString(chapterVIADetails.DeductibleAmount));
        }

        txtRemarks.Text = chapterVIADetails.Remarks ?? string.Empty;

        rbnValue1.Visible = false;
        rbnValue2.Visible = false;
        rbnValue3.Visible = false;
        // All three amount boxes are re-enabled here; for 80C, SetColor below may disable them
        // again when breakdown rows exist.
        txtGrossAmount.Enabled = true;
        txtQualifyingAmount.Enabled = true;
        txtDeductibleAmount.Enabled = true;
        switch (chapterVIADetails.SalarySectionName)
        {
            case "80C":
                lblMaxLimit.Visible = false;
                rbnValue1.Visible = false;
                rbnValue2.Visible = false;
                rbnValue3.Visible = false;
                // Pensioners skip SetColor, so their 80C boxes stay enabled and keep their
                // existing colour.
                if (!IsPensioner)
                    SetColor();

                hdn80CGross.Value = ExtMetClass.FormatString(Convert.ToString(chapterVIADetails.GrossAmount));
                hdn80CDeductible.Value = ExtMetClass.FormatString(Convert.ToString(chapterVIADetails.DeductibleAmount));
                hdn80CQualifying.Value = ExtMetClass.FormatString(Convert.ToString(chapterVIADetails.QualifyingAmount));
                break;
            case "80CCC":
                lblMaxLimit.Visible = false;
                rbnValue1.Visible = false;
                rbnValue2.Visible = false;
                rbnValue3.Visible = false;
                // When the combined 80C-related deduction has already reached the 150000 cap, the
                // hidden 80CCC value is blanked; otherwise it carries this section's deductible
                // amount.
                hdn80CCC.Value = ExtMetClass.FormatString(Convert.ToDouble(hdn80CrelatedDedAmt.Value) == 150000 ? string.Empty : Convert.ToString(chapterVIADetails.DeductibleAmount));
                break;
            case "80CCD":
            case "80CCD(1)":
                lblMaxLimit.Visible = false;
                rbnValue1.Visible = false;
                rbnValue2.Visible = false;
                rbnValue3.Visible = false;
                hdn80CCD.Value = ExtMetClass.FormatString(Convert.ToDouble(hdn80CrelatedDedAmt.Value) == 150000 ? string.Empty : Convert.ToString(chapterVIADetails.DeductibleAmount));
                break;

            case "80D":
                rbnValue1.Visible = true;
                rbnValue2.Visible = true;
                rbnValue3.Visible = false;
                // The radio choice is found by exact text comparison with the formatted qualifying
                // amount: 30000 picks the first button, 35000 the second, and anything else falls
                // back to the first.
                if (txtQualifyingAmount.Text == "30000")
                {
                    rbnValue1.Checked = true;
                    rbnValue2.Checked = false;
                }
                else if (txtQualifyingAmount.Text == "35000")
                {
                    rbnValue1.Checked = false;
                    rbnValue2.Checked = true;
                }
                else
                {
                    rbnValue1.Checked = true;
                    rbnValue2.Checked = false;
                }
                break;
            case "80DD":
            case "80U":
                rbnValue1.Visible = true;
                rbnValue2.Visible = true;
                rbnValue3.Visible = false;
                // Same pattern as 80D: 50000 selects the first button, 100000 the second, any
                // other value the first.
                if (txtQualifyingAmount.Text == "50000")
                {
                    rbnValue1.Checked = true;
                    rbnValue2.Checked = false;
                }
                else if (txtQualifyingAmount.Text == "100000")
                {
                    rbnValue1.Checked = false;
                    rbnValue2.Checked = true;
                }
                else
                {
                    rbnValue1.Checked = true;
                    rbnValue2.Checked = false;
                }
                break;

            case "80DDB":
                rbnValue1.Visible = true;
                rbnValue2.Visible = true;
                // The third option is shown only when the session financial year is 2017 or
                // earlier.
                rbnValue3.Visible = Common.ConvertToInt(SessionHelper.Current.FinYear) <= 2017;
                if (txtQualifyingAmount.Text == "40000")
                {
                    rbnValue1.Checked = true;
                    rbnValue2.Checked = false;
                    rbnValue3.Checked = false;

                    if (Common.ConvertToInt(SessionHelper.Current.FinYear) > 2017)
                    {
                        rbnValue3.Visible = false;
                    }
                }
                else if (txtQualifyingAmount.Text == "60000")
                {
                    rbnValue1.Checked = false;
                    rbnValue2.Checked = true;
                    rbnValue3.Checked = false;
                }
                else if (txtQualifyingAmount.Text == "80000")
                {
                    rbnValue1.Checked = false;
                    rbnValue2.Checked = false;
                    rbnValue3.Checked = true;
                }
                else if (txtQualifyingAmount.Text == "100000")
                {
                    rbnValue1.Checked = false;
                    rbnValue2.Checked = true;
                    rbnValue3.Checked = false;

                    rbnValue3.Visible = false;
                }
                break;

            default:
                rbnValue1.Visible = false;
                rbnValue2.Visible = false;
                rbnValue3.Visible = false;
                lblMaxLimit.Visible = false;
                // Any unlisted section also hides the 80C breakdown button.
                btn80CDetails.Visible = false;
                break;
        }
    }

    /// <summary>
    /// Works out the 80C-related totals and the grand totals, then loads the selected section into
    /// the editor. An empty list changes nothing, so the boxes keep whatever they showed before.
    /// </summary>
    private void LoadChapterVIADetails(List<ChapterVIADetails> items)
    {
        if (items.Count > 0)
        {
            // Sections 3, 4 and 20 are summed as one group. Only the qualifying and deductible
            // sums are capped at 150000 below; the gross sum is not.
            hdn80CrelatedGrossAmt.Value = items.Where(item => (item.SalarySectionID == 3 || item.SalarySectionID == 4 || item.SalarySectionID == 20)).Sum(item => item.GrossAmount).ToString();
            hdn80CrelatedQalAmt.Value = items.Where(item => (item.SalarySectionID == 3 || item.SalarySectionID == 4 || item.SalarySectionID == 20)).Sum(item => item.QualifyingAmount).ToString();
            hdn80CrelatedDedAmt.Value = items.Where(item => (item.SalarySectionID == 3 || item.SalarySectionID == 4 || item.SalarySectionID == 20)).Sum(item => item.DeductibleAmount).ToString();
            hdn80CrelatedQalAmt.Value = Convert.ToDouble(hdn80CrelatedQalAmt.Value) > 150000 ? "150000" : hdn80CrelatedQalAmt.Value;
            hdn80CrelatedDedAmt.Value = Convert.ToDouble(hdn80CrelatedDedAmt.Value) > 150000 ? "150000" : hdn80CrelatedDedAmt.Value;


            txtTotalGross.Text = items.Sum(item => item.GrossAmount).ToString();
            // The totals add the non-grouped sections to the capped group. Example: deductibles of
            // 120000, 20000 and 30000 in sections 3, 4 and 20 give 170000, capped to 150000;
            // another section with 25000 makes the total deductible 175000.
            txtTotalQualifying.Text = (items.Where(item => (item.SalarySectionID != 3 && item.SalarySectionID != 4 && item.SalarySectionID != 20)).Sum(item => item.QualifyingAmount) + Convert.ToDouble(hdn80CrelatedQalAmt.Value)).ToString();
            txtTotalDeductible.Text = (items.Where(item => (item.SalarySectionID != 3 && item.SalarySectionID != 4 &&  item.SalarySectionID != 20)).Sum(item => item.DeductibleAmount) + Convert.ToDouble(hdn80CrelatedDedAmt.Value)).ToString();

            int sectionID = Convert.ToInt32(cmbSection.SelectedItem.Value);
            int index = items.FindIndex(item => item.SalarySectionID == sectionID);
            // The breakdown button is shown only for section 3, before the lookup, so it appears
            // even when section 3 has no saved row yet.
            btn80CDetails.Visible = (sectionID == 3);
            // No saved row for the selected section clears the editor and unchecks all three radio
            // buttons.
            if (index == -1)
            {
                txtGrossAmount.Text = string.Empty;
                txtQualifyingAmount.Text = string.Empty;
                txtDeductibleAmount.Text = string.Empty;
                txtRemarks.Text = string.Empty;
                rbnValue1.Checked = false; rbnValue2.Checked = false; rbnValue3.Checked = false;
            }
            else
            {
                ChapterVIADetails chapterVIADetails = items[index];
                LoadDetail(chapterVIADetails);
            }
        }
    }

    /// <summary>
    /// A missing ViewState list counts as empty. For section 3 with at least one breakdown row, the
    /// three amount boxes are disabled and tinted; with no rows, or for any other section, they are
    /// white and editable.
    /// </summary>
    private void SetColor()
    {
        List<CVIA80C> c80CDetails = ViewState["C80CDetails"] != null ? (List<CVIA80C>)ViewState["C80CDetails"] : new List<CVIA80C>();

        txtGrossAmount.BackColor = cmbSection.SelectedValue == "3" ? c80CDetails.Count > 0 ? Color.FromName("#FFFFCC") : Color.White : Color.White;
        txtGrossAmount.Enabled = cmbSection.SelectedValue == "3" ? c80CDetails.Count == 0 : true;
        txtQualifyingAmount.BackColor = cmbSection.SelectedValue == "3" ? c80CDetails.Count > 0 ? Color.FromName("#FFFFCC") : Color.White : Color.White;
        txtQualifyingAmount.Enabled = cmbSection.SelectedValue == "3" ? c80CDetails.Count == 0 : true;
        txtDeductibleAmount.BackColor = cmbSection.SelectedValue == "3" ? c80CDetails.Count > 0 ? Color.FromName("#FFFFCC") : Color.White : Color.White;
        txtDeductibleAmount.Enabled = cmbSection.SelectedValue == "3" ? c80CDetails.Count == 0 : true;
             
    }

    /// <summary>
    /// Clears the session's autocomplete parameters before adding two, so entries from an earlier
    /// call never pile up. IsIndividual is sent as 1 for pensioners and 0 otherwise.
    /// </summary>
    private void PrepareAutoCompleteParameterList()
    {
        SessionHelper.Current.AutoCompleteParameterList.Clear();
        SessionHelper.Current.AutoCompleteParameterList.Add(new AutoCompleteParameter()
        {
            DisplayName = AutoCompleteParameterEnum.IsOnlyEligibleForDeduction,
            Value = "0"
        });
        SessionHelper.Current.AutoCompleteParameterList.Add(new AutoCompleteParameter()
        {
            DisplayName = AutoCompleteParameterEnum.IsIndividual,
            Value = IsPensioner ? "1" : "0"
        });
    }

    protected void btnMoreDetails_Click(object sender, EventArgs e)
    {
        // Does nothing unless a deductee is selected and its data has been loaded, the same guard
        // the exempted-allowances button uses.
        if (hdnDeducteeID.Value != "-1" && hdnIsLoaded.Value != "False")
        {
            mvwSalaryDetails.ActiveViewIndex = mvwSalaryDetails.Views.IndexOf(vwMoreDetails);
            txtPANLL1.Focus();


            List<MoreDetails> itemList = new List<MoreDetails>();
            if (Session["MoreDetails"] != null)
            {
                itemList = (List<MoreDetails>)Session["MoreDetails"];

                // Each pass overwrites the same boxes, so only the last item shows;
                // btnOkMoreDetails_Click always stores a one-item list.
                foreach (var item in itemList)
                {
                    txtPANLL1.Text = item.PANLL1.ToString();
                    txtPANLL2.Text = item.PANLL2.ToString();
                    txtPANLL3.Text = item.PANLL3.ToString();
                    txtPANLL4.Text = item.PANLL4.ToString();

                    txtPANL1.Text = item.PANLend1.ToString();
                    txtPANL2.Text = item.PANLend2.ToString();
                    txtPANL3.Text = item.PANLend3.ToString();
                    txtPANL4.Text = item.PANLend4.ToString();

                    txtNameL1.Text = item.NameLend1.ToString();
                    txtNameL2.Text = item.NameLend2.ToString();
                    txtNameL3.Text = item.NameLend3.ToString();
                    txtNameL4.Text = item.NameLend4.ToString();

                    txtNameLL1.Text = item.NameLL1.ToString();
                    txtNameLL2.Text = item.NameLL2.ToString();
                    txtNameLL3.Text = item.NameLL3.ToString();
                    txtNameLL4.Text = item.NameLL4.ToString();

                    txtSAFName.Text = item.superannuationName.ToString();
                    // Dates are compared as dd/MM/yyyy text, so the time part is ignored; a date
                    // equal to either default date shows as blank.
                    txtSAFContributionFrom.Text = item.ContributionFrom.ToString("dd/MM/yyyy") == Common.DefaultDate.ToString("dd/MM/yyyy") ? "" : (item.ContributionFrom.ToString("dd/MM/yyyy") == Common.DefaultDateF15GH.ToString("dd/MM/yyyy") ? "" : item.ContributionFrom.ToString("dd/MM/yyyy"));
                    txtSAFContributionTo.Text = item.ContributionTo.ToString("dd/MM/yyyy") == Common.DefaultDate.ToString("dd/MM/yyyy") ? "" : (item.ContributionTo.ToString("dd/MM/yyyy") == Common.DefaultDateF15GH.ToString("dd/MM/yyyy") ? "" : item.ContributionTo.ToString("dd/MM/yyyy"));
                    // A zero amount shows as blank, and the tax deducted is rounded to a whole
                    // number for display.
                    txtSAFContributionRepaid.Text = item.ContributionRepaid.ToString() == "0" ? "" : item.ContributionRepaid.ToString();
                    txtSAFAvgTaxRate.Text = item.AverageTaxRate.ToString() == "0" ? "" : item.AverageTaxRate.ToString();
                    txtSAFTaxDeducted.Text = item.TaxDeducted.ToString() == "0" ? "" : Math.Round(item.TaxDeducted).ToString();

                }
            }
        }
    }

    protected void btnCloseMoreDetails_Click(object sender, EventArgs e)
    {
        // Returns to the main view without writing to Session, so reopening reloads the last saved
        // values.
        mvwSalaryDetails.ActiveViewIndex = 0;
    }

    /// <summary>
    /// Builds one MoreDetails object from the boxes and replaces whatever list Session held, so a
    /// save always overwrites and never appends.
    /// </summary>
    protected void btnOkMoreDetails_Click(object sender, EventArgs e)
    {
        List<MoreDetails> items = new List<MoreDetails>();

        MoreDetails ObjMoreDetails = new MoreDetails();

        ObjMoreDetails.PANLL1 = txtPANLL1.Text.Trim();
        ObjMoreDetails.NameLL1 = txtNameLL1.Text.Trim();
        ObjMoreDetails.PANLL2 = txtPANLL2.Text.Trim();
        ObjMoreDetails.NameLL2 = txtNameLL2.Text.Trim();
        ObjMoreDetails.PANLL3 = txtPANLL3.Text.Trim();
        ObjMoreDetails.NameLL3 = txtNameLL3.Text.Trim();
        ObjMoreDetails.PANLL4 = txtPANLL4.Text.Trim();
        ObjMoreDetails.NameLL4 = txtNameLL4.Text.Trim();
        
        ObjMoreDetails.PANLend1 = txtPANL1.Text.Trim();
        ObjMoreDetails.NameLend1 = txtNameL1.Text.Trim();
        ObjMoreDetails.PANLend2 = txtPANL2.Text.Trim();
        ObjMoreDetails.NameLend2 = txtNameL2.Text.Trim();
        ObjMoreDetails.PANLend3 = txtPANL3.Text.Trim();
        ObjMoreDetails.NameLend3 = txtNameL3.Text.Trim();
        ObjMoreDetails.PANLend4 = txtPANL4.Text.Trim();
        ObjMoreDetails.NameLend4 = txtNameL4.Text.Trim();

        ObjMoreDetails.superannuationName = txtSAFName.Text.Trim();
        // A blank date is saved as Common.DefaultDate, which the load path then shows as blank
        // again. A non-blank date that does not parse throws here; an amount that does not parse
        // is saved as 0.
        ObjMoreDetails.ContributionFrom = Convert.ToDateTime(txtSAFContributionFrom.Text.Trim() == "" ? Common.DefaultDate.ToString() : txtSAFContributionFrom.Text.Trim());
        ObjMoreDetails.ContributionTo = Convert.ToDateTime(txtSAFContributionTo.Text.Trim() == "" ? Common.DefaultDate.ToString() : txtSAFContributionTo.Text.Trim());
        // Blank amounts come back as 0, which the load path shows as blank again.
        ObjMoreDetails.ContributionRepaid = Common.ConvertToDouble(txtSAFContributionRepaid.Text);
        ObjMoreDetails.AverageTaxRate = Common.ConvertToDouble(txtSAFAvgTaxRate.Text);
        ObjMoreDetails.TaxDeducted = Common.ConvertToDouble(txtSAFTaxDeducted.Text);


        items.Add(ObjMoreDetails);

        if (Session["MoreDetails"] != null)
        {
            Session["MoreDetails"] = null;
        }

        Session["MoreDetails"] = items;


        mvwSalaryDetails.ActiveViewIndex = 0;
    }

    protected void btnExmptedAllowances_Click(object sender, EventArgs e)
    {
        // Sets up numbering for the section 10 editor. hdnSalaryDetailRowNo starts at the current
        // row count, and section10RowID is taken from that count only while it is still 0, so
        // later rows keep counting on.
        if (hdnDeducteeID.Value != "-1" && hdnIsLoaded.Value != "False")
        {
            List<Section10Details> items = (ViewState["Section10Details"] != null) ? (List<Section10Details>)ViewState["Section10Details"] : new List<Section10Details>();
            hdnSalaryDetailRowNo.Value = items.Count.ToString();
            // Clearing the flag means the next save adds a new row rather than editing one.
            section10EditDeleteClicked = false;
            section10RowID = section10RowID == 0 ? items.Count : section10RowID;

            mvwSalaryDetails.ActiveViewIndex = mvwSalaryDetails.Views.IndexOf(vwExemtedAllowances);
            ddlEASectionName.Focus();
            LoadSection10Names();
            DisplaySection10Details();

            // The rows panel is hidden while there is nothing to list.
            if (items.Count == 0)
                EADetailsPanel.Visible = false;
            else
                EADetailsPanel.Visible = true;
        }
    }

    protected void btnEASave_Click(object sender, EventArgs e)
    {
        try
        {
            // Index 0 is the "Select" entry added by LoadSection10Names; saving with it picks the
            // "10OTHERS-Any Other" entry instead.
            if (ddlEASectionName.SelectedIndex == 0)
            {
                ddlEASectionName.SelectedIndex = ddlEASectionName.Items.IndexOf(ddlEASectionName.Items.FindByText("10OTHERS-Any Other"));
            }
            // A new row takes the next ID; for example with three rows the counter moves to 4.
            // When editing, the row number was already put in the hidden field by the Edit
            // command.
            if (!section10EditDeleteClicked)
            {
                section10RowID++;
                hdnSalaryDetailRowNo.Value = section10RowID.ToString();
            }
            UpdateSection10Detail(false, Common.ConvertToInt(hdnSalaryDetailRowNo.Value), Common.ConvertToInt(ddlEASectionName.SelectedValue));
            DisplaySection10Details();
            ClearSection10Details();
            if (!EADetailsPanel.Visible)
                EADetailsPanel.Visible = true;
            section10EditDeleteClicked = false;
        }
        catch (Exception)
        {
            section10EditDeleteClicked = false;
            ShowAlertMessage("Saving failed.");
        }
    }

    /// <summary>
    /// Recomputes the income chain in order, each step reading the box the previous one wrote.
    /// Example: basic 500000, taxable allowance 100000 and perquisites 20000 give gross 620000;
    /// less section 16 of 50000 gives 570000; plus other income 10000 gives 580000; less deductions
    /// 150000 gives taxable 430000. Tax is recalculated before returning to the main view.
    /// </summary>
    protected void btnEAClose_Click(object sender, EventArgs e)
    {
        txtTotalValueOfPerquisite.Text = hdnTotalTaxPerk.Value;
        txtTaxablePerquisites.Text = hdnTotalTaxPerk.Value;
        txtGrossSalary.Text = Convert.ToString(Common.ConvertToDouble(txtBasicSalary.Text) + Common.ConvertToDouble(txtTaxableAllowance.Text) + Common.ConvertToDouble(txtTaxablePerquisites.Text));
        txtIncomefromSalaries.Text = Convert.ToString(Common.ConvertToDouble(txtGrossSalary.Text) - Common.ConvertToDouble(txtDeductionUnderSection16.Text));
        txtGrossTotalIncome.Text = Convert.ToString(Common.ConvertToDouble(txtIncomefromSalaries.Text) + Common.ConvertToDouble(txtOtherIncome.Text));
        txtTotalTaxableIncome.Text = Convert.ToString(Common.ConvertToDouble(txtGrossTotalIncome.Text) - Common.ConvertToDouble(txtTotalDeductions.Text));
        
        CalculateTax();
        mvwSalaryDetails.ActiveViewIndex = 0;
    }


    protected void rptrEADetails_ItemCommand(object sender, RepeaterCommandEventArgs e)
    {
        try
        {
            // The command name is upper-cased, so "Edit" and "edit" both match.
            switch (e.CommandName.ToUpper())
            {
                case "EDIT":
                    // Setting the flag makes the next save update this row instead of adding one.
                    section10EditDeleteClicked = true;
                    hdnSalaryDetailRowNo.Value = e.CommandArgument.ToString();
                    LoadSection10Details(Common.ConvertToInt(e.CommandArgument.ToString()));
                    break;

                case "DELETE":
                    section10EditDeleteClicked = true;
                    hdnSalaryDetailRowNo.Value = e.CommandArgument.ToString();
                    // The delete passes the drop-down's current section value, not one taken from
                    // the row itself.
                    UpdateSection10Detail(true, Common.ConvertToInt(e.CommandArgument.ToString()), Common.ConvertToInt(ddlEASectionName.SelectedValue));
                    DisplaySection10Details();
                    ClearSection10Details();
                    section10EditDeleteClicked = false;
                    break;
            }
        }
        catch (Exception)
        {
            section10EditDeleteClicked = false;
        }
    }

    protected void rptrEADetails_ItemDataBound(object sender, RepeaterItemEventArgs e)
    {
        // Executes whenever Repeater gets a new data item
        if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
        {
            LinkButton lnkDelete = (LinkButton)e.Item.FindControl("lnkEADelete");
            // The value returned from the confirm call decides whether the delete postback goes
            // ahead.
            lnkDelete.Attributes.Add("onclick", "return OnDelete('Are you sure you want to Delete this Section ?')");

        }
    }
    
    /// <summary>
    /// Binds the section 10 drop-down with one entry per section name and puts "Select" (value -1)
    /// at the top.
    /// </summary>
    private void LoadSection10Names()
    {
        List<Section10Details> items = new SalaryDetailsFacade().GetSection10Names();
        // The items that are not the first in their name group are collected here, then removed
        // from the full list below. For example, A(1), B(2), A(5) gives A(1), B(2).
        List<Section10Details> duplicateItems = items.Except(items.GroupBy(i => i.SalarySectionName).Select(ss => ss.FirstOrDefault()))
                              .ToList();

        List<Section10Details> distinctItems = items.Except(duplicateItems).Distinct().ToList();

        ddlEASectionName.DataSource = distinctItems;
        ddlEASectionName.DataTextField = "SalarySectionName";
        ddlEASectionName.DataValueField = "SALARYSECTIONID";
        ddlEASectionName.DataBind();
        ddlEASectionName.Items.Insert(0, new ListItem { Text = "Select", Value = "-1" });
    }

}
