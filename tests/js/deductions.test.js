const test = require('node:test');
const assert = require('node:assert');
const { page } = require('./page');

test('item-wise 80C rows lock the 80C boxes', () => {
    const p = page({ cmbSection: '3', hdnIs80CDetail: '1', txtGrossAmount: '90000', txtQualifyingAmount: '90000' });
    p.run('EnableDisable(true)');
    assert.strictEqual(p.element('txtGrossAmount').disabled, true);
    assert.strictEqual(p.element('txtQualifyingAmount').style.backgroundColor, '#FFFFCC');
    assert.strictEqual(p.value('txtQualifyingAmount'), '90000');
});

test('the chosen limit option caps qualifying and deductible', () => {
    const p = page({ cmbSection: '6', txtGrossAmount: '70000' }, { rbnValue1: '50000', rbnValue2: '100000' });
    p.element('rbnValue1').checked = true;
    p.run('EnableDisable(true)');
    assert.strictEqual(p.element('txtGrossAmount').disabled, false);
    assert.strictEqual(p.value('txtQualifyingAmount'), '50000');
    assert.strictEqual(p.value('txtDeductibleAmount'), '50000');
});

test('80CCC takes only what the 80C group leaves of 150000', () => {
    // The group holds 140000 with 80CCC's own 20000, so 80CCC may have 30000.
    const p = page({ cmbSection: '20', txtGrossAmount: '50000', hdn80CrelatedQalAmt: '140000', hdn80CrelatedDedAmt: '140000', hdn80CCC: '20000' });
    p.run('EnableDisable(true)');
    assert.strictEqual(p.value('txtQualifyingAmount'), '30000');
    assert.strictEqual(p.value('txtDeductibleAmount'), '30000');
});
