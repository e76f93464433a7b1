const test = require('node:test');
const assert = require('node:assert');
const { page } = require('./page');

test('picking an employee fills the hidden fields, and Load marks it loaded', () => {
    const p = page({ hdnIsLoaded: 'True' });
    p.run(`EmployeeSelected(null, { get_value: () => '42@1@1@Asha Rao (Employee No. E7, PAN ABCDE1234F)' })`);
    assert.strictEqual(p.value('hdnDeducteeID'), '42');
    assert.strictEqual(p.value('hdnIsSeniorCitizen'), '1');
    assert.strictEqual(p.value('hdnGender'), '1');
    assert.strictEqual(p.value('hdnEmpDetails'), 'Asha Rao (Employee No. E7, PAN ABCDE1234F)');
    assert.strictEqual(p.value('hdnIsLoaded'), 'False');
    p.run('EmployeeLoading()');
    assert.strictEqual(p.value('hdnIsLoaded'), 'True');
});
