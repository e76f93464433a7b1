/*
 * Tests the Chapter VI-A deductions panel through the Browser helper: which sections the list
 * offers for a year, how OK adds, replaces and removes a section's amounts, and how Close carries
 * the total into the income figures. Item-wise 80C entries are checked as they feed section 3,
 * whose deductible is capped at 150000. All classes share the "Site" xUnit collection, so they
 * never run in parallel against the one hosted site. A test that changes the year settings
 * restores them in finally.
 */
using System;
using System.Text.RegularExpressions;
using Jalsano.WebLicense;
using Xunit;

namespace SalaryDetails.Tests
{
    [Collection("Site")]
    public class ChapterVIATests
    {
        [Fact]
        public void TheSectionsOfferedFollowTheYear()
        {
            // Under the host's default year, the section list includes 80TTB.
            Assert.Contains("80TTB", Site.Loaded(Site.Employee("Gita Sen")).Post("btnDeductionUc").Options("cmbSection"));
            // Host.Setting only affects sessions started afterwards, so the checks below use a new
            // Browser rather than an existing session.
            Site.Host.Setting("FinYear", "2017");
            Site.Host.Setting("FinancialYear", "2017-18");
            try
            {
                // The stub licence grants nothing by itself, so the earlier year must be granted
                // ShowSalary before the employee's salary screen can load.
                Site.Host.Licence("2017-18", Access.ShowSalary);
                // Because this is a new session, the employee is loaded by posting btnLoad with
                // the hidden ID and loaded flag, not through Site.Loaded.
                var sections = new Browser().Get().Post("btnLoad", "hdnDeducteeID", Site.Employee("Hari Lal").ToString(), "hdnIsLoaded", "True").Post("btnDeductionUc").Options("cmbSection");
                Assert.Contains("80TTA", sections);
                Assert.DoesNotContain("80TTB", sections);
            }
            finally
            {
                // Restores the default year so later tests in the collection start from it.
                Site.Host.Setting("FinYear", "2018");
                Site.Host.Setting("FinancialYear", "2018-19");
            }
        }

        [Fact]
        public void OkAddsChangesAndRemovesASectionAndCloseCarriesTheTotal()
        {
            Browser browser = Site.Loaded(Site.Employee("Esha Pal")).Post("btnDeductionUc", "txtIncomefromSalaries", "500000").Change("cmbSection", "6");
            browser.Post("btnOkDeductionUc", "txtGrossAmount", "25000", "txtQualifyingAmount", "25000", "txtDeductibleAmount", "25000");
            // The first OK adds one section: the deductible total is 25000.
            Assert.Equal("25000", browser.Value("txtTotalDeductible"));
            browser.Change("cmbSection", "23").Post("btnOkDeductionUc", "txtGrossAmount", "40000", "txtQualifyingAmount", "40000", "txtDeductibleAmount", "40000");
            // A second section is added beside the first: 25000 + 40000 = 65000.
            Assert.Equal("65000", browser.Value("txtTotalDeductible"));
            // Selecting a section that already has amounts reloads them into the form instead of
            // starting blank.
            browser.Change("cmbSection", "6");
            Assert.Equal("25000", browser.Value("txtGrossAmount"));
            browser.Post("btnOkDeductionUc", "txtGrossAmount", "30000", "txtQualifyingAmount", "30000", "txtDeductibleAmount", "30000");
            // OK on an existing section replaces its amounts rather than adding to them: gross
            // total = 30000 + 40000 = 70000.
            Assert.Equal("70000", browser.Value("txtTotalGross"));
            // A gross amount of 0 removes that section, so the deductible total falls back to
            // 30000.
            browser.Change("cmbSection", "23").Post("btnOkDeductionUc", "txtGrossAmount", "0");
            Assert.Equal("30000", browser.Value("txtTotalDeductible"));
            // A gross amount that is not a number must leave the totals unchanged, as the
            // assertions after Close show.
            browser.Change("cmbSection", "18").Post("btnOkDeductionUc", "txtGrossAmount", "ten thousand");

            browser.Post("btnClose");
            Assert.Equal("30000", browser.Value("txtTotalDeductions"));
            Assert.Equal("500000", browser.Value("txtGrossTotalIncome"));
            // Taxable income is gross total income less Chapter VI-A deductions: 500000 - 30000 =
            // 470000.
            Assert.Equal("470000", browser.Value("txtTotalTaxableIncome"));
            // Close emits a client-side CalculateValues call so the browser recomputes its
            // dependent figures.
            Assert.Contains("CalculateValues();", browser.Html);
        }

        [Fact]
        public void ItemWise80CFeedsSection3WithinTheCap()
        {
            Browser browser = Site.Loaded(Site.Employee("Farid Khan")).Post("btnDeductionUc").Change("cmbSection", "3");
            browser.Post("btnSaveChapterVIA80C", "ddlParticulars", "1", "txt80CGross", "100000", "txt80CQualifying", "100000", "txt80CDeductible", "100000");
            browser.Post("btnSaveChapterVIA80C", "ddlParticulars", "3", "txt80CGross", "80000", "txt80CQualifying", "80000", "txt80CDeductible", "80000");
            // Two items sum to 100000 + 80000 = 180000 gross, but the deductible is held at the
            // 150000 cap.
            Assert.Equal("180000", browser.Value("hdn80CGross"));
            Assert.Equal("150000", browser.Value("hdn80CDeductible"));
            // After each save the page re-emits the script that keeps the 80C panel open.
            Assert.Contains("Show80CPanel(1);", browser.Html);

            // Link index 1 is the second item row. Edit loads that row back into the item form.
            browser.Post(browser.Link("lnk80CEdit", 1));
            Assert.Equal("Public Provident Fund", browser.Selected("ddlParticulars"));
            Assert.Equal("80000", browser.Value("txt80CGross"));
            browser.Post("btnSaveChapterVIA80C", "txt80CGross", "30000", "txt80CQualifying", "30000", "txt80CDeductible", "30000");
            // Saving after Edit replaces that row: 100000 + 30000 = 130000, which is under the
            // cap, so nothing is clipped.
            Assert.Equal("130000", browser.Value("hdn80CDeductible"));
            // Deleting the first row (100000) leaves only the 30000 item.
            browser.Post(browser.Link("lnk80CDelete", 0));
            Assert.Equal("30000", browser.Value("hdn80CGross"));
            // With one item row left, the item-wise flag stays 1.
            Assert.Equal("1", browser.Value("hdnIs80CDetail"));

            browser.Post("btnClose").Post("btnDeductionUc");
            // Reopening the panel after Close shows section 3 at the remaining item's 30000.
            Assert.Equal("30000", browser.Value("txtTotalDeductible"));
        }

        [Fact]
        public void ItemWise80CReachesTheTotalDeductionsByOkAndByClose()
        {
            // Builds the same starting state for both paths: one section at 20000 plus three 80C
            // items of 70000 + 50000 + 60000 = 180000.
            Func<Browser> withItems = () =>
            {
                Browser browser = Site.Loaded(Site.Employee("Gopal Das")).Post("btnDeductionUc").Change("cmbSection", "6");
                browser.Post("btnOkDeductionUc", "txtGrossAmount", "20000", "txtQualifyingAmount", "20000", "txtDeductibleAmount", "20000").Change("cmbSection", "3");
                foreach (string[] item in new[] { new[] { "1", "70000" }, new[] { "2", "50000" }, new[] { "6", "60000" } })
                    browser.Post("btnSaveChapterVIA80C", "ddlParticulars", item[0], "txt80CGross", item[1], "txt80CQualifying", item[1], "txt80CDeductible", item[1]);
                return browser;
            };
            Browser byOk = withItems();
            // Section 3's gross shows the sum of its items.
            Assert.Equal("180000", byOk.Value("txtGrossAmount"));
            // While items exist, the section's deductible box is rendered disabled, because the
            // items drive it.
            Assert.Contains("disabled", Regex.Match(byOk.Html, "<input[^>]*id=\"txtDeductibleAmount\"[^>]*>").Value);
            // 150000 (the capped 80C amount) + 20000 = 170000.
            Assert.Equal("170000", byOk.Value("txtTotalDeductible"));
            Assert.Equal("170000", byOk.Post("btnOkDeductionUc").Post("btnClose").Value("txtTotalDeductions"));
            // Close without first pressing OK must give the same total deductions as OK followed
            // by Close.
            Assert.Equal("170000", withItems().Post("btnClose").Value("txtTotalDeductions"));
        }
    }
}
