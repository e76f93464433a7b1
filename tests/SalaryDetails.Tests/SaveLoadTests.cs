/*
 * Drives the salary detail screen through save and load round trips against the shared in-process
 * site. Each test adds an employee with Site.Employee, opens the screen with Site.Loaded, posts
 * the form and reads field values back from the returned page. Save fills every figure field with
 * one consistent set of salary and tax numbers. Most tests also seed a Deduction row so the TDS
 * fields have figures to show on load.
 */
using System;
using System.Linq;
using Xunit;

namespace SalaryDetails.Tests
{
    [Collection("Site")]
    public class SaveLoadTests
    {
        /// <summary>
        /// Posts the save button with a fixed, self-consistent return: 600000 + 50000 = 650000
        /// gross, less 2500 PT and 40000 SD (42500) gives 607500 taxable. Tax of 34000 plus 1360
        /// cess makes 35360, and 35360 less the 20800 TDS (20000 + 800) leaves 14560 payable. The
        /// changed pairs are appended after these and Post applies pairs in order, so a changed
        /// field overrides its default.
        /// </summary>
        private static Browser Save(Browser browser, string name, params string[] changed)
        {
            return browser.Post("btnSave", new[] { "txtName", name, "txtBasicSalary", "600000", "txtTaxableAllowance", "50000", "txtGrossSalary", "650000",
                "txtPT", "2500", "txtSD", "40000", "txtDeductionUnderSection16", "42500", "txtIncomefromSalaries", "607500",
                "txtGrossTotalIncome", "607500", "txtTotalTaxableIncome", "607500", "txtTaxOnTotalIncome", "34000", "txtEduCess", "1360",
                "txtTotalITPayable", "35360", "txtNetTaxPayable", "35360", "txtTDSITDeducted", "20000", "txtEducationCessDeducted", "800",
                "txtTotalTDS", "20800", "txtTaxPayable", "14560" }.Concat(changed).ToArray());
        }

        [Fact]
        public void SavedFiguresComeBackOnLoad()
        {
            int id = Site.Employee("Asha Rao");
            // The Deduction row carries the same 20000, 800 and 20800 that Save posts as TDS, so
            // the reload can be checked for matching figures and for the absence of "mismatched"
            // text.
            Site.Host.Execute("INSERT INTO Deduction (DeducteeID, IncomeTax, EducationCess, TaxDeducted) VALUES (@ID, 20000, 800, 20800)", "@ID", id);
            Browser browser = Save(Site.Loaded(id), "Asha Rao");
            Assert.Contains("alert('Record saved successfully.')", browser.Html);

            // Save never sets txtET, so it stays empty after reloading the same deductee.
            browser.Post("btnLoad", "hdnDeducteeID", id.ToString(), "hdnIsLoaded", "True");
            Assert.Equal("600000", browser.Value("txtBasicSalary"));
            Assert.Equal("650000", browser.Value("txtGrossSalary"));
            Assert.Equal("", browser.Value("txtET"));
            Assert.Equal("2500", browser.Value("txtPT"));
            Assert.Equal("40000", browser.Value("txtSD"));
            Assert.Equal("20000", browser.Value("txtTDSITDeducted"));
            Assert.Equal("20800", browser.Value("txtTotalTDS"));
            Assert.Equal("14560", browser.Value("txtTaxPayable"));
            Assert.DoesNotContain("mismatched", browser.Html);
        }

        [Fact]
        public void ARefundIsSavedAsARefund()
        {
            int id = Site.Employee("Asif Ali");
            Site.Host.Execute("INSERT INTO Deduction (DeducteeID, IncomeTax, EducationCess, TaxDeducted) VALUES (@ID, 71500, 2860, 74360)", "@ID", id);
            // The TDS here, 74360, exceeds the 35360 total payable, leaving 35360 - 74360 =
            // -39000, which the form writes in parentheses as (39000).
            Browser browser = Save(Site.Loaded(id), "Asif Ali", "txtTDSITDeducted", "71500", "txtEducationCessDeducted", "2860", "txtTotalTDS", "74360", "txtTaxPayable", "(39000)");
            browser.Post("btnLoad", "hdnDeducteeID", id.ToString(), "hdnIsLoaded", "True");
            Assert.Equal("(39000)", browser.Value("txtTaxPayable"));
            Assert.DoesNotContain("mismatched", browser.Html);
        }

        [Fact]
        public void AnEmployeeWithNoRecordLoadsAnEmptyFormWithTheTaxDeducted()
        {
            int id = Site.Employee("Bina Das");
            Site.Host.Execute("INSERT INTO Deduction (DeducteeID, IncomeTax, EducationCess, TaxDeducted) VALUES (@ID, 5000, 200, 5200)", "@ID", id);
            // Without a saved salary record the form shows -1 as its record id and blank salary
            // fields, while the TDS still comes from the Deduction row: 0 payable less 5200
            // deducted shows as (5200).
            Browser browser = Site.Loaded(id);
            Assert.Equal("", browser.Value("txtBasicSalary"));
            Assert.Equal("-1", browser.Value("hdnSalaryDetID"));
            Assert.Equal("5000", browser.Value("txtTDSITDeducted"));
            Assert.Equal("5200", browser.Value("txtTotalTDS"));
            Assert.Equal("(5200)", browser.Value("txtTaxPayable"));
        }

        [Fact]
        public void OnlyTheSaveOfALoadedRecordIsAudited()
        {
            // Turns on auditing for the SALDETAILUPD code; the finally block clears it again so
            // later tests in the shared database are not audited.
            Site.Host.Execute("UPDATE DefaultSettings SET AuditCodes = 'µSALDETAILUPDµ'");
            try
            {
                int id = Site.Employee("Chitra Iyer");
                Func<long> audited = () => (long)Site.Host.Scalar("SELECT COUNT(*) FROM DataAudit WHERE Code = 'SALDETAILUPD' AND Message = 'Salary Detail Changed for, Chitra Iyer'");
                // This first save is of a deductee with no salary record yet, and no audit row is
                // written.
                Browser browser = Save(Site.Loaded(id), "Chitra Iyer");
                Assert.Equal(0, audited());

                // Saving again after loading the now-existing record writes exactly one audit row
                // with that message.
                Save(browser.Post("btnLoad", "hdnDeducteeID", id.ToString(), "hdnIsLoaded", "True"), "Chitra Iyer");
                Assert.Equal(1, audited());
            }
            finally
            {
                Site.Host.Execute("UPDATE DefaultSettings SET AuditCodes = ''");
            }
        }

        [Fact]
        public void NewClearsTheForm()
        {
            int id = Site.Employee("Dev Mehta");
            Browser browser = Save(Site.Loaded(id), "Dev Mehta").Post("btnLoad", "hdnDeducteeID", id.ToString(), "hdnIsLoaded", "True");
            Assert.Equal("600000", browser.Value("txtBasicSalary"));

            // New resets the deductee id to -1 and blanks the figures, including the tax payable.
            browser.Post("btnNew");
            Assert.Equal("-1", browser.Value("hdnDeducteeID"));
            Assert.Equal("", browser.Value("txtBasicSalary"));
            Assert.Equal("", browser.Value("txtTaxPayable"));
        }
    }
}
