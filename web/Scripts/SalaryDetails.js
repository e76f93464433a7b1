// Client script of the Salary Details screen (Form 24Q, quarter 4): the totals of the detail
// views, the tax on the main form, relief u/s 89, the chapter VI-A limits and the employee pick.
// The server reads what these put into the boxes and hidden fields.

function el(id) {
    return document.getElementById(id) || { value: '', style: {} };
}

// The amount in a box; 0 for blank or bad text.
function num(id) {
    var value = parseFloat(el(id).value);
    return isNaN(value) ? 0 : value;
}

function set(id, value) {
    el(id).value = String(value);
}

function sum(ids) {
    return ids.reduce(function (total, id) { return total + num(id); }, 0);
}

function OnDelete(message) {
    return confirm(message);
}

// The autocomplete's pick: the item's value is "id@deductee type@gender@details". The employee
// counts as loaded only once Load is clicked.
function EmployeeSelected(source, args) {
    var parts = args.get_value().split('@');
    set('hdnDeducteeID', parts[0]);
    set('hdnIsSeniorCitizen', parts[1]);
    set('hdnGender', parts[2]);
    set('hdnEmpDetails', parts.slice(3).join('@'));
    set('hdnIsLoaded', 'False');
}

function EmployeeLoading() {
    set('hdnIsLoaded', 'True');
}

// The parts whose state the server leaves in hidden fields: the employee details of audit mode,
// and the savings interest of the other income view from 2012 (80TTA).
function ShowHideControls() {
    el('rowEmpDetails').style.display = el('hdnIsSB').value === '1' ? '' : 'none';
    el('rowInterestOnSBAccount').style.display = num('hdnFinYear') >= 2012 ? '' : 'none';
}

function Show80CPanel(show) {
    el('div80CDetails').style.display = show ? 'block' : 'none';
}

// Chapter VI-A: the 80C boxes are locked while item-wise rows exist (as SetColor does); the
// chosen limit option caps the qualifying amount, and sections 80C, 80CCD(1) and 80CCC together
// stay within 150000. Typing the gross amount starts qualifying and deductible from it.
function EnableDisable(fromGross) {
    var section = el('cmbSection').value, locked = section === '3' && el('hdnIs80CDetail').value === '1';
    ['txtGrossAmount', 'txtQualifyingAmount', 'txtDeductibleAmount'].forEach(function (id) {
        el(id).disabled = locked;
        el(id).style.backgroundColor = locked ? '#FFFFCC' : 'White';
    });
    if (locked)
        return;
    var qualifying = num(fromGross ? 'txtGrossAmount' : 'txtQualifyingAmount');
    var deductible = fromGross ? qualifying : num('txtDeductibleAmount');
    ['rbnValue1', 'rbnValue2', 'rbnValue3'].forEach(function (id) {
        var label = document.querySelector('label[for="' + id + '"]');
        if (el(id).checked && label)
            qualifying = Math.min(qualifying, parseFloat(label.textContent));
    });
    var own = { '3': 'hdn80CDeductible', '4': 'hdn80CCD', '20': 'hdn80CCC' }[section];
    if (own) {
        qualifying = Math.min(qualifying, 150000 - num('hdn80CrelatedQalAmt') + num(own));
        deductible = Math.min(deductible, 150000 - num('hdn80CrelatedDedAmt') + num(own));
    }
    set('txtQualifyingAmount', Math.max(0, qualifying));
    set('txtDeductibleAmount', Math.max(0, Math.min(deductible, qualifying)));
}

// Form 12BA.
function CalculatePerquisites() {
    set('txtPerquisiteValueOfFurniture', num('txtCostOfFurniture') * 0.1 + num('txtFurnitureRentals'));
    set('txtPerkFurnishedTotal', sum(['txtPerkFurnishedValue', 'txtPerquisiteValueOfFurniture']));
    set('txtValueofPerquisites', sum(['txtPerkAccUnfurnished', 'txtPerkFurnishedTotal']) - num('txtRentPaid'));
    var total = sum(['txtValueofPerquisites', 'txtConveyance', 'txtRemuneration', 'txtTaxableLTC', 'txtOtherBenefit', 'txtPFInExcess', 'txtExcessInterest']);
    set('txtTotalValueOfPerquisite', total);
    set('hdnTotalTaxPerk', total);
}

function CalculateOtherIncome() {
    var other = sum(['txtSalaryFromPrevEmp', 'txtIncomeFromHouseProp', 'txtIncomeFromBsnProf', 'txtCapitalGains', 'txtIncomeFromOtherSources']);
    set('hdnOtherIncome', other);
    set('hdnOtherTotal', other);
    set('txtTotalOtherIncomeDetails', other + num('txtInterestOnSBAccount'));
}

// Tax deducted: each row's total, and the combined row of this employer, previous employers and
// tax without deduction details.
function CalculateTDSMade() {
    ['txtPrevEmp', 'txtWithoutDedDetails'].forEach(function (row) {
        set(row + 'Total', sum([row + 'IncTax', row + 'Surcharge', row + 'Cess']));
    });
    ['IncTax', 'Surcharge', 'Cess', 'Total'].forEach(function (column) {
        set('txtTotalDedDetails' + column, sum(['txtWithDedDetails' + column, 'txtPrevEmp' + column, 'txtWithoutDedDetails' + column]));
    });
    set('hdnTotalTDS', el('txtTotalDedDetailsTotal').value);
}

// The rules besides the slabs, from the year given on: credit u/s 87A (income limit, most),
// surcharge ([income over, per cent], the highest passed applies) and cess (per cent).
var TaxRules = [
    { from: 2009, rebateLimit: 0, rebate: 0, surcharge: [], cess: 3 },
    { from: 2013, rebateLimit: 500000, rebate: 2000, surcharge: [[10000000, 10]], cess: 3 },
    { from: 2015, rebateLimit: 500000, rebate: 2000, surcharge: [[10000000, 12]], cess: 3 },
    { from: 2016, rebateLimit: 500000, rebate: 5000, surcharge: [[10000000, 15]], cess: 3 },
    { from: 2017, rebateLimit: 350000, rebate: 2500, surcharge: [[5000000, 10], [10000000, 15]], cess: 3 },
    { from: 2018, rebateLimit: 350000, rebate: 2500, surcharge: [[5000000, 10], [10000000, 15]], cess: 4 }
];

// The figures after the tax on total income.
function TaxFigures(year, income, tax) {
    var rules = TaxRules.filter(function (r) { return r.from <= year; }).pop() || TaxRules[0], surchargeRate = 0;
    var rebate = income <= rules.rebateLimit ? Math.min(tax, rules.rebate) : 0;
    rules.surcharge.forEach(function (s) { if (income > s[0]) surchargeRate = s[1]; });
    var surcharge = Math.round((tax - rebate) * surchargeRate / 100);
    var cess = Math.round((tax - rebate + surcharge) * rules.cess / 100);
    return { rebate: rebate, surcharge: surcharge, cess: cess, total: tax - rebate + surcharge + cess };
}

// Slabs of the page method's "year^category^number^from^to^rate^@…" form.
function TaxOnIncome(income, slabs) {
    return Math.round(slabs.split('@').filter(Boolean).reduce(function (tax, slab) {
        var s = slab.split('^');
        return tax + Math.max(0, Math.min(income, parseFloat(s[4])) - parseFloat(s[3])) * parseFloat(s[5]) / 100;
    }, 0));
}

function TotalTax(year, income, slabs) {
    return TaxFigures(year, income, TaxOnIncome(income, slabs)).total;
}

// The year's slabs for the employee (deductee type and gender of the pick).
function GetSlabs(year, done) {
    PageMethods.GetRateSlabDetails(year + '@' + (el('hdnIsSeniorCitizen').value || 0) + '@' + (el('hdnGender').value || 0), done);
}

// Rounds to tens as the server does (halves to the even ten) and shows a refund in brackets.
function ShowTaxPayable(amount) {
    var tens = amount / 10, whole = Math.floor(tens), rest = tens - whole;
    var payable = (rest > 0.5 || rest === 0.5 && whole % 2 !== 0 ? whole + 1 : whole) * 10;
    set('txtTaxPayable', payable < 0 ? '(' + Math.abs(payable) + ')' : payable === 0 ? '(NIL)' : payable);
}

function CalculateTaxAmounts() {
    var year = num('hdnFinYear'), income = num('txtTotalTaxableIncome');
    var figures = TaxFigures(year, income, num('txtTaxOnTotalIncome'));
    set('txtCreditUS87A', figures.rebate);
    set('txtSurcharge', figures.surcharge);
    set('txtEduCess', figures.cess);
    set('txtTotalITPayable', figures.total);
    set('txtNetTaxPayable', figures.total - num('txtReliefUnderSection89'));
    ShowTaxPayable(num('txtNetTaxPayable') - num('txtTotalTDS'));
}

// The main form's chain, then the tax on total income from the year's slabs.
function CalculateValues() {
    set('txtGrossSalary', sum(['txtBasicSalary', 'txtTaxableAllowance', 'txtTaxablePerquisites']));
    set('txtDeductionUnderSection16', sum(['txtET', 'txtPT', 'txtSD']));
    set('txtIncomefromSalaries', num('txtGrossSalary') - num('txtDeductionUnderSection16'));
    set('txtGrossTotalIncome', sum(['txtIncomefromSalaries', 'txtOtherIncome']));
    set('txtTotalTaxableIncome', num('txtGrossTotalIncome') - num('txtTotalDeductions'));
    GetSlabs(el('hdnFinYear').value, function (slabs) {
        set('txtTaxOnTotalIncome', TaxOnIncome(num('txtTotalTaxableIncome'), slabs));
        CalculateTaxAmounts();
    });
}

// Relief u/s 89 (Form 10E) for arrears of one earlier year: the extra tax the arrears bring this
// year, less the extra tax they would have brought in their own year; not below 0.
function CalculateRelief() {
    var thisYear = num('hdnFinYear'), arrearYear = num('ddlReliefFinYear'), arrears = num('txtReliefArrearReceived');
    var income = num('hdnTotalTaxableIncome'), thenIncome = num('txtReliefTaxbleIncome');
    GetSlabs(thisYear, function (slabs) {
        GetSlabs(arrearYear, function (thenSlabs) {
            var now = TotalTax(thisYear, income, slabs) - TotalTax(thisYear, income - arrears, slabs);
            var then = TotalTax(arrearYear, thenIncome + arrears, thenSlabs) - TotalTax(arrearYear, thenIncome, thenSlabs);
            set('txtReliefCalculatedAmount', Math.max(0, now - then));
        });
    });
}
