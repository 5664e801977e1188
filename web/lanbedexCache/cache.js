// The cache admin pages' own script: asks the XML endpoints and shows what they answer.
function getXml(url, done) {
    var r = new XMLHttpRequest();
    r.open("GET", url + (url.indexOf("?") < 0 ? "?" : "&") + "t=" + new Date().getTime(), true);
    r.onreadystatechange = function () { if (r.readyState == 4) done(r.responseXML); };
    r.send(null);
}
function val(node, tag) {
    var n = node ? node.getElementsByTagName(tag)[0] : null;
    return n && n.firstChild ? n.firstChild.nodeValue : "";
}
function esc(s) { return s.replace(/&/g, "&amp;").replace(/</g, "&lt;"); }
// One <tr> per <tag> element of the answer, a cell per field; a field may be a
// function(element) returning the cell's html.
function rowsHtml(xml, tag, fields) {
    var rows = xml ? xml.getElementsByTagName(tag) : [], h = "";
    for (var i = 0; i < rows.length; i++) {
        h += "<tr>";
        for (var j = 0; j < fields.length; j++)
            h += "<td>" + (typeof fields[j] == "function" ? fields[j](rows[i]) : esc(val(rows[i], fields[j]))) + "</td>";
        h += "</tr>";
    }
    return h;
}
function fillTable(id, xml, tag, fields) { document.getElementById(id).innerHTML = rowsHtml(xml, tag, fields); }
function showMsg(xml) { alert(val(xml, "msg")); }
// the text goes unescaped but for %&#+, so the browser sends it in the page's encoding (gb2312), as the site reads it
function q(id) { return document.getElementById(id).value.replace(/%/g, "%25").replace(/&/g, "%26").replace(/#/g, "%23").replace(/\+/g, "%2B"); }
// Paged lists: page p of the list that load(p) asks; <result2><count> is the total.
function pager(id, xml, p, size, load) {
    var pages = Math.max(1, Math.ceil(val(xml, "count") / size));
    var el = document.getElementById(id);
    el.innerHTML = "共" + val(xml, "count") + "条 第" + p + "/" + pages + "页 ";
    if (p > 1) el.appendChild(link("上一页", function () { load(p - 1); }));
    if (p < pages) el.appendChild(link("下一页", function () { load(p + 1); }));
}
function link(text, click) {
    var a = document.createElement("a");
    a.href = "javascript:void(0)"; a.innerHTML = text + " "; a.onclick = click;
    return a;
}
