/*
 * Code-behind for the Form 24Q quarter-4 salary page. It gathers one employee's annual salary,
 * perquisites, other income, Chapter VI-A deductions and tax figures into a SalaryDetails object
 * and passes it to SalaryDetailsFacade. Page_Load sets the page up from license features, the
 * session's financial year and audit mode, redirecting away when salary access is off or no
 * deductor exists. Sub-dialogs are views in mvwSalaryDetails. Their OK handlers copy hidden-field
 * totals back into the main form and recompute the income chain before calling CalculateTax.
 * Chapter VI-A rows and "more details" travel between dialogs and save through Session, and
 * Section 10, relief and 80C lists through ViewState.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Jalsano.TDS.BusinessLayer.Facade;
using Jalsano.TDS.BusinessObjects;

using Jalsano;
using Jalsano.Framework;
using Jalsano.WebLicense;


public partial class SalaryDetails_SalaryDetails : BasePage
{
    /// <summary>
    /// Ad user-control fields declared here so the page class can reach the controls on the markup.
    /// </summary>
    protected google_adsense.UserControl_GoogleAdSense GoogleAdSense4;
    protected google_adsense.UserControl_GoogleAdSense GoogleAdSense5;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Builds the stylesheet link from the theme file name in Session["SelectTheme"], so the
        // session must already hold a theme before this page loads. It is added on every request,
        // postbacks included, because header controls added in code are not kept between requests.
        Literal _themeLink = new Literal() { Text = "<link href=\"" + Page.ResolveUrl("~/App_Themes/Standard/" + Session["SelectTheme"].ToString()) + "\"  \r\n            type=\"text/css\" rel=\"stylesheet\" />" };
        Page.Header.Controls.Add(_themeLink);

        // Starts from the user's access right for saving quarter-4 salary. The block below can
        // only narrow it further.
        btnSave.Enabled = CheckAccessForControl("F24QSalary", "Save");
        // When the license supports blocking salary edits and the user is not a super admin, the
        // stored default setting decides whether the save and dialog OK/delete buttons are usable.
        // The warning label is shown when the block is on.
        if (ApplicationHelper.Current.License.Features[SessionHelper.Current.FinancialYear].AccessControls[Access.BlockSalModifications] &&
            !SessionHelper.Current.AuthenticationService.AuthenticatedUser.IsSuperAdmin)
        {
            DefaultSettings _defaultSettings = new DefaultSettingsFacade().GetDefaultSettings();
            // Combined with the earlier access check, so a user without save rights stays disabled
            // even when no block is set.
            btnSave.Enabled = btnSave.Enabled && !_defaultSettings.BlockSalModification;
            btnOkDeductionUc.Enabled = !_defaultSettings.BlockSalModification;
            btnOkMoreDetails.Enabled = !_defaultSettings.BlockSalModification;
            btnOkOtherIncomeDetails.Enabled = !_defaultSettings.BlockSalModification;
            btnOkPerquisitesDetails.Enabled = !_defaultSettings.BlockSalModification;
            btnOkTDSMadeDetails.Enabled = !_defaultSettings.BlockSalModification;
            btnDeleteTDSMadeDetails.Enabled = !_defaultSettings.BlockSalModification;
            btnSaveChapterVIA80C.Enabled = !_defaultSettings.BlockSalModification;
            lblSalModificationBlock.Visible = _defaultSettings.BlockSalModification;
        }
        // The exempted-allowance row appears only with the matching license feature and for
        // financial years before 2018. When it is shown, trExmptedAP is hidden.
        rowExemptedAllowance.Visible = ApplicationHelper.Current.License.Features[SessionHelper.Current.FinancialYear].AccessControls[Access.ShowSalExemptedAllowances] && Jalsano.Framework.Common.ConvertToInt(SessionHelper.Current.FinYear) < 2018;
        if (rowExemptedAllowance.Visible)
            trExmptedAP.Visible = false;

        if (!Page.IsPostBack)
        {
            // The rowSD row is shown only from 2018 onward. txtSD feeds the third Section 16 entry
            // on save.
            if (Jalsano.Framework.Common.ConvertToInt(SessionHelper.Current.FinYear) < 2018)
            {
                rowSD.Visible = false;
            }

            else
            {

                rowSD.Visible = true;
            
            }
            // Set here as well as after this block because the header and button logic further
            // down in this first-load branch reads IsPensioner. Any non-null decrypted ID query
            // value marks the page as the pensioner variant.
            IsPensioner = Decrypt_Query_String_Master(Request.QueryString["ID"]) != null;
            (Page.Master as SaralTDS).PanelHeader = "Form24Q -> Quarter4 -> Salary Details";
            hdnFinYear.Value = SessionHelper.Current.FinYear;
            // The section 87A credit row is offered only from financial year 2013.
            rowCreditUS87A.Visible = Jalsano.Framework.Common.ConvertToInt(hdnFinYear.Value) >= 2013;
            // Outside audit mode the 80C button is always visible. In audit mode it needs the
            // solo-audit license feature and a year of 2016 or later.
            btn80CDetails.Visible = SessionHelper.Current.IsAuditTrial ? ApplicationHelper.Current.License.Features[SessionHelper.Current.FinancialYear].AccessControls[Access.ShowSalInSoloAudit] && Convert.ToInt32(SessionHelper.Current.FinYear) >= 2016 : true;
            // Without the relief-under-89 feature, the details button and its cell are hidden and
            // the text box is widened to fill the gap.
            if (!ApplicationHelper.Current.License.Features[SessionHelper.Current.FinancialYear].AccessControls[Access.ShowSalaryReliefUs89])
            {
                btnReliefUS89MadeDetails.Visible = false;
                tdReliefUS89MadeDetails.Visible = false;
                txtReliefUnderSection89.Width = 195;
            }
            if (!ApplicationHelper.Current.License.Features[SessionHelper.Current.FinancialYear].AccessControls[Access.ShowSalary])
            {
                // Response.Redirect ends the current response by default, so nothing after this
                // runs for users whose license lacks salary access.
                Response.Redirect("~/Shared/Home.aspx");
            }

            // The conversion through 1/0 gives the same boolean as the feature flag itself. It
            // selects which deductor count the facade returns.
            bool isSeniorCitizen = Convert.ToBoolean(ApplicationHelper.Current.License.Features[SessionHelper.Current.FinancialYear].AccessControls[Access.ShowDeducteeSeniorCitizenSC] ? 1 : 0);
            int result = new DeductorFacade().GetDeductorCount(SessionHelper.Current.SelectedBranchID, isSeniorCitizen);
            // A branch with no deductor cannot hold salary records, so the user is sent to create
            // one first.
            if (result == 0)
            {
                Response.Redirect("~/Deductor/Deductor.aspx");
            }

            if (ApplicationHelper.Current.License.Features[SessionHelper.Current.FinancialYear].AccessControls[Access.ShowSalInSoloAudit])
            {
                // For staff before 2016 in solo-audit mode the page acts as a read-only annual
                // view. The New button becomes Clear and Save is hidden.
                if (!IsPensioner && Convert.ToInt32(SessionHelper.Current.FinYear) < 2016)
                {
                    (Page.Master as SaralTDS).PanelHeader = "Form24Q -> Quarter4 -> Annual View of Salary";
                    btnNew.Text = "Clear";
                    btnSave.Visible = false;
                }
                else if (!IsPensioner && Convert.ToInt32(SessionHelper.Current.FinYear) >= 2016)
                {
                    (Page.Master as SaralTDS).PanelHeader = "Form24Q -> Quarter4 -> Salary Details for staff";
                }
                else
                {
                    (Page.Master as SaralTDS).PanelHeader = "Form24Q -> Quarter4 -> Salary Details for Transferred Employee/Pensioner";
                }
            }
            // In audit mode, employees are looked up by employee number instead of by name. The
            // label, note, autocomplete service method and hdnIsSB flag ("1"/"0") all switch
            // together.
            lblNote.Text = SessionHelper.Current.IsAuditTrial ? "Note: Select Employee No and click on Load" : "Note: Select Employee Name and click on Load";
            hdnIsSB.Value = SessionHelper.Current.IsAuditTrial ? "1" : "0";
            AutoCompleteExtenderName.ServiceMethod = SessionHelper.Current.IsAuditTrial ? "GetEmployeeRefNoForAutoComplete" : "GetAllEmployeeBranch";
            lblName.Text = SessionHelper.Current.IsAuditTrial ? "Employee No." : "Name";

            // Runs the client-side ShowHideControls function once the page has rendered.
            ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "ShowHideControls", "ShowHideControls();", true);
        }
        // Recomputed on every request, including postbacks, so click handlers that read
        // IsPensioner get the current query-string value.
        IsPensioner = Decrypt_Query_String_Master(Request.QueryString["ID"]) != null;

        // Called on every request, not only the first.
        PrepareAutoCompleteParameterList();
        // The More Details button exists only from financial year 2013.
        btnMoreDetails.Visible = Convert.ToInt32(SessionHelper.Current.FinYear) >= 2013;



        
        // These sixteen PAN and name boxes are editable only for financial year 2016 or later. The
        // check is repeated on each request so postbacks keep the same state.
        txtPANLL1.Enabled = Convert.ToInt32(SessionHelper.Current.FinYear) >= 2016;
        txtPANLL2.Enabled = Convert.ToInt32(SessionHelper.Current.FinYear) >= 2016;
        txtPANLL3.Enabled = Convert.ToInt32(SessionHelper.Current.FinYear) >= 2016;
        txtPANLL4.Enabled = Convert.ToInt32(SessionHelper.Current.FinYear) >= 2016;

        txtPANL1.Enabled = Convert.ToInt32(SessionHelper.Current.FinYear) >= 2016;
        txtPANL2.Enabled = Convert.ToInt32(SessionHelper.Current.FinYear) >= 2016;
        txtPANL3.Enabled = Convert.ToInt32(SessionHelper.Current.FinYear) >= 2016;
        txtPANL4.Enabled = Convert.ToInt32(SessionHelper.Current.FinYear) >= 2016;

        txtNameL1.Enabled = Convert.ToInt32(SessionHelper.Current.FinYear) >= 2016;
        txtNameL2.Enabled = Convert.ToInt32(SessionHelper.Current.FinYear) >= 2016;
        txtNameL3.Enabled = Convert.ToInt32(SessionHelper.Current.FinYear) >= 2016;
        txtNameL4.Enabled = Convert.ToInt32(SessionHelper.Current.FinYear) >= 2016;

        txtNameLL1.Enabled = Convert.ToInt32(SessionHelper.Current.FinYear) >= 2016;
        txtNameLL2.Enabled = Convert.ToInt32(SessionHelper.Current.FinYear) >= 2016;
        txtNameLL3.Enabled = Convert.ToInt32(SessionHelper.Current.FinYear) >= 2016;
        txtNameLL4.Enabled = Convert.ToInt32(SessionHelper.Current.FinYear) >= 2016;


    }



    protected void btnLoad_Click(object sender, EventArgs e)
    {
        // The Load button only delegates to LoadSalaryDetail.
        LoadSalaryDetail();
    }

    /// <summary>
    /// Save salarydetail
    /// </summary>     
    protected void btnSave_Click(object sender, EventArgs e)
    {
        // Every numeric field is read from the text boxes through ConvertToDouble. The stored
        // record therefore reflects what the client-side and dialog calculations last wrote, not a
        // server-side recalculation.
        SalaryDetails _salaryDetail = new SalaryDetails();
        // The hidden IDs decide what is saved. hdnSalaryDetID holds "-1" for a new record, which
        // is also the check the audit entry below relies on.
        _salaryDetail.SalaryDetailID = Jalsano.Framework.Common.ConvertToInt(hdnSalaryDetID.Value);
        _salaryDetail.DeducteeID = Jalsano.Framework.Common.ConvertToInt(hdnDeducteeID.Value);
        _salaryDetail.BranchID = SessionHelper.Current.SelectedBranchID;
        _salaryDetail.BasicSalary = Jalsano.Framework.Common.ConvertToDouble(txtBasicSalary.Text);
        _salaryDetail.TaxableAllowance = Jalsano.Framework.Common.ConvertToDouble(txtTaxableAllowance.Text);
        // Exempted allowances are copied only with the license feature on. Otherwise the property
        // keeps its default.
        if (ApplicationHelper.Current.License.Features[SessionHelper.Current.FinancialYear].AccessControls[Access.ShowSalExemptedAllowances])
            _salaryDetail.ExemptedAllowances = Jalsano.Framework.Common.ConvertToDouble(txtExemptedAllowance.Text);
        _salaryDetail.PerkWhereAccIsUnfurnished = Jalsano.Framework.Common.ConvertToDouble(txtPerkAccUnfurnished.Text);
        _salaryDetail.PerkFurnishedValue = Jalsano.Framework.Common.ConvertToDouble(txtPerkFurnishedValue.Text);
        _salaryDetail.CostOfFurniture = Jalsano.Framework.Common.ConvertToDouble(txtCostOfFurniture.Text);
        _salaryDetail.FurnitureRentals = Jalsano.Framework.Common.ConvertToDouble(txtFurnitureRentals.Text);
        _salaryDetail.PerquisiteValueOfFurniture = Jalsano.Framework.Common.ConvertToDouble(txtPerquisiteValueOfFurniture.Text);
        _salaryDetail.PerkFurnishedTotal = Jalsano.Framework.Common.ConvertToDouble(txtPerkFurnishedTotal.Text);
        _salaryDetail.RentPaidByEmployee = Jalsano.Framework.Common.ConvertToDouble(txtRentPaid.Text);
        _salaryDetail.ValueOfPerquisites = Jalsano.Framework.Common.ConvertToDouble(txtValueofPerquisites.Text);
        _salaryDetail.Conveyance = Jalsano.Framework.Common.ConvertToDouble(txtConveyance.Text);
        _salaryDetail.Remuneration = Jalsano.Framework.Common.ConvertToDouble(txtRemuneration.Text);
        _salaryDetail.TaxableLTC = Jalsano.Framework.Common.ConvertToDouble(txtTaxableLTC.Text);
        _salaryDetail.OtherBenefits = Jalsano.Framework.Common.ConvertToDouble(txtOtherBenefit.Text);
        _salaryDetail.PFInExcessOf12Perc = Jalsano.Framework.Common.ConvertToDouble(txtPFInExcess.Text);
        _salaryDetail.ExcessInterestCredited = Jalsano.Framework.Common.ConvertToDouble(txtExcessInterest.Text);
        _salaryDetail.TotalValueOfPerquisite = Jalsano.Framework.Common.ConvertToDouble(txtTotalValueOfPerquisite.Text);
        _salaryDetail.TaxablePerquisites = Jalsano.Framework.Common.ConvertToDouble(txtTaxablePerquisites.Text);
        _salaryDetail.GrossSalary = Jalsano.Framework.Common.ConvertToDouble(txtGrossSalary.Text);
        _salaryDetail.Section16Details = new List<Section16Details>();
        // A Section 16 row is added only for a positive amount, so zero or blank entries are never
        // saved. The codes 1, 2 and 24 passed to AssignSection16Details belong to txtET, txtPT and
        // txtSD respectively.
        if (Jalsano.Framework.Common.ConvertToDouble(txtET.Text) > 0)
        {
            _salaryDetail.Section16Details.Add(AssignSection16Details(Jalsano.Framework.Common.ConvertToInt(hdnSalaryDetID.Value), 1));
        }
        if (Jalsano.Framework.Common.ConvertToDouble(txtPT.Text) > 0)
        {
            _salaryDetail.Section16Details.Add(AssignSection16Details(Jalsano.Framework.Common.ConvertToInt(hdnSalaryDetID.Value), 2));
        }
        if (Jalsano.Framework.Common.ConvertToDouble(txtSD.Text) > 0)
        {
            _salaryDetail.Section16Details.Add(AssignSection16Details(Jalsano.Framework.Common.ConvertToInt(hdnSalaryDetID.Value), 24));
        }
        // Lists kept in ViewState by the dialogs. A missing entry becomes an empty list so the
        // facade never receives null for them.
        _salaryDetail.Section10Details = ViewState["Section10Details"] == null ? new List<Section10Details>() : (List<Section10Details>)ViewState["Section10Details"];
        _salaryDetail.ReliefUS89Details = ViewState["ReliefUS89Details"] == null ? new List<ReliefUS89Details>() : (List<ReliefUS89Details>)ViewState["ReliefUS89Details"];
        _salaryDetail.DeductionUnderSection16 = Jalsano.Framework.Common.ConvertToDouble(txtDeductionUnderSection16.Text);
        _salaryDetail.IncomeFromSalaries = Jalsano.Framework.Common.ConvertToDouble(txtIncomefromSalaries.Text);
        _salaryDetail.SalaryFromPrevEmployment = Jalsano.Framework.Common.ConvertToDouble(txtSalaryFromPrevEmp.Text);
        _salaryDetail.IncomeFromHouseProperty = Jalsano.Framework.Common.ConvertToDouble(txtIncomeFromHouseProp.Text);
        _salaryDetail.IncomeFromBusiness = Jalsano.Framework.Common.ConvertToDouble(txtIncomeFromBsnProf.Text);
        _salaryDetail.CapitalGains = Jalsano.Framework.Common.ConvertToDouble(txtCapitalGains.Text);
        _salaryDetail.IncomeFormOtherSources = Jalsano.Framework.Common.ConvertToDouble(txtIncomeFromOtherSources.Text);
        _salaryDetail.Total = Jalsano.Framework.Common.ConvertToDouble(txtTotalOtherIncomeDetails.Text);
        _salaryDetail.OtherIncome = Jalsano.Framework.Common.ConvertToDouble(txtOtherIncome.Text);
        _salaryDetail.GrossTotalIncome = Jalsano.Framework.Common.ConvertToDouble(txtGrossTotalIncome.Text);
        _salaryDetail.TotalDedUnderChapter6A = Jalsano.Framework.Common.ConvertToDouble(txtTotalDeductions.Text);
        // Chapter VI-A rows come from the session list shared with the deduction dialog. Filtering
        // with ToList builds a new list, so rows with zero gross are dropped from the save but
        // left in the session.
        _salaryDetail.ChapterVIADetails = (List<ChapterVIADetails>)Session["DeductionUC6A"];
        if (_salaryDetail.ChapterVIADetails != null)
        {
            _salaryDetail.ChapterVIADetails = _salaryDetail.ChapterVIADetails.Where(item => item.GrossAmount > 0).ToList();
        }
        _salaryDetail.C80CDetails = ViewState["C80CDetails"] == null ? new List<CVIA80C>() : (List<CVIA80C>)ViewState["C80CDetails"];
        // When the 80C flag is set but no 80C breakdown exists in ViewState, the first row with
        // SalarySectionID 3 is removed so that row is not saved without its breakdown.
        if (hdnIs80CDetail.Value == "1" && _salaryDetail.C80CDetails.Count == 0)
        {
            if (_salaryDetail.ChapterVIADetails != null && _salaryDetail.ChapterVIADetails.Any(item => item.SalarySectionID == 3))
            {
                _salaryDetail.ChapterVIADetails.RemoveAt(_salaryDetail.ChapterVIADetails.IndexOf(_salaryDetail.ChapterVIADetails.Where(item => item.SalarySectionID == 3).First<ChapterVIADetails>()));
            }
        }
        // "More details" is read from the session and then cleared, so it is consumed by one save.
        // A later save without reopening that dialog leaves MoreDetails at the object's default.
        List<MoreDetails> _moreDetails = (List<MoreDetails>)Session["MoreDetails"];
        if (_moreDetails != null)
        {
            _salaryDetail.MoreDetails = _moreDetails;
        }
        if (Session["MoreDetails"] != null)
            Session["MoreDetails"] = null;
        _salaryDetail.TotalTaxableIncome = Jalsano.Framework.Common.ConvertToDouble(txtTotalTaxableIncome.Text);
        _salaryDetail.CreditUS87A = Jalsano.Framework.Common.ConvertToDouble(txtCreditUS87A.Text);
        _salaryDetail.TaxOnTotalIncome = Jalsano.Framework.Common.ConvertToDouble(txtTaxOnTotalIncome.Text);
        _salaryDetail.Surcharge = Jalsano.Framework.Common.ConvertToDouble(txtSurcharge.Text);
        _salaryDetail.EducationCess = Jalsano.Framework.Common.ConvertToDouble(txtEduCess.Text);
        _salaryDetail.TotalITPayable = Jalsano.Framework.Common.ConvertToDouble(txtTotalITPayable.Text);
        _salaryDetail.ReliefUnderSection89 = Jalsano.Framework.Common.ConvertToDouble(txtReliefUnderSection89.Text);
        _salaryDetail.NetTaxPayable = Jalsano.Framework.Common.ConvertToDouble(txtNetTaxPayable.Text);
        _salaryDetail.IncomeTaxDeducted = Jalsano.Framework.Common.ConvertToDouble(txtTDSITDeducted.Text);
        _salaryDetail.SurchargeDeducted = Jalsano.Framework.Common.ConvertToDouble(txtTDSSurchargeDeducted.Text);
        _salaryDetail.EducationCessDeducted = Jalsano.Framework.Common.ConvertToDouble(txtEducationCessDeducted.Text);
        _salaryDetail.PrevEmpIncomeTax = Jalsano.Framework.Common.ConvertToDouble(txtPrevEmpIncTax.Text);
        _salaryDetail.PrevEmpSurcharge = Jalsano.Framework.Common.ConvertToDouble(txtPrevEmpSurcharge.Text);
        _salaryDetail.PrevEmpCess = Jalsano.Framework.Common.ConvertToDouble(txtPrevEmpCess.Text);
        _salaryDetail.ManualIncomeTax = Jalsano.Framework.Common.ConvertToDouble(txtWithoutDedDetailsIncTax.Text);
        _salaryDetail.ManualSurcharge = Jalsano.Framework.Common.ConvertToDouble(txtWithoutDedDetailsSurcharge.Text);
        _salaryDetail.ManualCess = Jalsano.Framework.Common.ConvertToDouble(txtWithoutDedDetailsCess.Text);
        _salaryDetail.TotalTDS = Jalsano.Framework.Common.ConvertToDouble(txtTotalTDS.Text);
        // Tax payable may be shown in brackets for a negative amount. For example "(1500)" has its
        // first and last characters cut by Substring(1, 6 − 2), giving "1500", which is negated to
        // −1500. Any other text is converted as-is.
        _salaryDetail.TaxPayable = txtTaxPayable.Text.Contains("(") ? -Jalsano.Framework.Common.ConvertToDouble(txtTaxPayable.Text.Substring(1, (txtTaxPayable.Text.Length - 2))) : Jalsano.Framework.Common.ConvertToDouble(txtTaxPayable.Text);

        // The facade returns the saved record ID. A value above zero counts as success.
        _salaryDetID = new SalaryDetailsFacade().SaveSalaryDetail(_salaryDetail);
        if (_salaryDetID > 0)
        {
            // The audit entry is written only when updating an existing record (hidden ID not
            // "-1") and FindString finds the SALDETAILUPD marker. It records the employee name
            // shown in txtName.
            if (FindString("µSALDETAILUPDµ") && hdnSalaryDetID.Value != "-1")
            {
                new DeductorFacade().SaveDataAudit("SALDETAILUPD",
                                                        SessionHelper.Current.AuthenticationService.AuthenticatedUser.UserID, "Salary Detail Changed for, " + txtName.Text,
                                                        SessionHelper.Current.SelectedBranchID);
            }
            ShowAlertMessage("Record saved successfully.");
        }
        else
        {
            ShowAlertMessage("Saving failed.");
            // On failure the returned value is put back into the hidden ID field.
            hdnSalaryDetID.Value = Convert.ToString(_salaryDetID);
        }
        // The form is cleared after both success and failure.
        ClearFields();
    }
    /// <summary>
    /// Rounds to the nearest multiple of interval, with an exact half rounding up. For
    /// RoundOff(1234, 10) the remainder 4 is below 5, so 4 is subtracted, giving 1230. For
    /// RoundOff(1235, 10) the remainder 5 is not below 5, so 10 − 5 is added, giving 1240. interval
    /// must not be zero.
    /// </summary>
    int RoundOff(int number, int interval)
    {
        int remainder = number % interval;
        number += (remainder < interval / 2) ? -remainder : (interval - remainder);
        return number;
    }







    protected void btnNew_Click(object sender, EventArgs e)
    {
        // New (labelled Clear in the annual view) only resets the form.
        ClearFields();
    }

    protected void btnTaxablePerq_Click(object sender, EventArgs e)
    {
        // The perquisites view opens only once an employee is loaded, meaning the deductee ID is
        // not "-1" and the loaded flag is not "False". Otherwise the main view stays active.
        if (hdnDeducteeID.Value != "-1" && hdnIsLoaded.Value != "False")
        {
            mvwSalaryDetails.ActiveViewIndex = mvwSalaryDetails.Views.IndexOf(vwTaxPerk);
            txtPerkAccUnfurnished.Focus();
        }
        // Because && binds tighter than ||, in audit mode OK appears for pensioners, or when the
        // solo-audit feature is on and the year is 2016 or later. Outside audit mode it is always
        // visible.
        btnOkPerquisitesDetails.Visible = SessionHelper.Current.IsAuditTrial ? IsPensioner || ApplicationHelper.Current.License.Features[SessionHelper.Current.FinancialYear].AccessControls[Access.ShowSalInSoloAudit] && Convert.ToInt32(SessionHelper.Current.FinYear) >= 2016 : true;
    }
    protected void btnOkPerquisitesDetails_Click(object sender, EventArgs e)
    {
        // Returns to the main view, taken as index 0, before updating totals.
        mvwSalaryDetails.ActiveViewIndex = 0;

        // The dialog's total in hdnTotalTaxPerk becomes both the total and the taxable perquisite
        // value.
        txtTotalValueOfPerquisite.Text = hdnTotalTaxPerk.Value;
        txtTaxablePerquisites.Text = hdnTotalTaxPerk.Value;
        // Recomputes the income chain in order, each step reading the text the previous step
        // wrote. Example: basic 500000 + allowance 100000 + perquisites 20000 = gross 620000.
        // Minus Section 16 of 50000 gives 570000. Plus other income of 10000 gives 580000. Minus
        // deductions of 150000 gives taxable income of 430000.
        txtGrossSalary.Text = Convert.ToString(
            Jalsano.Framework.Common.ConvertToDouble(txtBasicSalary.Text) +
            Jalsano.Framework.Common.ConvertToDouble(txtTaxableAllowance.Text) +
            Jalsano.Framework.Common.ConvertToDouble(txtTaxablePerquisites.Text));

        txtIncomefromSalaries.Text = Convert.ToString(
            Jalsano.Framework.Common.ConvertToDouble(txtGrossSalary.Text) -
            Jalsano.Framework.Common.ConvertToDouble(txtDeductionUnderSection16.Text));

        txtGrossTotalIncome.Text = Convert.ToString(
            Jalsano.Framework.Common.ConvertToDouble(txtIncomefromSalaries.Text) +
            Jalsano.Framework.Common.ConvertToDouble(txtOtherIncome.Text));

        txtTotalTaxableIncome.Text = Convert.ToString(
            Jalsano.Framework.Common.ConvertToDouble(txtGrossTotalIncome.Text) -
            Jalsano.Framework.Common.ConvertToDouble(txtTotalDeductions.Text));

        // Tax is recalculated only after all the income fields above are current.
        CalculateTax();
    }
    protected void btnClosePerquisitesDetails_Click(object sender, EventArgs e)
    {
        mvwSalaryDetails.ActiveViewIndex = 0;
    }

    protected void btnOtherIncomeDetails_Click(object sender, EventArgs e)
    {
        if (hdnDeducteeID.Value != "-1" && hdnIsLoaded.Value != "False")
        {
            // Re-runs ShowHideControls on the client because this postback redraws the page in the
            // other-income view.
            ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "ShowHideControls", "ShowHideControls();", true);
            mvwSalaryDetails.ActiveViewIndex = mvwSalaryDetails.Views.IndexOf(vwOtherIncome);
            txtSalaryFromPrevEmp.Focus();
            txtGrossTotalIncome.Text = Convert.ToString(
                Jalsano.Framework.Common.ConvertToDouble(txtIncomefromSalaries.Text) +
                Jalsano.Framework.Common.ConvertToDouble(txtOtherIncome.Text));
            txtInterestOnSBAccount.Text = (Jalsano.Framework.Common.ConvertToDouble(hdn80TTB.Value) + Jalsano.Framework.Common.ConvertToDouble(hdn80TTA.Value)).ToString();
            double _80TTA = Convert.ToDouble(hdn80TTA.Value == "" ? "0" : hdn80TTA.Value.Trim());
            double _80TTB = Convert.ToDouble(hdn80TTB.Value == "" ? "0" : hdn80TTB.Value.Trim());
            // The dialog total is other income plus both savings-interest amounts. For example
            // 12000 + 8000 + 0 gives 20000.
            txtTotalOtherIncomeDetails.Text = Convert.ToString(
                Convert.ToDouble((hdnOtherIncome.Value == "" ? "0" : hdnOtherIncome.Value.Trim())) +
                _80TTA +
                _80TTB);
        }
        btnOkOtherIncomeDetails.Visible = SessionHelper.Current.IsAuditTrial ? IsPensioner || ApplicationHelper.Current.License.Features[SessionHelper.Current.FinancialYear].AccessControls[Access.ShowSalInSoloAudit] && Convert.ToInt32(SessionHelper.Current.FinYear) >= 2016 : true;
    }
    protected void btnOkOtherIncomeDetails_Click(object sender, EventArgs e)
    {
        mvwSalaryDetails.ActiveViewIndex = 0;

        // The same three-part sum fills both the dialog total and the main form's other-income
        // field. The chain then continues to gross total and taxable income exactly as in the
        // perquisites OK handler.
        txtTotalOtherIncomeDetails.Text = Convert.ToString(
           Jalsano.Framework.Common.ConvertToDouble(hdnOtherIncome.Value) +
            Jalsano.Framework.Common.ConvertToDouble(hdn80TTA.Value) +
            Jalsano.Framework.Common.ConvertToDouble(hdn80TTB.Value));

        txtOtherIncome.Text = Convert.ToString(
            Jalsano.Framework.Common.ConvertToDouble(hdnOtherIncome.Value) +
            Jalsano.Framework.Common.ConvertToDouble(hdn80TTA.Value) +
            Jalsano.Framework.Common.ConvertToDouble(hdn80TTB.Value));

        txtGrossTotalIncome.Text = Convert.ToString(
            Jalsano.Framework.Common.ConvertToDouble(txtIncomefromSalaries.Text) +
            Jalsano.Framework.Common.ConvertToDouble(txtOtherIncome.Text));

        txtTotalTaxableIncome.Text = txtGrossTotalIncome.Text;

        txtTotalTaxableIncome.Text = Convert.ToString(
            Jalsano.Framework.Common.ConvertToDouble(txtGrossTotalIncome.Text) -
            Jalsano.Framework.Common.ConvertToDouble(txtTotalDeductions.Text));


        // Tax is recomputed so the payable figures follow the new other income.
        CalculateTax();
    }
    protected void btnCloseOtherIncomeDetails_Click(object sender, EventArgs e)
    {
        // Closing discards nothing already in hidden fields. It only switches back to the main
        // view.
        mvwSalaryDetails.ActiveViewIndex = 0;
    }
    protected void btnDeductionUc_Click(object sender, EventArgs e)
    {
        #region "[ Load 80C Data]"

        // Clears the 80C hidden totals before the dialog opens, setting the two sub-limits to "0",
        // so values from a previous opening are not carried over.
        hdn80CGross.Value = string.Empty;
        hdn80CQualifying.Value = string.Empty;
        hdn80CDeductible.Value = string.Empty;
        hdn80CCC.Value = "0";
        hdn80CCD.Value = "0";

        #endregion

        // As with the other dialogs, nothing opens until an employee is loaded.
        if (hdnDeducteeID.Value != "-1" && hdnIsLoaded.Value != "False")
        {
            mvwSalaryDetails.ActiveViewIndex = mvwSalaryDetails.Views.IndexOf(vwChapterVIA);
            cmbSection.Focus();
            // Sections are loaded before the selected section's text is read, so cmbSection must
            // have a selected item once these loads finish.
            LoadChapterVIASections();

            Load80CSections();

            hdnSalarySection.Value = cmbSection.SelectedItem.Text;

            // The session list is shared with btnSave_Click. An existing non-empty list is shown
            // in the dialog. An empty one leaves blank inputs with the value options and limit
            // label hidden.
            if (Session["DeductionUC6A"] != null)
            {

              
                
                List<ChapterVIADetails> _chapterVIAList = (List<ChapterVIADetails>)Session["DeductionUC6A"];

                if (_chapterVIAList.Count > 0)
                {
                    LoadChapterVIADetails(_chapterVIAList);
                }
                else
                {
                    txtGrossAmount.Text = string.Empty;
                    txtQualifyingAmount.Text = string.Empty;
                    txtDeductibleAmount.Text = string.Empty;
                    rbnValue1.Checked = false;
                    rbnValue2.Checked = false;
                    rbnValue3.Checked = false;
                    rbnValue1.Visible = false;
                    rbnValue2.Visible = false;
                    rbnValue3.Visible = false;
                    lblMaxLimit.Visible = false;
                    // Both the empty-list and no-list branches show the 80C button regardless of
                    // the audit-mode visibility set on first load.
                    btn80CDetails.Visible = true;
                }
            }
            else
            {
                // Creates the session list on first use, so later additions from the dialog and
                // the save handler both find a non-null list.
                Session["DeductionUC6A"] = new List<ChapterVIADetails>();
                btn80CDetails.Visible = true;
                txtGrossAmount.Text = string.Empty;
                txtQualifyingAmount.Text = string.Empty;
                txtDeductibleAmount.Text = string.Empty;
                txtRemarks.Text = string.Empty;
                txtTotalGross.Text = string.Empty;
                txtTotalQualifying.Text = string.Empty;
                txtTotalDeductible.Text = string.Empty;
            }
        }
        // Same visibility rule as the other dialogs' OK buttons. In audit mode it is tied to the
        // pensioner flag, or to the solo-audit feature with a year of 2016 or later.
        btnOkDeductionUc.Visible = SessionHelper.Current.IsAuditTrial ? IsPensioner || ApplicationHelper.Current.License.Features[SessionHelper.Current.FinancialYear].AccessControls[Access.ShowSalInSoloAudit] && Convert.ToInt32(SessionHelper.Current.FinYear) >= 2016 : true;

    }
}
