const test = require('node:test');
const assert = require('node:assert');
const { page } = require('./page');

test('perquisites (Form 12BA): furniture at 10% plus hire, less rent paid, plus the rest', () => {
    const p = page({ txtPerkAccUnfurnished: '60000', txtPerkFurnishedValue: '10000', txtCostOfFurniture: '50000', txtFurnitureRentals: '2000',
        txtRentPaid: '12000', txtConveyance: '3000', txtRemuneration: '1000', txtTaxableLTC: '500', txtOtherBenefit: '400', txtPFInExcess: '200', txtExcessInterest: '100' });
    p.run('CalculatePerquisites()');
    assert.strictEqual(p.value('txtPerquisiteValueOfFurniture'), '7000');
    assert.strictEqual(p.value('txtPerkFurnishedTotal'), '17000');
    assert.strictEqual(p.value('txtValueofPerquisites'), '65000');
    assert.strictEqual(p.value('txtTotalValueOfPerquisite'), '70200');
    assert.strictEqual(p.value('hdnTotalTaxPerk'), '70200');
});

test('other income: the five heads, and the total with savings interest', () => {
    const p = page({ txtSalaryFromPrevEmp: '100000', txtIncomeFromHouseProp: '-20000', txtIncomeFromBsnProf: '5000', txtCapitalGains: '3000',
        txtIncomeFromOtherSources: 'x', txtInterestOnSBAccount: '8000' });
    p.run('CalculateOtherIncome()');
    assert.strictEqual(p.value('hdnOtherIncome'), '88000');
    assert.strictEqual(p.value('hdnOtherTotal'), '88000');
    assert.strictEqual(p.value('txtTotalOtherIncomeDetails'), '96000');
});

test('TDS made: row totals and the combined row', () => {
    const p = page({ txtWithDedDetailsIncTax: '20000', txtWithDedDetailsCess: '800', txtWithDedDetailsTotal: '20800',
        txtPrevEmpIncTax: '5000', txtPrevEmpCess: '200', txtWithoutDedDetailsIncTax: '1000', txtWithoutDedDetailsSurcharge: '100' });
    p.run('CalculateTDSMade()');
    assert.strictEqual(p.value('txtPrevEmpTotal'), '5200');
    assert.strictEqual(p.value('txtWithoutDedDetailsTotal'), '1100');
    assert.strictEqual(p.value('txtTotalDedDetailsIncTax'), '26000');
    assert.strictEqual(p.value('txtTotalDedDetailsSurcharge'), '100');
    assert.strictEqual(p.value('txtTotalDedDetailsCess'), '1000');
    assert.strictEqual(p.value('txtTotalDedDetailsTotal'), '27100');
    assert.strictEqual(p.value('hdnTotalTDS'), '27100');
});
