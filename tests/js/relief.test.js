const test = require('node:test');
const assert = require('node:assert');
const { page } = require('./page');

test('Calculate puts the Form 10E relief for one arrear year', () => {
    const p = page({ hdnIsSeniorCitizen: '0', hdnGender: '0', hdnFinYear: '2018', ddlReliefFinYear: '2017',
        hdnTotalTaxableIncome: '707500', txtReliefTaxbleIncome: '400000', txtReliefArrearReceived: '100000' });
    p.run('CalculateRelief()');
    assert.deepStrictEqual(p.calls, ['2018@0@0', '2017@0@0']);
    // (56160 - 35360) this year, less (12875 - 7725) in 2017.
    assert.strictEqual(p.value('txtReliefCalculatedAmount'), '15650');
});

test('relief is not below 0', () => {
    const p = page({ hdnIsSeniorCitizen: '0', hdnGender: '0', hdnFinYear: '2018', ddlReliefFinYear: '2017',
        hdnTotalTaxableIncome: '300000', txtReliefTaxbleIncome: '900000', txtReliefArrearReceived: '50000' });
    p.run('CalculateRelief()');
    assert.strictEqual(p.value('txtReliefCalculatedAmount'), '0');
});
