/*
 * Tests the employee autocomplete service. It must return only the selected branch's deductees
 * whose names match the typed text. On the pensioner screen it must also leave out deductees that
 * are not individuals. Calls are JSON posts with prefixText and count, as the autocomplete script
 * sends them.
 */
using Jalsano.WebLicense;
using Xunit;

namespace SalaryDetails.Tests
{
    [Collection("Site")]
    public class EmployeeServiceTests
    {
        [Fact]
        public void TheServiceOffersTheBranchsEmployeesByTheTypedText()
        {
            // The two trailing numbers given here reappear in the returned value after the ID.
            int kiran = Site.Employee("Kiran Bose", "E100", 1, 1);
            int firm = Site.Employee("Kirti Traders", "E101", isIndividual: 0);
            // A deductee in another branch is inserted directly, so the service must filter by
            // branch.
            Site.Host.Execute("INSERT INTO Deductee (BranchID, Name) VALUES (2, 'Kiran Other Branch')");
            Browser browser = Site.Loaded(-1);

            // A lowercase prefix still finds names that start with capitals.
            string found = browser.Call("/Services/EmployeeService.asmx/GetAllEmployeeBranch", "{\"prefixText\":\"kir\",\"count\":10}");
            // Each item is itself serialised JSON text inside the d array, so its quotes arrive
            // escaped. The value joins the ID and the other fields with '@', followed by the
            // display text.
            Assert.Contains("\\\"First\\\":\\\"Kiran Bose\\\",\\\"Second\\\":\\\"" + kiran + "@1@1@Kiran Bose (Employee No. E100, PAN ABCDE1234F)", found);
            Assert.Contains("Kirti Traders", found);
            Assert.DoesNotContain("Other Branch", found);

            // The pensioner screen offers individuals only.
            browser = new Browser().Get(Browser.Page + "?ID=" + Site.Host.Encrypt("1"));
            found = browser.Call("/Services/EmployeeService.asmx/GetAllEmployeeBranch", "{\"prefixText\":\"Kir\",\"count\":10}");
            Assert.Contains("Kiran Bose", found);
            Assert.DoesNotContain("Kirti Traders", found);
        }
    }
}
