/*
 * Fills the salary-detail form for the deductee whose ID is in a hidden field. It reads two
 * records through SalaryDetailsFacade: the stored salary computation and the current deduction
 * (TDS) record. When a salary record exists, it copies its amounts into the text boxes, rebuilds
 * several totals (the Chapter VI-A deductions with a capped pool, the tax deducted from three
 * sources, and the tax payable or refundable rounded to 10) and stores the filtered deduction list
 * and the extra details in Session. Without a salary record, it empties the boxes but still shows
 * the deduction record's tax. Afterwards it always registers the client show/hide script and runs
 * the 80C, Section 10 and relief loaders.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Jalsano.TDS.BusinessObjects;
using Jalsano.TDS.BusinessLayer.Facade;
using Jalsano.Framework;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls.WebParts;

public partial class SalaryDetails_SalaryDetails : BasePage
{
    /// <summary>
    /// Get the salary details of the selected Deductee Code
    /// Also get the Detailed Info of Deductee, with all the TDS.
    /// </summary>
    private void LoadSalaryDetail()
    {
        // Both row fields are reset before LoadSection10Details and LoadReliefUS89Details run
        // below, so each load of the form starts them from zero.
        reliefUS89RowID = 0;
        section10RowID = 0;

        // The deductee ID comes from the hidden field and the branch from the session; the result
        // can be null, and that chooses the branch at the objSalary check below.
        SalaryDetails objSalary = new SalaryDetailsFacade().GetSalaryDetail(Common.ConvertToInt(hdnDeducteeID.Value), SessionHelper.Current.SelectedBranchID);
        // The audit-trail flag from the session is passed through; a null result is handled at
        // each use by leaving the with-deduction boxes empty or leaving that part out of the
        // totals.
        Deduction objDeduction = new SalaryDetailsFacade().GetTDSDetails(Common.ConvertToInt(hdnDeducteeID.Value), 1, SessionHelper.Current.IsAuditTrial);
        // The financial year as a number decides which Chapter VI-A section IDs are filtered out
        // of the stored list further down.
        int intCurFinYear = Convert.ToInt32(SessionHelper.Current.FinYear);

        #region Load Emp Details

        if (SessionHelper.Current.IsAuditTrial)
        {
            // The text is HTML-encoded so that markup in the hidden field is shown as literal text
            // in the label.
            lblEmpDetails.Text = HttpUtility.HtmlEncode(hdnEmpDetails.Value);
        }

        #endregion

        if (objSalary != null)
        {
            #region Load of Salary Details

            hdnSalaryDetID.Value = Convert.ToString(objSalary.SalaryDetailID);
            txtBasicSalary.Text = ExtMetClass.FormatString(Convert.ToString(objSalary.BasicSalary));
            txtTaxableAllowance.Text = ExtMetClass.FormatString(Convert.ToString(objSalary.TaxableAllowance));
            // The exempted-allowance box is filled only when the license grants that access for
            // the current financial year; otherwise it keeps whatever text it already had.
            if (Jalsano.ApplicationHelper.Current.License.Features[SessionHelper.Current.FinancialYear].AccessControls[Jalsano.WebLicense.Access.SalaryDetailsExemptedAllowances])            
                txtExemptedAllowance.Text = ExtMetClass.FormatString(Convert.ToString(objSalary.ExemptedAllowances));            
            txtTaxablePerquisites.Text = ExtMetClass.FormatString(Convert.ToString(objSalary.TaxablePerquisites));
            // This box is the raw sum of all Section 10 amounts and is not passed through
            // FormatString, unlike its neighbours.
            txtExemptedAllowancesAndPerqs.Text = objSalary.Section10Details.Sum(item => item.Amount).ToString();
            txtPerkAccUnfurnished.Text = ExtMetClass.FormatString(Convert.ToString(objSalary.PerkWhereAccIsUnfurnished));
            txtPerkFurnishedValue.Text = ExtMetClass.FormatString(Convert.ToString(objSalary.PerkFurnishedValue));
            txtCostOfFurniture.Text = ExtMetClass.FormatString(Convert.ToString(objSalary.CostOfFurniture));
            txtFurnitureRentals.Text = ExtMetClass.FormatString(Convert.ToString(objSalary.FurnitureRentals));
            txtPerquisiteValueOfFurniture.Text = ExtMetClass.FormatString(Convert.ToString(objSalary.PerquisiteValueOfFurniture));
            txtPerkFurnishedTotal.Text = ExtMetClass.FormatString(Convert.ToString(objSalary.PerkFurnishedTotal));
            txtRentPaid.Text = ExtMetClass.FormatString(Convert.ToString(objSalary.RentPaidByEmployee));
            txtValueofPerquisites.Text = ExtMetClass.FormatString(Convert.ToString(objSalary.ValueOfPerquisites));
            txtConveyance.Text = ExtMetClass.FormatString(Convert.ToString(objSalary.Conveyance));
            txtRemuneration.Text = ExtMetClass.FormatString(Convert.ToString(objSalary.Remuneration));
            txtTaxableLTC.Text = ExtMetClass.FormatString(Convert.ToString(objSalary.TaxableLTC));
            txtOtherBenefit.Text = ExtMetClass.FormatString(Convert.ToString(objSalary.OtherBenefits));
            txtPFInExcess.Text = ExtMetClass.FormatString(Convert.ToString(objSalary.PFInExcessOf12Perc));
            txtExcessInterest.Text = ExtMetClass.FormatString(Convert.ToString(objSalary.ExcessInterestCredited));
            txtTotalValueOfPerquisite.Text = ExtMetClass.FormatString(Convert.ToString(objSalary.TotalValueOfPerquisite));
            // An unformatted copy of the total perquisite value is kept in a hidden field next to
            // the formatted text box.
            hdnTotalTaxPerk.Value = Convert.ToString(objSalary.TotalValueOfPerquisite);
            txtGrossSalary.Text = ExtMetClass.FormatString(Convert.ToString(objSalary.GrossSalary));

            LoadSection10Details();

            LoadReliefUS89Details();

            // Section 16 entries are matched to three boxes by SalarySectionID; IDs other than 1,
            // 2 and 24 are ignored, and an amount of 0 shows as an empty box. For example, entries
            // (1, 2400) and (2, 0) give txtET "2400" and an empty txtPT.
            if (objSalary.Section16Details != null && objSalary.Section16Details.Count > 0)
            {
                // All three boxes are cleared first, so an ID missing from the list leaves its box
                // blank; if an ID appears twice, the last entry wins.
                txtSD.Text = string.Empty;
                txtET.Text = string.Empty;
                txtPT.Text = string.Empty;
                foreach (Section16Details objS16Details in objSalary.Section16Details)
                {
                    if (objS16Details.SalarySectionID == 1)
                        txtET.Text = objS16Details.Amount != 0 ? objS16Details.Amount.ToString() : string.Empty;
                    else if (objS16Details.SalarySectionID == 2)
                        txtPT.Text = objS16Details.Amount != 0 ? objS16Details.Amount.ToString() : string.Empty;
                    else if (objS16Details.SalarySectionID == 24)
                        txtSD.Text = objS16Details.Amount != 0 ? objS16Details.Amount.ToString() : string.Empty;
                }
            }
            else
            {
                txtSD.Text = string.Empty;
                txtET.Text = string.Empty;
                txtPT.Text = string.Empty;
            }

            txtDeductionUnderSection16.Text = ExtMetClass.FormatString(Convert.ToString(objSalary.DeductionUnderSection16));
            txtIncomefromSalaries.Text = ExtMetClass.FormatString(Convert.ToString(objSalary.IncomeFromSalaries));
            txtSalaryFromPrevEmp.Text = ExtMetClass.FormatString(Convert.ToString(objSalary.SalaryFromPrevEmployment));
            txtIncomeFromHouseProp.Text = ExtMetClass.FormatString(Convert.ToString(objSalary.IncomeFromHouseProperty));
            txtIncomeFromBsnProf.Text = ExtMetClass.FormatString(Convert.ToString(objSalary.IncomeFromBusiness));
            txtCapitalGains.Text = ExtMetClass.FormatString(Convert.ToString(objSalary.CapitalGains));
            txtIncomeFromOtherSources.Text = ExtMetClass.FormatString(Convert.ToString(objSalary.IncomeFormOtherSources));

            // The first Chapter VI-A entry named "80TTA" supplies its formatted GrossAmount; when
            // none exists the hidden field holds "0". The same rule applies to "80TTB" on the next
            // line.
            hdn80TTA.Value = objSalary.ChapterVIADetails.FindIndex(item => item.SalarySectionName == "80TTA") != -1 ? ExtMetClass.FormatString(Convert.ToString(objSalary.ChapterVIADetails[objSalary.ChapterVIADetails.FindIndex(item => item.SalarySectionName == "80TTA")].GrossAmount)) : "0";
            hdn80TTB.Value = objSalary.ChapterVIADetails.FindIndex(item => item.SalarySectionName == "80TTB") != -1 ? ExtMetClass.FormatString(Convert.ToString(objSalary.ChapterVIADetails[objSalary.ChapterVIADetails.FindIndex(item => item.SalarySectionName == "80TTB")].GrossAmount)) : "0";

            // The savings-interest box is the two hidden values parsed back and added, e.g. 80TTA
            // 8000 and 80TTB 0 give 8000.
            txtInterestOnSBAccount.Text = (Common.ConvertToDouble(hdn80TTB.Value) + Common.ConvertToDouble(hdn80TTA.Value)).ToString();
            txtTotalOtherIncomeDetails.Text = Convert.ToString(objSalary.Total);
            // Other income excludes that interest: a Total of 25000 with 8000 of 80TTA/80TTB
            // interest stores 17000.
            hdnOtherIncome.Value = Convert.ToString(objSalary.Total - (Common.ConvertToDouble(hdn80TTB.Value) + Common.ConvertToDouble(hdn80TTA.Value)));
            // The hidden total adds the five other income heads shown just above; it is computed
            // from the record rather than from the text boxes.
            hdnOtherTotal.Value = ExtMetClass.FormatString(Convert.ToString(objSalary.SalaryFromPrevEmployment
                + objSalary.IncomeFromHouseProperty + objSalary.IncomeFromBusiness + objSalary.CapitalGains
                + objSalary.IncomeFormOtherSources));
            txtOtherIncome.Text = ExtMetClass.FormatString(Convert.ToString(objSalary.OtherIncome));
            txtGrossTotalIncome.Text = ExtMetClass.FormatString(Convert.ToString(objSalary.GrossTotalIncome));

            // IDs 3, 4 and 20 share one deductible pool, and their DeductibleAmount values are
            // summed from the unfiltered list.
            double pooled80CDeductible = objSalary.ChapterVIADetails.Where(item => item.SalarySectionID == 3 || item.SalarySectionID == 4 || item.SalarySectionID == 20).Sum(item => item.DeductibleAmount);
            // The pool is capped at 150000: for example 100000 + 60000 + 10000 = 170000 becomes
            // 150000.
            pooled80CDeductible = pooled80CDeductible > 150000 ? 150000 : pooled80CDeductible;

            // Total deductions equal the uncapped sum of every other section plus the capped pool.
            // Other sections of 25000 with the pool above give 175000.
            txtTotalDeductions.Text = ExtMetClass.FormatString(Convert.ToString(objSalary.ChapterVIADetails.Where(item => item.SalarySectionID != 3 && item.SalarySectionID != 4 && item.SalarySectionID != 20).Sum(item => item.DeductibleAmount) + pooled80CDeductible));
            hdnChapVIATotal.Value = Convert.ToString(objSalary.TotalDedUnderChapter6A);

            // The session list is cleared before the filter below; when ChapterVIADetails is null
            // or empty it stays null.
            if (this.Session["DeductionUC6A"] != null)
            {
                this.Session["DeductionUC6A"] = null;
            }

            #region Load 80 C Detail

            if (objSalary.ChapterVIADetails != null && objSalary.ChapterVIADetails.Count > 0)
            {
                // For years up to 2011, IDs 18, 19 and 5 are dropped; for later years, 5 and 15
                // are dropped. The filtered list replaces objSalary.ChapterVIADetails, so the
                // hidden sums that follow use it, while the deduction totals above used the full
                // list.
                if (intCurFinYear <= 2011)
                    objSalary.ChapterVIADetails = objSalary.ChapterVIADetails.Where(item => item.SalarySectionID != 18 && item.SalarySectionID != 19 && item.SalarySectionID != 5).ToList();
                else
                    objSalary.ChapterVIADetails = objSalary.ChapterVIADetails.Where(item => item.SalarySectionID != 5 && item.SalarySectionID != 15).ToList();

                this.Session["DeductionUC6A"] = objSalary.ChapterVIADetails;
            }

            #endregion

            // The gross amounts of every remaining section except ID 3 are summed.
            hdnOtherGross.Value = objSalary.ChapterVIADetails.Where(item => item.SalarySectionID != 3).Sum(item => item.GrossAmount).ToString();
            // When the pool equals 150000 (capped, or exactly that sum), sections 4 and 20 are
            // left out as well as 3. Otherwise only 3 is left out. The deductible sum on the next
            // statement follows the same rule.
            hdnOtherQualifying.Value = pooled80CDeductible == 150000 ?
                objSalary.ChapterVIADetails.Where(item => item.SalarySectionID != 3 && item.SalarySectionID != 4 && item.SalarySectionID != 20).Sum(item => item.QualifyingAmount).ToString() :
                objSalary.ChapterVIADetails.Where(item => item.SalarySectionID != 3).Sum(item => item.QualifyingAmount).ToString();
            hdnOtherDeductible.Value = pooled80CDeductible == 150000 ?
                objSalary.ChapterVIADetails.Where(item => item.SalarySectionID != 3 && item.SalarySectionID != 4 && item.SalarySectionID != 20).Sum(item => item.DeductibleAmount).ToString() :
                objSalary.ChapterVIADetails.Where(item => item.SalarySectionID != 3).Sum(item => item.DeductibleAmount).ToString();

            // Load80CDetails runs here after the session list and hidden totals are set, and it
            // runs again after the if/else.
            Load80CDetails();

            txtTotalTaxableIncome.Text = objSalary.TotalTaxableIncome.ToString();
            txtCreditUS87A.Text = ExtMetClass.FormatString(Convert.ToString(objSalary.CreditUS87A));
            txtTaxOnTotalIncome.Text = ExtMetClass.FormatString(Convert.ToString(objSalary.TaxOnTotalIncome));
            txtSurcharge.Text = ExtMetClass.FormatString(Convert.ToString(objSalary.Surcharge));
            txtEduCess.Text = ExtMetClass.FormatString(Convert.ToString(objSalary.EducationCess));
            txtTotalITPayable.Text = ExtMetClass.FormatString(Convert.ToString(objSalary.TotalITPayable));
            txtReliefUnderSection89.Text = ExtMetClass.FormatString(Convert.ToString(objSalary.ReliefUnderSection89));
            txtNetTaxPayable.Text = ExtMetClass.FormatString(Convert.ToString(objSalary.NetTaxPayable));

            txtPrevEmpIncTax.Text = ExtMetClass.FormatString(Convert.ToString(objSalary.PrevEmpIncomeTax));
            txtPrevEmpSurcharge.Text = ExtMetClass.FormatString(Convert.ToString(objSalary.PrevEmpSurcharge));
            txtPrevEmpCess.Text = ExtMetClass.FormatString(Convert.ToString(objSalary.PrevEmpCess));
            // The previous-employer total is the raw sum of the three parts and is not formatted.
            txtPrevEmpTotal.Text = Convert.ToString(objSalary.PrevEmpIncomeTax + objSalary.PrevEmpSurcharge + objSalary.PrevEmpCess);

            //284C
            txtWithoutDedDetailsIncTax.Text = ExtMetClass.FormatString(Convert.ToString(objSalary.ManualIncomeTax));
            // Manually entered tax parts are shown, and their raw sum fills the total two lines
            // down.
            txtWithoutDedDetailsSurcharge.Text = ExtMetClass.FormatString(Convert.ToString(objSalary.ManualSurcharge));
            txtWithoutDedDetailsCess.Text = ExtMetClass.FormatString(Convert.ToString(objSalary.ManualCess));
            txtWithoutDedDetailsTotal.Text = Convert.ToString(objSalary.ManualIncomeTax + objSalary.ManualSurcharge + objSalary.ManualCess);

            // IncomeTax and TaxDeducted are passed through Math.Round, which rounds halves to the
            // even integer by default. Surcharge and cess are shown unrounded.
            txtWithDedDetailsIncTax.Text = objDeduction != null ? ExtMetClass.FormatString(Convert.ToString(Math.Round(objDeduction.IncomeTax))) : string.Empty;
            txtWithDedDetailsSurcharge.Text = objDeduction != null ? ExtMetClass.FormatString(Convert.ToString(objDeduction.Surcharge)) : string.Empty;
            txtWithDedDetailsCess.Text = objDeduction != null ? ExtMetClass.FormatString(Convert.ToString(objDeduction.EducationCess)) : string.Empty;
            txtWithDedDetailsTotal.Text = objDeduction != null ? ExtMetClass.FormatString(Convert.ToString(Math.Round(objDeduction.TaxDeducted))) : string.Empty;

            // Each total adds the current deduction record, the previous employer and the manual
            // amount. Without a deduction record, only the previous-employer and manual parts are
            // added.
            txtTotalDedDetailsIncTax.Text = (objDeduction != null) ?
                ExtMetClass.FormatString(Convert.ToString(Math.Round(objDeduction.IncomeTax + objSalary.PrevEmpIncomeTax + objSalary.ManualIncomeTax))) :
                ExtMetClass.FormatString(Convert.ToString(objSalary.PrevEmpIncomeTax + objSalary.ManualIncomeTax));
            txtTotalDedDetailsSurcharge.Text = (objDeduction != null) ?
                ExtMetClass.FormatString(Convert.ToString(objDeduction.Surcharge + objSalary.PrevEmpSurcharge + objSalary.ManualSurcharge)) :
                ExtMetClass.FormatString(Convert.ToString(objSalary.PrevEmpSurcharge + objSalary.ManualSurcharge));
            txtTotalDedDetailsCess.Text = (objDeduction != null) ?
                ExtMetClass.FormatString(Convert.ToString(objDeduction.EducationCess + objSalary.PrevEmpCess + objSalary.ManualCess)) :
                ExtMetClass.FormatString(Convert.ToString(objSalary.PrevEmpCess + objSalary.ManualCess));
            // The grand total uses the PrevEmpTotal and ManualTotal properties, not the sums built
            // into the two total boxes above.
            txtTotalDedDetailsTotal.Text = (objDeduction != null) ?
                ExtMetClass.FormatString(Convert.ToString(Math.Round(objDeduction.TaxDeducted + objSalary.PrevEmpTotal + objSalary.ManualTotal))) :
                ExtMetClass.FormatString(Convert.ToString(objSalary.PrevEmpTotal + objSalary.ManualTotal));

            // The hidden TDS total takes the formatted text of the grand-total box.
            hdnTotalTDS.Value = txtTotalDedDetailsTotal.Text;

            //284b
            txtTDSITDeducted.Text = ExtMetClass.FormatString(txtTotalDedDetailsIncTax.Text);
            txtTDSSurchargeDeducted.Text = ExtMetClass.FormatString(txtTotalDedDetailsSurcharge.Text);
            txtEducationCessDeducted.Text = ExtMetClass.FormatString(txtTotalDedDetailsCess.Text);
            txtTotalTDS.Text = ExtMetClass.FormatString(txtTotalDedDetailsTotal.Text);

            // The net payable minus the total TDS is rounded to the nearest 10, with halves going
            // to the even tens digit: 12345 becomes 1234.5, then 1234, then 12340, while 12355
            // becomes 12360.
            double taxPayRefund = Math.Round((Common.ConvertToDouble(txtNetTaxPayable.Text) - Common.ConvertToDouble(txtTotalTDS.Text)) / 10) * 10;

            // A negative result is a refund and is shown in parentheses, so -1500 displays as
            // "(1500)"; zero displays as "(NIL)".
            if (taxPayRefund < 0)
            {
                txtTaxPayable.Text = "(" + Math.Abs(taxPayRefund) + ")";
            }
            else if (taxPayRefund == 0)
            {
                txtTaxPayable.Text = "(NIL)";
            }
            else
            {
                txtTaxPayable.Text = taxPayRefund.ToString();
            }

            // When the stored TaxPayable differs from the recomputed value, an alert reports both
            // values; the box already shows the recomputed one.
            if (objSalary.TaxPayable != taxPayRefund)
            {
                BasePage.ShowAlertMessage("TAX PAYABLE/REFUNDABLE amount is mismatched.\\nValue " + objSalary.TaxPayable + " has been replaced with " + taxPayRefund);
            }

            #region 284C Details

            if (this.Session["MoreDetails"] != null)
            {
                this.Session["MoreDetails"] = null;
            }

            // The extra-details object from the salary record replaces any earlier session value
            // on every load with a record.
            this.Session["MoreDetails"] = objSalary.MoreDetails;

            #endregion
            #endregion
        }
        else
        {
            // With no stored salary record, the ID is set to "-1" and all salary and income boxes
            // are emptied, but tax withheld from the current deduction record is still shown.
            hdnSalaryDetID.Value = "-1";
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
            txtGrossAmount.Text = string.Empty;
            txtQualifyingAmount.Text = string.Empty;
            txtDeductibleAmount.Text = string.Empty;
            txtRemarks.Text = string.Empty;
            txtTotalDeductions.Text = string.Empty;
            txtTotalTaxableIncome.Text = string.Empty;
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
            txtPrevEmpIncTax.Text = string.Empty;
            txtPrevEmpSurcharge.Text = string.Empty;
            txtPrevEmpCess.Text = string.Empty;
            txtPrevEmpTotal.Text = string.Empty;
            txtWithoutDedDetailsCess.Text = string.Empty;
            txtWithoutDedDetailsIncTax.Text = string.Empty;
            txtWithoutDedDetailsSurcharge.Text = string.Empty;
            txtWithoutDedDetailsTotal.Text = string.Empty;
            // In this branch IncomeTax and TaxDeducted are shown without Math.Round, and the
            // totals below hold only the deduction record, since there are no previous-employer or
            // manual amounts.
            txtWithDedDetailsIncTax.Text = objDeduction != null ? ExtMetClass.FormatString(Convert.ToString(objDeduction.IncomeTax)) : string.Empty;
            txtWithDedDetailsSurcharge.Text = objDeduction != null ? ExtMetClass.FormatString(Convert.ToString(objDeduction.Surcharge)) : string.Empty;
            txtWithDedDetailsCess.Text = objDeduction != null ? ExtMetClass.FormatString(Convert.ToString(objDeduction.EducationCess)) : string.Empty;
            txtWithDedDetailsTotal.Text = objDeduction != null ? ExtMetClass.FormatString(Convert.ToString(objDeduction.TaxDeducted)) : string.Empty;
            txtTotalDedDetailsIncTax.Text = (objDeduction != null) ? ExtMetClass.FormatString(Convert.ToString(objDeduction.IncomeTax)) : string.Empty;
            txtTotalDedDetailsSurcharge.Text = (objDeduction != null) ? ExtMetClass.FormatString(Convert.ToString(objDeduction.Surcharge)) : string.Empty;
            txtTotalDedDetailsCess.Text = (objDeduction != null) ? ExtMetClass.FormatString(Convert.ToString(objDeduction.EducationCess)) : string.Empty;
            txtTotalDedDetailsTotal.Text = (objDeduction != null) ? ExtMetClass.FormatString(Convert.ToString(objDeduction.TaxDeducted)) : string.Empty;
            // The hidden TDS total is the raw TaxDeducted value, not the formatted text used in
            // the other branch.
            hdnTotalTDS.Value = (objDeduction != null) ? Convert.ToString(objDeduction.TaxDeducted) : string.Empty;
            txtTDSITDeducted.Text = (objDeduction != null) ? ExtMetClass.FormatString(Convert.ToString(objDeduction.IncomeTax)) : string.Empty;
            txtTDSSurchargeDeducted.Text = (objDeduction != null) ? ExtMetClass.FormatString(Convert.ToString(objDeduction.Surcharge)) : string.Empty;
            txtEducationCessDeducted.Text = (objDeduction != null) ? ExtMetClass.FormatString(Convert.ToString(objDeduction.EducationCess)) : string.Empty;
            // The total TDS box reuses the grand-total text and passes it through FormatString
            // again.
            txtTotalTDS.Text = ExtMetClass.FormatString(txtTotalDedDetailsTotal.Text);

            // The net payable box was emptied above, so this result depends on how
            // Common.ConvertToDouble treats empty text; it is then rounded and shown the same way
            // as in the record branch.
            double taxPayRefund = Math.Round((Common.ConvertToDouble(txtNetTaxPayable.Text) - Common.ConvertToDouble(txtTotalTDS.Text)) / 10) * 10;

            if (taxPayRefund < 0)
            {
                txtTaxPayable.Text = "(" + Math.Abs(taxPayRefund) + ")";
            }
            else if (taxPayRefund == 0)
            {
                txtTaxPayable.Text = "(NIL)";
            }
            else
            {
                txtTaxPayable.Text = taxPayRefund.ToString();
            }

            // The Chapter VI-A list from an earlier load is removed, so it does not remain in
            // session for a deductee without a salary record.
            this.Session["DeductionUC6A"] = null;

            if (this.Session["MoreDetails"] != null)
                this.Session["MoreDetails"] = null;
        }

        // The ShowHideControls client function is registered to run on page startup after either
        // branch. The fixed key means a repeat registration with the same type and key adds it
        // only once.
        ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "ShowHideControls", "ShowHideControls();", true);
        // These loaders run after either branch, so when a salary record exists, each of them runs
        // a second time with the session and hidden values now in place.
        Load80CDetails();
        LoadSection10Details();
        LoadReliefUS89Details();
    }
}
