/*
 * Handles the postback events of the salary-details page for the Chapter VIA deduction panel, the
 * 80C sub-list, the TDS-made panel and clearing the form. Deduction rows live in the session list
 * under "DeductionUC6A", and totals that must survive postbacks are kept in hidden fields such as
 * hdn80CGross, hdnOther* and hdnTotalTDS. Panels are switched through mvwSalaryDetails, where view
 * 0 is the main form and the close and OK handlers return to it. Tax figures are not computed on
 * the server: CalculateTax only registers the client-side CalculateValues() script, so the final
 * numbers appear after the page renders.
 */
#region Namespaces

using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;
using Jalsano;
using Jalsano.TDS.BusinessObjects;
using Jalsano.TDS.Facade;
using System.Linq;
using Jalsano.Framework;

using Jalsano.WebLicense;

#endregion

public partial class SalaryDetails_SalaryDetails : BasePage
{
    /// <summary>
    /// Resets the limit radio buttons for the newly chosen section, reloads saved entries from the
    /// session list, and then locks the radios when editing is not allowed.
    /// </summary>
    protected void cmbSection_SelectedIndexChanged(object sender, EventArgs e)
    {
        string cmbvalue = cmbSection.SelectedItem.Value;
        hdnSalarySection.Value = cmbSection.SelectedItem.Text;
        // Section value "3" is the one the rest of this code treats as 80C: its detail button
        // shows here and btnOkDeductionUc_Click keeps its totals in the hdn80C* fields.
        btn80CDetails.Visible = (cmbSection.SelectedValue == "3"); 

        // Only sections 6, 7, 8 and 14 show the max-limit label and the radio choices. Sections 3,
        // 4 and 5 hide them, and any other value also hides btn80CDetails.
        switch (cmbvalue)
        {
            case "3":
                lblMaxLimit.Visible = false;
                rbnValue1.Visible = false;
                rbnValue2.Visible = false;
                rbnValue3.Visible = false;
                break;
            case "4":
                rbnValue1.Visible = false;
                rbnValue2.Visible = false;
                lblMaxLimit.Visible = false;
                rbnValue3.Visible = false;
                break;

            case "5":
                rbnValue1.Visible = false;
                rbnValue2.Visible = false;
                lblMaxLimit.Visible = false;
                rbnValue3.Visible = false;
                break;

            case "6":
                lblMaxLimit.Visible = true;
                rbnValue1.Visible = true;
                rbnValue2.Visible = true;
                rbnValue3.Visible = false;
                // The radio texts depend on FinYear. For example, 2016 falls in the 2015 to 2017
                // range and gets 50000/60000, 2018 gets 50000/100000, and 2014 or lower, including
                // a FinYear that converts to 0, gets 30000/40000.
                if (Common.ConvertToInt(SessionHelper.Current.FinYear) > 2014 && Common.ConvertToInt(SessionHelper.Current.FinYear) <= 2017)
                {
                    rbnValue1.Text = "50000";
                    rbnValue2.Text = "60000";
                }
                else if (Common.ConvertToInt(SessionHelper.Current.FinYear) > 2017)
                {
                    rbnValue1.Text = "50000";
                    rbnValue2.Text = "100000";
                }
                else
                {
                    rbnValue1.Text = "30000";
                    rbnValue2.Text = "40000";
                }
                break;

            // Sections 7 and 14 share the same choices: FinYear 2014 or lower gets 50000/100000,
            // and any later year gets 75000/125000.
            case "7":
                lblMaxLimit.Visible = true;
                rbnValue1.Visible = true;
                rbnValue2.Visible = true;
                rbnValue3.Visible = false;
                //FY 14-15
                if (Common.ConvertToInt(SessionHelper.Current.FinYear) <= 2014)
                {
                    rbnValue1.Text = "50000";
                    rbnValue2.Text = "100000";
                }
                else
                {
                    rbnValue1.Text = "75000";
                    rbnValue2.Text = "125000";
                }
                break;

            case "8":
                lblMaxLimit.Visible = true;
                rbnValue1.Visible = true;
                rbnValue2.Visible = true;
                // These texts are the defaults for section 8. The FinYear branches below only
                // override them after 2017, where the second choice becomes 100000.
                rbnValue1.Text = "40000";
                rbnValue2.Text = "60000";
                //FY 16-17
                if (Common.ConvertToInt(SessionHelper.Current.FinYear) >= 2016 && Common.ConvertToInt(SessionHelper.Current.FinYear) <= 2017)
                {
                    // For FinYear 2016 or 2017 a third choice of 80000 is offered. In other years
                    // rbnValue3 is hidden and its text is set to "0".
                    rbnValue3.Text = "80000";                    
                    rbnValue3.Visible = Common.ConvertToInt(SessionHelper.Current.FinYear) <= 2017;
                }
                else if (Common.ConvertToInt(SessionHelper.Current.FinYear) > 2017)
                {
                    rbnValue3.Text = "0";
                    rbnValue3.Visible = false;
                    rbnValue1.Text = "40000";
                    rbnValue2.Text = "100000";
                }
                else
                {
                    rbnValue3.Text = "0";
                    rbnValue3.Visible = false;                    
                }
                break;

            case "14":
                lblMaxLimit.Visible = true;
                rbnValue1.Visible = true;
                rbnValue2.Visible = true;
                rbnValue3.Visible = false;
                //FY 14-15
                if (Common.ConvertToInt(SessionHelper.Current.FinYear) <= 2014)
                {
                    rbnValue1.Text = "50000";
                    rbnValue2.Text = "100000"; 
                }
                else
                {
                    rbnValue1.Text = "75000";
                    rbnValue2.Text = "125000";
                }
                break;

            default:
                rbnValue1.Visible = false;
                rbnValue2.Visible = false;
                rbnValue3.Visible = false;
                lblMaxLimit.Visible = false;
                btn80CDetails.Visible = false;
                break;
        }

        // When no session list exists, the inputs keep their current values. When the list exists
        // but is empty, the inputs are blanked instead of being loaded.
        if (this.Session["DeductionUC6A"] != null)
        {
            List<ChapterVIADetails> l_DeductionDetails = (List<ChapterVIADetails>)this.Session["DeductionUC6A"];
            if (l_DeductionDetails.Count > 0)
            {
                LoadChapterVIADetails(l_DeductionDetails);
            }
            else
            {
                txtGrossAmount.Text = string.Empty;
                txtQualifyingAmount.Text = string.Empty;
                txtDeductibleAmount.Text = string.Empty;
                rbnValue1.Checked = false;
                rbnValue2.Checked = false;
                rbnValue3.Checked = false;
                SetColor();
            }

        }

        // A hidden OK button means the panel is read-only, so the limit choices are disabled after
        // they have been made visible above.
        if (btnOkDeductionUc.Visible == false)
        {
            rbnValue1.Enabled = false;
            rbnValue2.Enabled = false;
            rbnValue3.Enabled = false;
        }

        SetColor();
    }
    /// <summary>
    /// Adds, updates or removes the session row for the selected section using the gross amount as
    /// the switch, then rebuilds the panel totals from the updated list and the 80C hidden fields.
    /// </summary>
    protected void btnOkDeductionUc_Click(object sender, EventArgs e)
    {
        if (this.Session["DeductionUC6A"] != null)
        {
            List<ChapterVIADetails> l_DeductionDetails = (List<ChapterVIADetails>)this.Session["DeductionUC6A"];
            // Convert.ToInt32 throws on a non-numeric SelectedValue, so the combo values must be
            // integer section IDs.
            int sectionID = Convert.ToInt32(cmbSection.SelectedValue);
            // FindIndex returns -1 when the section has no row yet. That selects the add branch,
            // where a row is created only if the gross is above zero.
            int sectionIndex = l_DeductionDetails.FindIndex(item => item.SalarySectionID == sectionID);

            // The gross for sections 18 and 25 is also kept in hidden fields, because
            // btnClose_Click adds them into other income.
            if (sectionID == 18)
            {
                hdn80TTA.Value = Convert.ToString(Common.ConvertToDouble(txtGrossAmount.Text));
            }
            else if (sectionID == 25)
            {
                hdn80TTB.Value = Convert.ToString(Common.ConvertToDouble(txtGrossAmount.Text));
            }

            if (sectionIndex == -1)
            {
                if (Common.ConvertToDouble(txtGrossAmount.Text) > 0.0)
                {
                    ChapterVIADetails l_Deduction = new ChapterVIADetails();
                    l_Deduction.GrossAmount = Common.ConvertToDouble(txtGrossAmount.Text);
                    l_Deduction.QualifyingAmount = Common.ConvertToDouble(txtQualifyingAmount.Text);
                    l_Deduction.DeductibleAmount = Common.ConvertToDouble(txtDeductibleAmount.Text);
                    l_Deduction.Remarks = txtRemarks.Text;
                    l_Deduction.SalarySectionID = sectionID;
                    l_Deduction.SalarySectionName = cmbSection.SelectedItem.Text;
                    l_DeductionDetails.Add(l_Deduction);
                }
            }
            else
            {
                ChapterVIADetails l_Deduction = l_DeductionDetails[sectionIndex];

                // A gross of zero or less (blank text converts to 0 here) deletes the existing row
                // instead of updating it, so clearing the gross is how a section is removed.
                if (Common.ConvertToDouble(txtGrossAmount.Text) > 0.0)
                {
                    l_Deduction.GrossAmount = Common.ConvertToDouble(txtGrossAmount.Text);
                    l_Deduction.QualifyingAmount = Common.ConvertToDouble(txtQualifyingAmount.Text);
                    l_Deduction.DeductibleAmount = Common.ConvertToDouble(txtDeductibleAmount.Text);
                    l_Deduction.Remarks = txtRemarks.Text;

                    for (int i = 0; i < l_DeductionDetails.Count; i++)
                    {
                        if (l_DeductionDetails[i].SalarySectionID == l_Deduction.SalarySectionID)
                        {
                            l_DeductionDetails[i] = l_Deduction;
                        }
                    }
                }
                else
                {
                    l_DeductionDetails.RemoveAt(sectionIndex);
                    this.Session["DeductionUC6A"] = l_DeductionDetails;
                }
            }

            // Section 3 figures are copied as raw text, not parsed. The totals below read them
            // back through Common.ConvertToDouble.
            if (sectionID == 3)
            {
                hdn80CGross.Value = txtGrossAmount.Text;
                hdn80CQualifying.Value = txtQualifyingAmount.Text;
                hdn80CDeductible.Value = txtDeductibleAmount.Text;
            }

            for (int i = 0; i < l_DeductionDetails.Count; i++)
            {
                grsAmount += l_DeductionDetails[i].GrossAmount;
                qualAmount += l_DeductionDetails[i].QualifyingAmount;
                dedAmount += l_DeductionDetails[i].DeductibleAmount;
            }

            // The list is written back to the session even though it was changed in place, so the
            // session always holds the latest rows.
            this.Session["DeductionUC6A"] = l_DeductionDetails;

            // The other-section sums exclude section 3 so that its amount comes only from the
            // hdn80C* fields and is not counted twice. For example, rows of 3:150000, 6:25000 and
            // 18:10000 give an other gross of 35000, and the total is 35000 plus hdn80CGross.
            hdnOtherGross.Value = l_DeductionDetails.Where(it => it.SalarySectionID != 3).Sum(it => it.GrossAmount).ToString();
            hdnOtherQualifying.Value = l_DeductionDetails.Where(it => it.SalarySectionID != 3).Sum(it => it.QualifyingAmount).ToString();
            hdnOtherDeductible.Value = l_DeductionDetails.Where(it => it.SalarySectionID != 3).Sum(it => it.DeductibleAmount).ToString();

            txtTotalGross.Text = Convert.ToString(Common.ConvertToDouble(hdnOtherGross.Value) + Common.ConvertToDouble(hdn80CGross.Value));
            txtTotalQualifying.Text = Convert.ToString(Common.ConvertToDouble(hdnOtherQualifying.Value) + Common.ConvertToDouble(hdn80CQualifying.Value));
            txtTotalDeductible.Text = Convert.ToString(Common.ConvertToDouble(hdnOtherDeductible.Value) + Common.ConvertToDouble(hdn80CDeductible.Value));
            // The total deductions box is left blank rather than showing 0 when the combined
            // deductible amount is zero.
            txtTotalDeductions.Text = (Common.ConvertToDouble(hdnOtherDeductible.Value) + Common.ConvertToDouble(hdn80CDeductible.Value)) == 0.0 ? string.Empty : Convert.ToString(Common.ConvertToDouble(hdnOtherDeductible.Value) + Common.ConvertToDouble(hdn80CDeductible.Value));
        }
        // This script is registered even when the session list is missing, as long as the user is
        // not a pensioner.
        if (!IsPensioner)
        {
            ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "EnableDisable", "EnableDisable();", true);
        }
    }
    /// <summary>
    /// Returns to the main view and folds the 80TTA and 80TTB grosses into other income before
    /// rebuilding the gross, taxable and tax figures.
    /// </summary>
    protected void btnClose_Click(object sender, EventArgs e)
    {
        double TTA = Convert.ToDouble(hdn80TTA.Value == "" ? "0" : hdn80TTA.Value.Trim());
        double TTB = Convert.ToDouble(hdn80TTB.Value == "" ? "0" : hdn80TTB.Value.Trim());

        mvwSalaryDetails.ActiveViewIndex = 0;

        // For example, hdnOtherIncome 20000, TTA 8000 and TTB 0 give other income of 28000 before
        // formatting. That value is then parsed back to build the gross total income.
        txtOtherIncome.Text = ExtMetClass.FormatString(Convert.ToString((Convert.ToDouble(hdnOtherIncome.Value == "" ? "0" : hdnOtherIncome.Value) + TTA + TTB)));
        txtGrossTotalIncome.Text = Convert.ToString(Common.ConvertToDouble(txtIncomefromSalaries.Text) + (Common.ConvertToDouble(txtOtherIncome.Text)));
        txtTotalDeductions.Text = txtTotalDeductible.Text;

        // Taxable income is gross total income minus the deductible total copied from the
        // deduction panel. It can come out negative, because nothing clamps it.
        txtTotalTaxableIncome.Text = Convert.ToString(Common.ConvertToDouble(txtGrossTotalIncome.Text) - Common.ConvertToDouble(txtTotalDeductions.Text));

        // The limit radios and the 80C button are hidden after the tax script is queued, so the
        // next deduction panel starts from cmbSection_SelectedIndexChanged.
        CalculateTax();
        rbnValue1.Visible = false; rbnValue2.Visible = false; rbnValue3.Visible = false;
        lblMaxLimit.Visible = false;
        btn80CDetails.Visible = false;
    }
    
    /// <summary>
    /// Keeps the 80C panel open on the client, then saves the selected particular, refreshes the
    /// list and clears the entry fields, in that order.
    /// </summary>
    protected void btnSave80CDetails_Click(object sender, EventArgs e)
    {
        ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "Show80CPanel", "Show80CPanel(1);", true);
        // The first argument is false here and true in the DELETE command of
        // rptr80CDetails_ItemCommand. The particular ID comes from ddlParticulars.
        Update80CDetail(false, Common.ConvertToInt(ddlParticulars.SelectedItem.Value));
        Display80CDetails();
        Clear80CDetails();
    }

    protected void rptr80CDetails_ItemCommand(object sender, RepeaterCommandEventArgs e)
    {
        // The command name is upper-cased, so "Edit" and "edit" both match. Commands other than
        // EDIT and DELETE do nothing but reopen the panel.
        switch (e.CommandName.ToUpper())
        {
            case "EDIT":
                Load80CDetails(Common.ConvertToInt(e.CommandArgument.ToString()));
                break;
            case "DELETE":
                Update80CDetail(true, Common.ConvertToInt(e.CommandArgument.ToString()));
                Clear80CDetails();
                Display80CDetails();
                break;
        }
        // This script is registered for every command, so the 80C panel stays open after the
        // postback.
        ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "Show80CPanel", "Show80CPanel(1);", true);
    }
    /// <summary>
    /// Opens the TDS-made view only for a loaded deductee, then sets whether its OK and delete
    /// buttons may be used.
    /// </summary>
    protected void btnTDSMadeDetails_Click(object sender, EventArgs e)
    {
        // ClearFields sets hdnDeducteeID to "-1", so after a clear this button leaves the current
        // view unchanged.
        if (hdnDeducteeID.Value != "-1" && hdnIsLoaded.Value != "False")
        {
            mvwSalaryDetails.ActiveViewIndex = mvwSalaryDetails.Views.IndexOf(vwTDSMade);
            txtPrevEmpIncTax.Focus();
        }
        // The OK button shows when not in audit trial, for pensioners, or when the licence grants
        // AccessForManageTDSAudit for a FinYear of 2016 or later. The delete button uses the same
        // condition.
        btnOkTDSMadeDetails.Visible = (!SessionHelper.Current.IsAuditTrial || IsPensioner || (ApplicationHelper.Current.License.Features[SessionHelper.Current.FinancialYear].AccessControls[Access.AccessForManageTDSAudit] && (Convert.ToInt32(SessionHelper.Current.FinYear) >= 2016)));
        btnDeleteTDSMadeDetails.Visible = (!SessionHelper.Current.IsAuditTrial || IsPensioner || (ApplicationHelper.Current.License.Features[SessionHelper.Current.FinancialYear].AccessControls[Access.AccessForManageTDSAudit] && (Convert.ToInt32(SessionHelper.Current.FinYear) >= 2016)));
    }
    /// <summary>
    /// Copies the TDS-made totals into the main form, recomputes net payable against total TDS, and
    /// returns to view 0.
    /// </summary>
    protected void btnOkTDSMadeDetails_Click(object sender, EventArgs e)
    {
        mvwSalaryDetails.ActiveViewIndex = 0;
        txtTDSITDeducted.Text = ExtMetClass.FormatString(txtTotalDedDetailsIncTax.Text);
        txtTDSSurchargeDeducted.Text = ExtMetClass.FormatString(txtTotalDedDetailsSurcharge.Text);
        txtEducationCessDeducted.Text = ExtMetClass.FormatString(txtTotalDedDetailsCess.Text);


        // Total payable is tax on total income plus cess, and net payable subtracts the section 89
        // relief. Surcharge is not added at this step.
        txtTotalITPayable.Text = Convert.ToString(Common.ConvertToDouble(txtTaxOnTotalIncome.Text) + Common.ConvertToDouble(txtEduCess.Text));
        txtNetTaxPayable.Text = Convert.ToString(Common.ConvertToDouble(txtTotalITPayable.Text) - Common.ConvertToDouble(txtReliefUnderSection89.Text));
        txtTotalTDS.Text = hdnTotalTDS.Value;

        // Math.Round uses banker's rounding by default, so a difference of -2500.5 becomes -2500.
        double taxPayRefund = Common.ConvertToDouble(txtNetTaxPayable.Text) - Common.ConvertToDouble(txtTotalTDS.Text);
        taxPayRefund = Math.Round(taxPayRefund);
        // A refund is shown as its absolute value in brackets. For example, net 10000 against TDS
        // 12500 gives -2500, shown as "(2500)".
        if (taxPayRefund < 0.0)
        {
            txtTaxPayable.Text = "(" + Math.Abs(taxPayRefund) + ")";
        }
        else
        {
            txtTaxPayable.Text = Convert.ToString(taxPayRefund);
        }

        CalculateTax();
    }
    protected void btnDeleteTDSMadeDetails_Click(object sender, EventArgs e)
    {
        // Clears the tax by previous employers and without deduction details, so the totals are
        // this employer's deductions alone.
        txtPrevEmpIncTax.Text = txtPrevEmpSurcharge.Text = txtPrevEmpCess.Text = txtPrevEmpTotal.Text = string.Empty;
        txtWithoutDedDetailsIncTax.Text = txtWithoutDedDetailsSurcharge.Text = txtWithoutDedDetailsCess.Text = txtWithoutDedDetailsTotal.Text = string.Empty;
        // The totals take the with-deduction-details values alone. hdnTotalTDS is updated with
        // them because btnOkTDSMadeDetails_Click copies it into txtTotalTDS.
        txtTotalDedDetailsIncTax.Text = txtWithDedDetailsIncTax.Text;
        txtTotalDedDetailsSurcharge.Text = txtWithDedDetailsSurcharge.Text;
        txtTotalDedDetailsCess.Text = txtWithDedDetailsCess.Text;
        txtTotalDedDetailsTotal.Text = hdnTotalTDS.Value = txtWithDedDetailsTotal.Text;
    }
    /// <summary>
    /// Leaves the TDS-made view without copying its totals, so the main form keeps its previous TDS
    /// figures.
    /// </summary>
    protected void btnCloseTDSMadeDetails_Click(object sender, EventArgs e)
    {
        mvwSalaryDetails.ActiveViewIndex = 0;
    }

    /// <summary>
    /// Rounds to the nearest multiple of 10, with halves going away from zero. For example, 1234
    /// gives 123.4, which rounds to 123, so 1230. 1235 gives 123.5, which rounds to 124, so 1240,
    /// and -1235 gives -1240.
    /// </summary>
    private int GetNearestRupee(double amount)
    {
        return (int)(Math.Round(amount / 10, MidpointRounding.AwayFromZero)) * 10;
    }
    /// <summary>
    /// Only registers the client script under a fixed key, so calling it more than once in a
    /// postback still runs CalculateValues() a single time.
    /// </summary>
    private void CalculateTax()
    {
        ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "CalculateValues", "CalculateValues();", true);
    }

    /// <summary>
    /// Resets the form for a new deductee: identity fields, every salary, income and tax box, the
    /// PAN and name lines, and the SAF fields.
    /// </summary>
    private void ClearFields()
    {
        // The value "-1" marks that no deductee is loaded. btnTDSMadeDetails_Click checks it
        // before opening the TDS view.
        hdnDeducteeID.Value = "-1";
        hdnIsSeniorCitizen.Value = "";
        hdnGender.Value = "";
        txtName.Text = string.Empty;
        txtBasicSalary.Text = string.Empty;
        txtTaxableAllowance.Text = string.Empty;
        txtPerkAccUnfurnished.Text = string.Empty;
        txtPerkFurnishedValue.Text = string.Empty;
        txtCostOfFurniture.Text = string.Empty;
        txtFurnitureRentals.Text = string.Empty;
        txtPerquisiteValueOfFurniture.Text = string.Empty;
        txtPerkFurnishedTotal.Text = string.Empty;
        txtRentPaid.Text = string.Empty;
        txtValueofPerquisites.Text = string.Empty;
        txtConveyance.Text = string.Empty;
        txtRemuneration.Text = string.Empty;
        txtTaxableLTC.Text = string.Empty;
        txtOtherBenefit.Text = string.Empty;
        txtPFInExcess.Text = string.Empty;
        txtExcessInterest.Text = string.Empty;
        txtTotalValueOfPerquisite.Text = string.Empty;
        txtTaxablePerquisites.Text = string.Empty;
        txtExemptedAllowancesAndPerqs.Text = string.Empty;
        txtGrossSalary.Text = string.Empty;
        txtSD.Text = string.Empty;
        txtET.Text = string.Empty;
        txtPT.Text = string.Empty;
        txtDeductionUnderSection16.Text = string.Empty;
        txtIncomefromSalaries.Text = string.Empty;
        txtSalaryFromPrevEmp.Text = string.Empty;
        txtIncomeFromHouseProp.Text = string.Empty;
        txtIncomeFromBsnProf.Text = string.Empty;
        txtCapitalGains.Text = string.Empty;
        txtIncomeFromOtherSources.Text = string.Empty;
        txtTotalOtherIncomeDetails.Text = string.Empty;
        txtOtherIncome.Text = string.Empty;
        txtGrossTotalIncome.Text = string.Empty;
        txtTotalDeductions.Text = string.Empty;
        txtTotalTaxableIncome.Text = string.Empty;
        txtCreditUS87A.Text = string.Empty;
        txtTaxOnTotalIncome.Text = string.Empty;
        txtSurcharge.Text = string.Empty;
        txtEduCess.Text = string.Empty;
        txtTotalITPayable.Text = string.Empty;
        txtReliefUnderSection89.Text = string.Empty;
        txtNetTaxPayable.Text = string.Empty;
        txtTDSITDeducted.Text = string.Empty;
        txtTDSSurchargeDeducted.Text = string.Empty;
        txtEducationCessDeducted.Text = string.Empty;
        txtTotalTDS.Text = string.Empty;
        txtTaxPayable.Text = string.Empty;

        // The 80TTA, 80TTB and other-total hidden fields are reset to "0" rather than empty, while
        // hdnOtherIncome is cleared. btnClose_Click treats an empty value as 0.
        hdn80TTA.Value = "0";
        hdn80TTB.Value = "0";
        hdnOtherTotal.Value = "0";
        hdnOtherIncome.Value = "";

        lblEmpDetails.Text = "";
        txtPANL1.Text = string.Empty;
        txtPANL2.Text = string.Empty;
        txtPANL3.Text = string.Empty;
        txtPANL4.Text = string.Empty;
        txtPANLL1.Text = string.Empty;
        txtPANLL2.Text = string.Empty;
        txtPANLL3.Text = string.Empty;
        txtPANLL4.Text = string.Empty;
        txtNameL1.Text = string.Empty;
        txtNameL2.Text = string.Empty;
        txtNameL3.Text = string.Empty;
        txtNameL4.Text = string.Empty;
        txtNameLL1.Text = string.Empty;
        txtNameLL2.Text = string.Empty;
        txtNameLL3.Text = string.Empty;
        txtNameLL4.Text = string.Empty;
        txtSAFName.Text = string.Empty;
        txtSAFContributionFrom.Text = string.Empty;
        txtSAFContributionTo.Text = string.Empty;
        txtSAFContributionRepaid.Text = string.Empty;
        txtSAFAvgTaxRate.Text = string.Empty;
        txtSAFTaxDeducted.Text = string.Empty;

        // The exempted-allowance box is cleared only when the licence for the current financial
        // year grants AccessForAuditTDS.
        if (ApplicationHelper.Current.License.Features[SessionHelper.Current.FinancialYear].AccessControls[Access.AccessForAuditTDS])
        {
            txtExemptedAllowance.Text = string.Empty;
        }
    }
    /// <summary>
    /// Builds one Section16Details row for the given salary detail, taking the amount from the text
    /// box that matches secID.
    /// </summary>
    private Section16Details AssignSection16Details(int salaryDetID, int secID)
    {
        Section16Details l_section16 = new Section16Details();
        l_section16.SalaryDetailID = salaryDetID;
        l_section16.Section16DetailID = -1;
        l_section16.SalarySectionID = secID;

        // Only secID 1 and 2 have their own boxes. Any other value, including 0 or a negative ID,
        // reads txtSD, and blank text converts to an amount of 0.
        if (secID == 1)
        {
            l_section16.Amount = Common.ConvertToDouble(txtET.Text);
        }
        else if (secID == 2)
        {
            l_section16.Amount = Common.ConvertToDouble(txtPT.Text);
        }
        else//StandardDeduction
        {
            l_section16.Amount = Common.ConvertToDouble(txtSD.Text);
        }

        l_section16.Remarks = string.Empty;

        return l_section16;
    }
}
