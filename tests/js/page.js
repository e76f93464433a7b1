// Test helper: the page's script loaded against a fake document, with PageMethods answering the
// rate slabs of a few years for a man, as the page method writes them.
const fs = require('fs');
const path = require('path');
const vm = require('vm');

function slabs(year, rate1, limit1) {
    return [[0, 250000, 0], [250000, limit1, rate1], [limit1, 1000000, 20], [1000000, 9999999999, 30]]
        .map((s, i) => `${year}^1^${i + 1}^${s[0]}^${s[1]}^${s[2]}^@`).join('');
}
const SLABS = { '2018@0@0': slabs(2018, 5, 500000), '2017@0@0': slabs(2017, 5, 500000) };

exports.page = function (values = {}, labels = {}) {
    const elements = {};
    const document = {
        getElementById: id => elements[id] || (elements[id] = { id, value: values[id] ?? '', style: {}, checked: false, disabled: false }),
        querySelector: selector => {
            const id = /label\[for="(\w+)"\]/.exec(selector)[1];
            return labels[id] ? { textContent: labels[id] } : null;
        }
    };
    const calls = [];
    const PageMethods = { GetRateSlabDetails: (args, done) => { calls.push(args); done(SLABS[args]); } };
    const context = vm.createContext({ document, PageMethods, confirm: () => true });
    vm.runInContext(fs.readFileSync(path.join(__dirname, '../../web/Scripts/SalaryDetails.js'), 'utf8'), context);
    return { run: code => vm.runInContext(code, context), value: id => document.getElementById(id).value, element: id => document.getElementById(id), calls };
};
