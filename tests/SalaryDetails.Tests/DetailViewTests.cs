/*
 * Tests the detail panels opened from the main salary form: perquisites, other income, more
 * details, exempted allowances and TDS made. Each test posts the panel's fields the way the
 * browser would, including hidden totals the browser's script would compute. It then checks what
 * OK, Save with Load, Edit or Delete writes back to the main form. Expected figures are simple
 * sums or differences of the posted amounts.
 */
using Xunit;

namespace SalaryDetails.Tests
{
    [Collection("Site")]
    public class DetailViewTests
    {
        [Fact]
        public void PerquisitesOkSetsTheTaxablePerquisitesAndGrossSalary()
        {
            // The basic salary is posted together with the button that opens the panel, so it is
            // part of the form state used later.
            Browser browser = Site.Loaded(Site.Employee("Ila Roy")).Post("btnTaxablePerq", "txtBasicSalary", "500000");
            // The hidden total stands for the figure the browser's script computes. The asserted
            // perquisites come from that field, not from the furniture cost.
            browser.Post("btnOkPerquisitesDetails", "txtCostOfFurniture", "50000", "hdnTotalTaxPerk", "70200");
            Assert.Equal("70200", browser.Value("txtTaxablePerquisites"));
            // Gross salary = basic 500000 + perquisites 70200.
            Assert.Equal("570200", browser.Value("txtGrossSalary"));
            Assert.Contains("CalculateValues();", browser.Html);
        }

        [Fact]
        public void OtherIncomeOkSetsTheOtherIncomeAndGrossTotalIncome()
        {
            Browser browser = Site.Loaded(Site.Employee("Jai Nair")).Post("btnOtherIncomeDetails", "txtIncomefromSalaries", "400000");
            browser.Post("btnOkOtherIncomeDetails", "txtCapitalGains", "88000", "hdnOtherIncome", "88000");
            Assert.Equal("88000", browser.Value("txtOtherIncome"));
            // Gross total income = salary income 400000 + other income 88000.
            Assert.Equal("488000", browser.Value("txtGrossTotalIncome"));
        }

        [Fact]
        public void MoreDetailsComeBackAfterSaveAndLoad()
        {
            // The ID is kept so the same employee can be reloaded after saving.
            int id = Site.Employee("Kavya Jain");
            Browser browser = Site.Loaded(id).Post("btnMoreDetails");
            // The posted values mix valid text, a decimal amount and a non-numeric rate ("ten").
            // This checks how each kind survives saving.
            browser.Post("btnOkMoreDetails", "txtPANLL1", "AAAPL1234C", "txtNameLL1", "Lata Landlord", "txtPANL2", "AAACB5678D", "txtNameL2", "City Bank",
                "txtSAFName", "Staff Fund", "txtSAFContributionFrom", "01/04/2018", "txtSAFContributionRepaid", "1500.5", "txtSAFAvgTaxRate", "ten");
            // Save, then reload the employee through btnLoad, then reopen the panel, so the values
            // come back from storage rather than from the form.
            browser.Post("btnSave").Post("btnLoad", "hdnDeducteeID", id.ToString(), "hdnIsLoaded", "True").Post("btnMoreDetails");
            Assert.Equal("AAAPL1234C", browser.Value("txtPANLL1"));
            Assert.Equal("Lata Landlord", browser.Value("txtNameLL1"));
            Assert.Equal("City Bank", browser.Value("txtNameL2"));
            Assert.Equal("Staff Fund", browser.Value("txtSAFName"));
            Assert.Equal("01/04/2018", browser.Value("txtSAFContributionFrom"));
            // Dates that were never entered come back blank rather than as a default date.
            Assert.Equal("", browser.Value("txtSAFContributionTo"));
            // The decimal part of the amount survives the round trip.
            Assert.Equal("1500.5", browser.Value("txtSAFContributionRepaid"));
            // The non-numeric rate is stored as nothing and comes back blank, not as 0. Fields
            // that were never posted also stay blank.
            Assert.Equal("", browser.Value("txtSAFAvgTaxRate"));
            Assert.Equal("", browser.Value("txtSAFTaxDeducted"));
        }

        [Fact]
        public void ExemptedAllowancesAddEditAndDelete()
        {
            Browser browser = Site.Loaded(Site.Employee("Lalit Shah")).Post("btnExmptedAllowances");
            // The house rent allowance option must appear exactly once in the list.
            Assert.Single(browser.Options("ddlEASectionName"), name => name == "10(13A)-House Rent Allowance");
            browser.Post("btnEASave", "ddlEASectionName", "10", "txtEAAmount", "40000");
            // Option value -1 produces the "Any Other" row, which carries the remarks text into
            // the grid.
            browser.Post("btnEASave", "ddlEASectionName", "-1", "txtEAAmount", "5000", "txtEARemarks", "Uniform");
            Assert.Contains("<td>10OTHERS-Any Other</td><td>5000</td><td>Uniform</td>", browser.Html);

            // Edit on row 0 loads that row's section and amount back into the form.
            browser.Post(browser.Link("lnkEAEdit", 0));
            Assert.Equal("10(13A)-House Rent Allowance", browser.Selected("ddlEASectionName"));
            Assert.Equal("40000", browser.Value("txtEAAmount"));
            // Saving after Edit updates the edited row to 45000 instead of adding a new row.
            browser.Post("btnEASave", "txtEAAmount", "45000");
            // Deletes row 1, the "Any Other" row.
            browser.Post(browser.Link("lnkEADelete", 1));
            Assert.DoesNotContain("10OTHERS-Any Other</td>", browser.Html);

            browser.Post("btnEAClose");
            // Close totals the remaining row only: 45000.
            Assert.Equal("45000", browser.Value("txtExemptedAllowancesAndPerqs"));
        }

        [Fact]
        public void TdsMadeOkCopiesTheTotalsAndShowsTheRefund()
        {
            Browser browser = Site.Loaded(Site.Employee("Meera Gill")).Post("btnTDSMadeDetails", "txtTaxOnTotalIncome", "20000", "txtEduCess", "800");
            // The deduction totals are posted as the browser would compute them.
            browser.Post("btnOkTDSMadeDetails", "txtPrevEmpIncTax", "6000", "txtTotalDedDetailsIncTax", "26000", "txtTotalDedDetailsCess", "1000",
                "txtTotalDedDetailsTotal", "27000", "hdnTotalTDS", "27000");
            Assert.Equal("26000", browser.Value("txtTDSITDeducted"));
            Assert.Equal("1000", browser.Value("txtEducationCessDeducted"));
            Assert.Equal("27000", browser.Value("txtTotalTDS"));
            // Net tax payable = tax on total income 20000 + cess 800 = 20800.
            Assert.Equal("20800", browser.Value("txtNetTaxPayable"));
            // Tax payable = 20800 - 27000 = -6200, and the negative amount is shown in
            // parentheses.
            Assert.Equal("(6200)", browser.Value("txtTaxPayable"));
        }

        [Fact]
        public void TdsMadeDeleteLeavesThisEmployersDeductions()
        {
            int id = Site.Employee("Nisha Bose");
            // Inserts this employer's deduction row directly, so Delete has a stored figure to
            // fall back to.
            Site.Host.Execute("INSERT INTO Deduction (DeducteeID, IncomeTax, EducationCess, TaxDeducted) VALUES (@ID, 20000, 800, 20800)", "@ID", id);
            Browser browser = Site.Loaded(id).Post("btnTDSMadeDetails");
            // The posted values include previous-employer and no-deduction-detail amounts that
            // Delete should clear.
            browser.Post("btnDeleteTDSMadeDetails", "txtPrevEmpIncTax", "6000", "txtPrevEmpTotal", "6000", "txtWithoutDedDetailsCess", "100", "txtWithoutDedDetailsTotal", "100",
                "txtTotalDedDetailsIncTax", "26000", "txtTotalDedDetailsCess", "900", "txtTotalDedDetailsTotal", "26900", "hdnTotalTDS", "26900");
            Assert.Equal("", browser.Value("txtPrevEmpIncTax"));
            Assert.Equal("", browser.Value("txtWithoutDedDetailsCess"));
            // After Delete the totals equal the stored deduction row alone: 20000 income tax and
            // 800 cess, 20800 in all.
            Assert.Equal("20000", browser.Value("txtTotalDedDetailsIncTax"));
            Assert.Equal("800", browser.Value("txtTotalDedDetailsCess"));
            Assert.Equal("20800", browser.Value("txtTotalDedDetailsTotal"));
            // A following OK copies that reduced total to the main form.
            Assert.Equal("20800", browser.Post("btnOkTDSMadeDetails").Value("txtTotalTDS"));
        }
    }
}
