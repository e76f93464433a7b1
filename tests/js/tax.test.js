const test = require('node:test');
const assert = require('node:assert');
const { page } = require('./page');

const man = { hdnIsSeniorCitizen: '0', hdnGender: '0' };

test('2018: slab tax, no 87A over 350000, 4% cess, refund in brackets', () => {
    const p = page({ ...man, hdnFinYear: '2018', txtBasicSalary: '900000', txtPT: '2500', txtSD: '40000', txtTotalDeductions: '150000', txtTotalTDS: '60000' });
    p.run('CalculateValues()');
    assert.deepStrictEqual(p.calls, ['2018@0@0']);
    assert.strictEqual(p.value('txtGrossSalary'), '900000');
    assert.strictEqual(p.value('txtDeductionUnderSection16'), '42500');
    assert.strictEqual(p.value('txtTotalTaxableIncome'), '707500');
    assert.strictEqual(p.value('txtTaxOnTotalIncome'), '54000');
    assert.strictEqual(p.value('txtCreditUS87A'), '0');
    assert.strictEqual(p.value('txtEduCess'), '2160');
    assert.strictEqual(p.value('txtNetTaxPayable'), '56160');
    assert.strictEqual(p.value('txtTaxPayable'), '(3840)');
});

test('2017: 87A takes the tax of an income up to 350000, leaving NIL', () => {
    const p = page({ ...man, hdnFinYear: '2017', txtBasicSalary: '300000' });
    p.run('CalculateValues()');
    assert.strictEqual(p.value('txtTaxOnTotalIncome'), '2500');
    assert.strictEqual(p.value('txtCreditUS87A'), '2500');
    assert.strictEqual(p.value('txtTotalITPayable'), '0');
    assert.strictEqual(p.value('txtTaxPayable'), '(NIL)');
});

test('over 50 lakh: 10% surcharge, cess on tax plus surcharge; relief lowers the net', () => {
    const p = page({ ...man, hdnFinYear: '2018', txtBasicSalary: '6000000', txtReliefUnderSection89: '4700' });
    p.run('CalculateValues()');
    assert.strictEqual(p.value('txtTaxOnTotalIncome'), '1612500');
    assert.strictEqual(p.value('txtSurcharge'), '161250');
    assert.strictEqual(p.value('txtEduCess'), '70950');
    assert.strictEqual(p.value('txtTotalITPayable'), '1844700');
    assert.strictEqual(p.value('txtNetTaxPayable'), '1840000');
    assert.strictEqual(p.value('txtTaxPayable'), '1840000');
});
