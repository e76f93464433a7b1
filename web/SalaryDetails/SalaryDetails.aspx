<%@ Page Title="Salary Details" Language="C#" MasterPageFile="~/SaralTDS.master" Inherits="SalaryDetails_SalaryDetails" ClientIDMode="Static" %>
<%@ Register Assembly="SalaryDetails" Namespace="AjaxControlToolkit" TagPrefix="ajaxToolkit" %>
<%@ Register Assembly="SalaryDetails" Namespace="google_adsense" TagPrefix="ads" %>
<asp:Content ID="cntSalaryDetails" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<script type="text/javascript" src="../Scripts/SalaryDetails.js"></script>
<asp:HiddenField ID="hdnDeducteeID" runat="server" Value="-1" />
<asp:HiddenField ID="hdnSalaryDetID" runat="server" Value="-1" />
<asp:HiddenField ID="hdnIsLoaded" runat="server" />
<asp:HiddenField ID="hdnIsSeniorCitizen" runat="server" />
<asp:HiddenField ID="hdnGender" runat="server" />
<asp:HiddenField ID="hdnEmpDetails" runat="server" />
<asp:HiddenField ID="hdnIsSB" runat="server" />
<asp:HiddenField ID="hdnFinYear" runat="server" />
<asp:HiddenField ID="hdnOtherIncome" runat="server" />
<asp:HiddenField ID="hdnOtherTotal" runat="server" />
<asp:HiddenField ID="hdn80TTA" runat="server" />
<asp:HiddenField ID="hdn80TTB" runat="server" />
<asp:HiddenField ID="hdnChapVIATotal" runat="server" />
<asp:HiddenField ID="hdnTotalTaxPerk" runat="server" />
<asp:HiddenField ID="hdnTotalTDS" runat="server" />
<asp:HiddenField ID="hdnTotalTaxableIncome" runat="server" />
<asp:HiddenField ID="hdnSalarySection" runat="server" />
<asp:HiddenField ID="hdnIs80CDetail" runat="server" />
<asp:HiddenField ID="hdn80CGross" runat="server" />
<asp:HiddenField ID="hdn80CQualifying" runat="server" />
<asp:HiddenField ID="hdn80CDeductible" runat="server" />
<asp:HiddenField ID="hdn80CCC" runat="server" />
<asp:HiddenField ID="hdn80CCD" runat="server" />
<asp:HiddenField ID="hdn80CrelatedGrossAmt" runat="server" />
<asp:HiddenField ID="hdn80CrelatedQalAmt" runat="server" />
<asp:HiddenField ID="hdn80CrelatedDedAmt" runat="server" />
<asp:HiddenField ID="hdnOtherGross" runat="server" />
<asp:HiddenField ID="hdnOtherQualifying" runat="server" />
<asp:HiddenField ID="hdnOtherDeductible" runat="server" />
<asp:HiddenField ID="hdnCVIA80CID" runat="server" Value="-1" />
<asp:HiddenField ID="hdnSalaryDetailRowNo" runat="server" />
<asp:HiddenField ID="hdnReliefDetailRowNo" runat="server" />

<asp:MultiView ID="mvwSalaryDetails" runat="server" ActiveViewIndex="0">
<asp:View ID="vwMain" runat="server">
  <table class="form">
    <tr>
      <td><asp:Label ID="lblName" runat="server" Text="Name" /></td>
      <td><asp:TextBox ID="txtName" runat="server" Width="300" autocomplete="off" />
        <ajaxToolkit:AutoCompleteExtender ID="AutoCompleteExtenderName" runat="server" TargetControlID="txtName"
          ServicePath="~/Services/EmployeeService.asmx" ServiceMethod="GetAllEmployeeBranch" MinimumPrefixLength="1"
          CompletionSetCount="20" OnClientItemSelected="EmployeeSelected" />
        <asp:Button ID="btnLoad" runat="server" Text="Load" OnClientClick="EmployeeLoading();" OnClick="btnLoad_Click" /></td>
    </tr>
    <tr><td colspan="2"><asp:Label ID="lblNote" runat="server" /></td></tr>
    <tr id="rowEmpDetails"><td colspan="2"><asp:Label ID="lblEmpDetails" runat="server" /></td></tr>
    <tr><td colspan="2"><asp:Label ID="lblSalModificationBlock" runat="server" Visible="false" Text="Modification of salary details is blocked." /></td></tr>
  </table>
  <table class="form" onkeyup="CalculateValues();">
    <tr><td>1. Gross Salary</td><td></td></tr>
    <tr><td>(a) Salary as per provisions contained in section 17(1)</td><td><asp:TextBox ID="txtBasicSalary" runat="server" CssClass="amount" /></td></tr>
    <tr><td>Taxable allowances</td><td><asp:TextBox ID="txtTaxableAllowance" runat="server" CssClass="amount" /></td></tr>
    <tr id="rowExemptedAllowance" runat="server"><td>Allowances exempt u/s 10</td><td><asp:TextBox ID="txtExemptedAllowance" runat="server" CssClass="amount" /></td></tr>
    <tr><td>(b) Value of perquisites u/s 17(2) (Form 12BA)</td><td><asp:TextBox ID="txtTaxablePerquisites" runat="server" CssClass="amount" />
      <asp:Button ID="btnTaxablePerq" runat="server" Text="..." OnClick="btnTaxablePerq_Click" /></td></tr>
    <tr><td>(c) Total (Gross Salary)</td><td><asp:TextBox ID="txtGrossSalary" runat="server" CssClass="amount" /></td></tr>
    <tr id="trExmptedAP" runat="server"><td>2. Allowances to the extent exempt u/s 10</td><td><asp:TextBox ID="txtExemptedAllowancesAndPerqs" runat="server" CssClass="amount" />
      <asp:Button ID="btnExmptedAllowances" runat="server" Text="..." OnClick="btnExmptedAllowances_Click" /></td></tr>
    <tr><td>3. Deductions u/s 16: (a) Entertainment allowance</td><td><asp:TextBox ID="txtET" runat="server" CssClass="amount" /></td></tr>
    <tr><td>(b) Tax on employment</td><td><asp:TextBox ID="txtPT" runat="server" CssClass="amount" /></td></tr>
    <tr id="rowSD" runat="server"><td>(c) Standard deduction</td><td><asp:TextBox ID="txtSD" runat="server" CssClass="amount" /></td></tr>
    <tr><td>4. Aggregate of deductions u/s 16</td><td><asp:TextBox ID="txtDeductionUnderSection16" runat="server" CssClass="amount" /></td></tr>
    <tr><td>5. Income chargeable under the head "Salaries"</td><td><asp:TextBox ID="txtIncomefromSalaries" runat="server" CssClass="amount" /></td></tr>
    <tr><td>6. Any other income reported by the employee</td><td><asp:TextBox ID="txtOtherIncome" runat="server" CssClass="amount" />
      <asp:Button ID="btnOtherIncomeDetails" runat="server" Text="..." OnClick="btnOtherIncomeDetails_Click" /></td></tr>
    <tr><td>7. Gross total income</td><td><asp:TextBox ID="txtGrossTotalIncome" runat="server" CssClass="amount" /></td></tr>
    <tr><td>8. Deductions under chapter VI-A</td><td><asp:TextBox ID="txtTotalDeductions" runat="server" CssClass="amount" />
      <asp:Button ID="btnDeductionUc" runat="server" Text="..." OnClick="btnDeductionUc_Click" /></td></tr>
    <tr><td>9. Total taxable income</td><td><asp:TextBox ID="txtTotalTaxableIncome" runat="server" CssClass="amount" /></td></tr>
    <tr><td>10. Tax on total income</td><td><asp:TextBox ID="txtTaxOnTotalIncome" runat="server" CssClass="amount" /></td></tr>
    <tr id="rowCreditUS87A" runat="server"><td>11. Rebate u/s 87A</td><td><asp:TextBox ID="txtCreditUS87A" runat="server" CssClass="amount" /></td></tr>
    <tr><td>12. Surcharge</td><td><asp:TextBox ID="txtSurcharge" runat="server" CssClass="amount" /></td></tr>
    <tr><td>13. Health and education cess</td><td><asp:TextBox ID="txtEduCess" runat="server" CssClass="amount" /></td></tr>
    <tr><td>14. Tax payable</td><td><asp:TextBox ID="txtTotalITPayable" runat="server" CssClass="amount" /></td></tr>
    <tr><td>15. Relief u/s 89</td><td><table><tr><td><asp:TextBox ID="txtReliefUnderSection89" runat="server" CssClass="amount" /></td>
      <td id="tdReliefUS89MadeDetails" runat="server"><asp:Button ID="btnReliefUS89MadeDetails" runat="server" Text="..." OnClick="btnReliefUS89MadeDetails_Click" /></td></tr></table></td></tr>
    <tr><td>16. Net tax payable</td><td><asp:TextBox ID="txtNetTaxPayable" runat="server" CssClass="amount" /></td></tr>
    <tr><td>17. Tax deducted at source: income tax</td><td><asp:TextBox ID="txtTDSITDeducted" runat="server" CssClass="amount" />
      <asp:Button ID="btnTDSMadeDetails" runat="server" Text="..." OnClick="btnTDSMadeDetails_Click" /></td></tr>
    <tr><td>Surcharge</td><td><asp:TextBox ID="txtTDSSurchargeDeducted" runat="server" CssClass="amount" /></td></tr>
    <tr><td>Education cess</td><td><asp:TextBox ID="txtEducationCessDeducted" runat="server" CssClass="amount" /></td></tr>
    <tr><td>Total tax deducted</td><td><asp:TextBox ID="txtTotalTDS" runat="server" CssClass="amount" /></td></tr>
    <tr><td>18. Tax payable / (refundable)</td><td><asp:TextBox ID="txtTaxPayable" runat="server" CssClass="amount" /></td></tr>
  </table>
  <asp:Button ID="btnMoreDetails" runat="server" Text="More Details" OnClick="btnMoreDetails_Click" />
  <asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" />
  <asp:Button ID="btnNew" runat="server" Text="New" OnClick="btnNew_Click" />
  <ads:UserControl_GoogleAdSense ID="GoogleAdSense4" runat="server" />
</asp:View>

<asp:View ID="vwTaxPerk" runat="server">
  <h3>Value of perquisites u/s 17(2) (Form 12BA)</h3>
  <table class="form" onkeyup="CalculatePerquisites();">
    <tr><td>Value of perquisite where accommodation is unfurnished</td><td><asp:TextBox ID="txtPerkAccUnfurnished" runat="server" CssClass="amount" /></td></tr>
    <tr><td>Value as if accommodation is unfurnished (furnished)</td><td><asp:TextBox ID="txtPerkFurnishedValue" runat="server" CssClass="amount" /></td></tr>
    <tr><td>Cost of furniture</td><td><asp:TextBox ID="txtCostOfFurniture" runat="server" CssClass="amount" /></td></tr>
    <tr><td>Furniture rentals</td><td><asp:TextBox ID="txtFurnitureRentals" runat="server" CssClass="amount" /></td></tr>
    <tr><td>Perquisite value of furniture</td><td><asp:TextBox ID="txtPerquisiteValueOfFurniture" runat="server" CssClass="amount" /></td></tr>
    <tr><td>Total (furnished)</td><td><asp:TextBox ID="txtPerkFurnishedTotal" runat="server" CssClass="amount" /></td></tr>
    <tr><td>Rent paid by the employee</td><td><asp:TextBox ID="txtRentPaid" runat="server" CssClass="amount" /></td></tr>
    <tr><td>Value of accommodation</td><td><asp:TextBox ID="txtValueofPerquisites" runat="server" CssClass="amount" /></td></tr>
    <tr><td>Conveyance</td><td><asp:TextBox ID="txtConveyance" runat="server" CssClass="amount" /></td></tr>
    <tr><td>Remuneration paid on behalf of the employee</td><td><asp:TextBox ID="txtRemuneration" runat="server" CssClass="amount" /></td></tr>
    <tr><td>Taxable value of leave travel concession</td><td><asp:TextBox ID="txtTaxableLTC" runat="server" CssClass="amount" /></td></tr>
    <tr><td>Other benefits</td><td><asp:TextBox ID="txtOtherBenefit" runat="server" CssClass="amount" /></td></tr>
    <tr><td>Employer's contribution to PF in excess of 12%</td><td><asp:TextBox ID="txtPFInExcess" runat="server" CssClass="amount" /></td></tr>
    <tr><td>Interest credited to PF in excess of the notified rate</td><td><asp:TextBox ID="txtExcessInterest" runat="server" CssClass="amount" /></td></tr>
    <tr><td>Total value of perquisites</td><td><asp:TextBox ID="txtTotalValueOfPerquisite" runat="server" CssClass="amount" /></td></tr>
  </table>
  <asp:Button ID="btnOkPerquisitesDetails" runat="server" Text="OK" OnClick="btnOkPerquisitesDetails_Click" />
  <asp:Button ID="btnClosePerquisitesDetails" runat="server" Text="Close" OnClick="btnClosePerquisitesDetails_Click" />
</asp:View>

<asp:View ID="vwOtherIncome" runat="server">
  <h3>Income under any head other than salaries</h3>
  <table class="form" onkeyup="CalculateOtherIncome();">
    <tr><td>Salary from previous employment</td><td><asp:TextBox ID="txtSalaryFromPrevEmp" runat="server" CssClass="amount" /></td></tr>
    <tr><td>Income from house property</td><td><asp:TextBox ID="txtIncomeFromHouseProp" runat="server" CssClass="amount" /></td></tr>
    <tr><td>Profits and gains of business or profession</td><td><asp:TextBox ID="txtIncomeFromBsnProf" runat="server" CssClass="amount" /></td></tr>
    <tr><td>Capital gains</td><td><asp:TextBox ID="txtCapitalGains" runat="server" CssClass="amount" /></td></tr>
    <tr><td>Income from other sources</td><td><asp:TextBox ID="txtIncomeFromOtherSources" runat="server" CssClass="amount" /></td></tr>
    <tr id="rowInterestOnSBAccount"><td>Interest on savings account (80TTA / 80TTB)</td><td><asp:TextBox ID="txtInterestOnSBAccount" runat="server" CssClass="amount" ReadOnly="true" /></td></tr>
    <tr><td>Total</td><td><asp:TextBox ID="txtTotalOtherIncomeDetails" runat="server" CssClass="amount" /></td></tr>
  </table>
  <asp:Button ID="btnOkOtherIncomeDetails" runat="server" Text="OK" OnClick="btnOkOtherIncomeDetails_Click" />
  <asp:Button ID="btnCloseOtherIncomeDetails" runat="server" Text="Close" OnClick="btnCloseOtherIncomeDetails_Click" />
</asp:View>

<asp:View ID="vwChapterVIA" runat="server">
  <h3>Deductions under chapter VI-A</h3>
  <table class="form">
    <tr><td>Section</td><td><asp:DropDownList ID="cmbSection" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbSection_SelectedIndexChanged" />
      <asp:Button ID="btn80CDetails" runat="server" Text="80C Details" OnClientClick="Show80CPanel(1); return false;" /></td></tr>
    <tr><td><asp:Label ID="lblMaxLimit" runat="server" Text="Maximum limit" Visible="false" /></td>
      <td onclick="EnableDisable(true);"><asp:RadioButton ID="rbnValue1" runat="server" GroupName="MaxLimit" Visible="false" />
        <asp:RadioButton ID="rbnValue2" runat="server" GroupName="MaxLimit" Visible="false" />
        <asp:RadioButton ID="rbnValue3" runat="server" GroupName="MaxLimit" Visible="false" /></td></tr>
    <tr><td>Gross amount</td><td><asp:TextBox ID="txtGrossAmount" runat="server" CssClass="amount" onkeyup="EnableDisable(true);" /></td></tr>
    <tr><td>Qualifying amount</td><td><asp:TextBox ID="txtQualifyingAmount" runat="server" CssClass="amount" onkeyup="EnableDisable();" /></td></tr>
    <tr><td>Deductible amount</td><td><asp:TextBox ID="txtDeductibleAmount" runat="server" CssClass="amount" onkeyup="EnableDisable();" /></td></tr>
    <tr><td>Remarks</td><td><asp:TextBox ID="txtRemarks" runat="server" /></td></tr>
    <tr><td>Total</td><td><asp:TextBox ID="txtTotalGross" runat="server" CssClass="amount" />
      <asp:TextBox ID="txtTotalQualifying" runat="server" CssClass="amount" />
      <asp:TextBox ID="txtTotalDeductible" runat="server" CssClass="amount" /></td></tr>
  </table>
  <asp:Button ID="btnOkDeductionUc" runat="server" Text="OK" OnClick="btnOkDeductionUc_Click" />
  <asp:Button ID="btnClose" runat="server" Text="Close" OnClick="btnClose_Click" />
  <div id="div80CDetails" style="display: none">
    <h3>Item-wise deductions u/s 80C</h3>
    <table class="form">
      <tr><td>Particulars</td><td><asp:DropDownList ID="ddlParticulars" runat="server" /></td></tr>
      <tr><td>Gross / qualifying / deductible amount</td><td><asp:TextBox ID="txt80CGross" runat="server" CssClass="amount" />
        <asp:TextBox ID="txt80CQualifying" runat="server" CssClass="amount" />
        <asp:TextBox ID="txt80CDeductible" runat="server" CssClass="amount" /></td></tr>
    </table>
    <asp:Button ID="btnSaveChapterVIA80C" runat="server" Text="Save" OnClick="btnSave80CDetails_Click" />
    <input type="button" value="Close" onclick="Show80CPanel(0);" />
    <asp:Panel ID="C80DetailsPanel" runat="server" ScrollBars="Auto">
      <asp:Repeater ID="rptr80CDetails" runat="server" ClientIDMode="AutoID" OnItemCommand="rptr80CDetails_ItemCommand">
        <HeaderTemplate><table><tr><th>Particulars</th><th>Gross</th><th>Qualifying</th><th>Deductible</th><th></th></tr></HeaderTemplate>
        <ItemTemplate><tr><td><%# Eval("CVIA80CDESC") %></td><td><%# Eval("GrossAmount") %></td><td><%# Eval("QualifyingAmount") %></td><td><%# Eval("DeductibleAmount") %></td>
          <td><asp:LinkButton ID="lnk80CEdit" runat="server" CommandName="Edit" CommandArgument='<%# Eval("CVIA80CID") %>' Text="Edit" />
            <asp:LinkButton ID="lnk80CDelete" runat="server" CommandName="Delete" CommandArgument='<%# Eval("CVIA80CID") %>' Text="Delete"
              OnClientClick="return OnDelete('Are you sure you want to Delete this record ?');" /></td></tr></ItemTemplate>
        <FooterTemplate></table></FooterTemplate>
      </asp:Repeater>
    </asp:Panel>
  </div>
</asp:View>

<asp:View ID="vwMoreDetails" runat="server">
  <h3>Landlords (house rent over one lakh) and lenders (interest on a house loan)</h3>
  <table class="form">
    <tr><th></th><th>PAN of landlord</th><th>Name of landlord</th><th>PAN of lender</th><th>Name of lender</th></tr>
    <tr><td>1</td><td><asp:TextBox ID="txtPANLL1" runat="server" /></td><td><asp:TextBox ID="txtNameLL1" runat="server" /></td><td><asp:TextBox ID="txtPANL1" runat="server" /></td><td><asp:TextBox ID="txtNameL1" runat="server" /></td></tr>
    <tr><td>2</td><td><asp:TextBox ID="txtPANLL2" runat="server" /></td><td><asp:TextBox ID="txtNameLL2" runat="server" /></td><td><asp:TextBox ID="txtPANL2" runat="server" /></td><td><asp:TextBox ID="txtNameL2" runat="server" /></td></tr>
    <tr><td>3</td><td><asp:TextBox ID="txtPANLL3" runat="server" /></td><td><asp:TextBox ID="txtNameLL3" runat="server" /></td><td><asp:TextBox ID="txtPANL3" runat="server" /></td><td><asp:TextBox ID="txtNameL3" runat="server" /></td></tr>
    <tr><td>4</td><td><asp:TextBox ID="txtPANLL4" runat="server" /></td><td><asp:TextBox ID="txtNameLL4" runat="server" /></td><td><asp:TextBox ID="txtPANL4" runat="server" /></td><td><asp:TextBox ID="txtNameL4" runat="server" /></td></tr>
  </table>
  <h3>Superannuation fund</h3>
  <table class="form">
    <tr><td>Name of the fund</td><td><asp:TextBox ID="txtSAFName" runat="server" /></td></tr>
    <tr><td>Contribution from (dd/mm/yyyy)</td><td><asp:TextBox ID="txtSAFContributionFrom" runat="server" /></td></tr>
    <tr><td>Contribution to (dd/mm/yyyy)</td><td><asp:TextBox ID="txtSAFContributionTo" runat="server" /></td></tr>
    <tr><td>Contribution repaid</td><td><asp:TextBox ID="txtSAFContributionRepaid" runat="server" CssClass="amount" /></td></tr>
    <tr><td>Average rate of tax deducted</td><td><asp:TextBox ID="txtSAFAvgTaxRate" runat="server" CssClass="amount" /></td></tr>
    <tr><td>Tax deducted</td><td><asp:TextBox ID="txtSAFTaxDeducted" runat="server" CssClass="amount" /></td></tr>
  </table>
  <asp:Button ID="btnOkMoreDetails" runat="server" Text="OK" OnClick="btnOkMoreDetails_Click" />
  <asp:Button ID="btnCloseMoreDetails" runat="server" Text="Close" OnClick="btnCloseMoreDetails_Click" />
</asp:View>

<asp:View ID="vwExemtedAllowances" runat="server">
  <h3>Allowances to the extent exempt u/s 10</h3>
  <table class="form">
    <tr><td>Section</td><td><asp:DropDownList ID="ddlEASectionName" runat="server" /></td></tr>
    <tr><td>Amount</td><td><asp:TextBox ID="txtEAAmount" runat="server" CssClass="amount" /></td></tr>
    <tr><td>Remarks</td><td><asp:TextBox ID="txtEARemarks" runat="server" /></td></tr>
  </table>
  <asp:Button ID="btnEASave" runat="server" Text="Save" OnClick="btnEASave_Click" />
  <asp:Button ID="btnEAClose" runat="server" Text="Close" OnClick="btnEAClose_Click" />
  <asp:Panel ID="EADetailsPanel" runat="server">
    <asp:Repeater ID="rptrEADetails" runat="server" ClientIDMode="AutoID" OnItemCommand="rptrEADetails_ItemCommand" OnItemDataBound="rptrEADetails_ItemDataBound">
      <HeaderTemplate><table><tr><th>Section</th><th>Amount</th><th>Remarks</th><th></th></tr></HeaderTemplate>
      <ItemTemplate><tr><td><%# Eval("SalarySectionName") %></td><td><%# Eval("Amount") %></td><td><%# Eval("Remarks") %></td>
        <td><asp:LinkButton ID="lnkEAEdit" runat="server" CommandName="Edit" CommandArgument='<%# Eval("SalaryDetailRowNo") %>' Text="Edit" />
          <asp:LinkButton ID="lnkEADelete" runat="server" CommandName="Delete" CommandArgument='<%# Eval("SalaryDetailRowNo") %>' Text="Delete" /></td></tr></ItemTemplate>
      <FooterTemplate></table></FooterTemplate>
    </asp:Repeater>
  </asp:Panel>
</asp:View>

<asp:View ID="vwReliefUS89" runat="server">
  <h3>Relief u/s 89 (Form 10E)</h3>
  <table class="form">
    <tr><td>Financial year of the arrears</td><td><asp:DropDownList ID="ddlReliefFinYear" runat="server" /></td></tr>
    <tr><td>Total income of that year</td><td><asp:TextBox ID="txtReliefTaxbleIncome" runat="server" CssClass="amount" /></td></tr>
    <tr><td>Arrears received</td><td><asp:TextBox ID="txtReliefArrearReceived" runat="server" CssClass="amount" /></td></tr>
    <tr><td>Relief</td><td><asp:TextBox ID="txtReliefCalculatedAmount" runat="server" CssClass="amount" />
      <input type="button" id="btnReliefCalculate" value="Calculate" onclick="CalculateRelief();" /></td></tr>
  </table>
  <asp:Button ID="btnReliefAdd" runat="server" Text="Add" OnClick="btnReliefAdd_Click" />
  <asp:Button ID="btnReliefClose" runat="server" Text="Close" OnClick="btnReliefClose_Click" />
  <asp:Panel ID="pnlRelief" runat="server">
    <asp:Repeater ID="rptrRelief" runat="server" ClientIDMode="AutoID" OnItemCommand="rptrRelief_ItemCommand" OnItemDataBound="rptrRelief_ItemDataBound">
      <HeaderTemplate><table><tr><th>Financial year</th><th>Total income</th><th>Arrears</th><th>Relief</th><th></th></tr></HeaderTemplate>
      <ItemTemplate><tr><td><%# Eval("FinancialYear") %></td><td><%# Eval("TaxableIncome") %></td><td><%# Eval("ArrearReceived") %></td><td><%# Eval("ReliefAmount") %></td>
        <td><asp:LinkButton ID="lnkReliefDelete" runat="server" CommandName="Delete" CommandArgument='<%# Eval("SalaryDetailRowNo") %>' Text="Delete" /></td></tr></ItemTemplate>
      <FooterTemplate></table></FooterTemplate>
    </asp:Repeater>
  </asp:Panel>
</asp:View>

<asp:View ID="vwTDSMade" runat="server">
  <h3>Tax deducted at source</h3>
  <table class="form" onkeyup="CalculateTDSMade();">
    <tr><th></th><th>Income tax</th><th>Surcharge</th><th>Education cess</th><th>Total</th></tr>
    <tr><td>By this employer (deduction details)</td><td><asp:TextBox ID="txtWithDedDetailsIncTax" runat="server" CssClass="amount" ReadOnly="true" /></td>
      <td><asp:TextBox ID="txtWithDedDetailsSurcharge" runat="server" CssClass="amount" ReadOnly="true" /></td>
      <td><asp:TextBox ID="txtWithDedDetailsCess" runat="server" CssClass="amount" ReadOnly="true" /></td>
      <td><asp:TextBox ID="txtWithDedDetailsTotal" runat="server" CssClass="amount" ReadOnly="true" /></td></tr>
    <tr><td>By previous employers</td><td><asp:TextBox ID="txtPrevEmpIncTax" runat="server" CssClass="amount" /></td>
      <td><asp:TextBox ID="txtPrevEmpSurcharge" runat="server" CssClass="amount" /></td>
      <td><asp:TextBox ID="txtPrevEmpCess" runat="server" CssClass="amount" /></td>
      <td><asp:TextBox ID="txtPrevEmpTotal" runat="server" CssClass="amount" /></td></tr>
    <tr><td>Without deduction details</td><td><asp:TextBox ID="txtWithoutDedDetailsIncTax" runat="server" CssClass="amount" /></td>
      <td><asp:TextBox ID="txtWithoutDedDetailsSurcharge" runat="server" CssClass="amount" /></td>
      <td><asp:TextBox ID="txtWithoutDedDetailsCess" runat="server" CssClass="amount" /></td>
      <td><asp:TextBox ID="txtWithoutDedDetailsTotal" runat="server" CssClass="amount" /></td></tr>
    <tr><td>Total</td><td><asp:TextBox ID="txtTotalDedDetailsIncTax" runat="server" CssClass="amount" /></td>
      <td><asp:TextBox ID="txtTotalDedDetailsSurcharge" runat="server" CssClass="amount" /></td>
      <td><asp:TextBox ID="txtTotalDedDetailsCess" runat="server" CssClass="amount" /></td>
      <td><asp:TextBox ID="txtTotalDedDetailsTotal" runat="server" CssClass="amount" /></td></tr>
  </table>
  <asp:Button ID="btnOkTDSMadeDetails" runat="server" Text="OK" OnClick="btnOkTDSMadeDetails_Click" />
  <asp:Button ID="btnDeleteTDSMadeDetails" runat="server" Text="Delete" OnClientClick="return OnDelete('Are you sure you want to Delete this record ?');" OnClick="btnDeleteTDSMadeDetails_Click" />
  <asp:Button ID="btnCloseTDSMadeDetails" runat="server" Text="Close" OnClick="btnCloseTDSMadeDetails_Click" />
</asp:View>
</asp:MultiView>
<ads:UserControl_GoogleAdSense ID="GoogleAdSense5" runat="server" />
</asp:Content>
