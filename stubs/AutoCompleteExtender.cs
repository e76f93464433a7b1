// Small working replacement for AjaxControlToolkit's AutoCompleteExtender, which NuGet does not
// serve here. As the user types into the target box it asks the service method for suggestions
// (an ASP.NET AJAX JSON call: prefixText and count in, a list of texts or {"First": text,
// "Second": value} items out), lists them under the box, and on a pick puts the text in the box
// and calls the OnClientItemSelected function with (extender, args), args.get_value() giving the
// item's value.
using System.Web.Script.Serialization;
using System.Web.UI;

namespace AjaxControlToolkit
{
    public class AutoCompleteExtender : Control
    {
        public string TargetControlID { get; set; }
        public string ServicePath { get; set; }
        public string ServiceMethod { get; set; }
        public int MinimumPrefixLength { get; set; } = 3;
        public int CompletionSetCount { get; set; } = 10;
        public string OnClientItemSelected { get; set; }

        private const string Script = @"(function (boxId, url, minimum, count, selected) {
    var box = document.getElementById(boxId), list = document.createElement('ul'), asked = 0;
    list.className = 'autocomplete'; list.style.display = 'none';
    box.parentNode.insertBefore(list, box.nextSibling);
    box.addEventListener('input', function () {
        var prefix = box.value, request = new XMLHttpRequest(), number = ++asked;
        if (prefix.length < minimum) { list.style.display = 'none'; return; }
        request.open('POST', url);
        request.setRequestHeader('Content-Type', 'application/json; charset=utf-8');
        request.onload = function () {
            if (number !== asked || request.status !== 200) return;
            list.innerHTML = '';
            JSON.parse(request.responseText).d.forEach(function (entry) {
                var item = entry.charAt(0) === '{' ? JSON.parse(entry) : { First: entry, Second: entry };
                var li = document.createElement('li');
                li.textContent = item.First;
                li.addEventListener('mousedown', function () {
                    box.value = item.First; list.style.display = 'none';
                    if (selected) window[selected](this, { get_text: function () { return item.First; }, get_value: function () { return item.Second; } });
                });
                list.appendChild(li);
            });
            list.style.display = list.childNodes.length ? 'block' : 'none';
        };
        request.send(JSON.stringify({ prefixText: prefix, count: count }));
    });
    box.addEventListener('blur', function () { list.style.display = 'none'; });
})";

        protected override void Render(HtmlTextWriter writer)
        {
            JavaScriptSerializer json = new JavaScriptSerializer();
            Control target = NamingContainer.FindControl(TargetControlID);
            writer.Write("<script type=\"text/javascript\">" + Script + "(" + json.Serialize(target.ClientID) + ", "
                + json.Serialize(ResolveUrl(ServicePath) + "/" + ServiceMethod) + ", " + MinimumPrefixLength + ", "
                + CompletionSetCount + ", " + json.Serialize(OnClientItemSelected) + ");</script>");
        }
    }
}
