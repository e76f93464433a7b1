/*
 * Tests relief under section 89. A page method returns a year's rate slabs as '^'-separated fields
 * in '@'-separated rows. In the relief panel, rows are added one per financial year, a repeated
 * year and a missing calculated amount are refused, rows can be deleted, and Close carries the
 * total into a disabled relief field. The panel tests grant the relief licence feature, since the
 * stub licence grants nothing on its own.
 */
using System.Text.RegularExpressions;
using Jalsano.WebLicense;
using Xunit;

namespace SalaryDetails.Tests
{
    [Collection("Site")]
    public class ReliefTests
    {
        [Fact]
        public void ThePageMethodGivesTheYearsSlabsByCategory()
        {
            Browser browser = new Browser();
            // The reply is wrapped as {"d": ...}, and each call checks only its start. The args
            // text joins three values with '@'.
            Assert.StartsWith("{\"d\":\"2018^1^1^0^250000^0^@2018^1^2^250000^500000^5^@2018^1^3^500000^1000000^20^@2018^1^4^1000000^",
                browser.Call(Browser.Page + "/GetRateSlabDetails", "{\"args\":\"2018@0@0\"}"));
            Assert.StartsWith("{\"d\":\"2011^2^1^0^190000^0^@2011^2^2^190000^500000^10^@", browser.Call(Browser.Page + "/GetRateSlabDetails", "{\"args\":\"2011@0@1\"}"));
            Assert.StartsWith("{\"d\":\"2018^3^1^0^300000^0^@2018^3^2^300000^500000^5^@", browser.Call(Browser.Page + "/GetRateSlabDetails", "{\"args\":\"2018@1@1\"}"));
        }

        [Fact]
        public void ReliefRowsOnePerYearMakeTheTotal()
        {
            Browser browser = Site.Loaded(Site.Employee("Nikhil Bhat"), Access.ShowSalaryReliefUs89).Post("btnReliefUS89MadeDetails", "txtTotalTaxableIncome", "707500");
            // The taxable income posted when the panel opens is copied into its hidden field.
            Assert.Equal("707500", browser.Value("hdnTotalTaxableIncome"));
            browser.Post("btnReliefAdd", "ddlReliefFinYear", "2017");
            // Add with no calculated relief amount is refused with a message.
            Assert.Contains("Relief Amount is not calculated.", browser.Html);
            browser.Post("btnReliefAdd", "ddlReliefFinYear", "2017", "txtReliefTaxbleIncome", "400000", "txtReliefArrearReceived", "100000", "txtReliefCalculatedAmount", "15650");
            Assert.Contains("<td>2017-18</td><td>400000</td><td>100000</td><td>15650</td>", browser.Html);

            // The same year again is refused with an alert, and the amount entered stays in the
            // box.
            browser.Post("btnReliefAdd", "ddlReliefFinYear", "2017", "txtReliefCalculatedAmount", "5000");
            Assert.Contains("alert('2017-18 Financial Year for Relief Under Section 89 is already taken.", browser.Html);
            Assert.Equal("5000", browser.Value("txtReliefCalculatedAmount"));
            browser.Post("btnReliefAdd", "ddlReliefFinYear", "2016", "txtReliefCalculatedAmount", "1000");
            // Link index 1 is the row that the next assertion shows was removed.
            browser.Post(browser.Link("lnkReliefDelete", 1));
            Assert.DoesNotContain("<td>2017-18</td>", browser.Html);

            browser.Post("btnReliefClose");
            // The total comes from the one row left: 1000.
            Assert.Equal("1000", browser.Value("txtReliefUnderSection89"));
            // The relief field on the main form is rendered disabled, because the panel's rows set
            // its value.
            Assert.Contains("disabled", Regex.Match(browser.Html, "<input[^>]*id=\"txtReliefUnderSection89\"[^>]*>").Value);
            // Close emits a client-side CalculateTaxAmounts call so the dependent tax figures are
            // recomputed.
            Assert.Contains("CalculateTaxAmounts();", browser.Html);
        }
    }
}
