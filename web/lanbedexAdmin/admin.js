// Scripts the admin pages and their generated tables call (001 users.getPageHTML, 014 moviesRun, dsjIsAll).
function checkAll(allName, name) {
    var all = document.getElementsByName(allName)[0], boxes = document.getElementsByName(name);
    for (var i = 0; i < boxes.length; i++) boxes[i].checked = all.checked;
}
function checkedIDs() {
    var ids = [], boxes = document.getElementsByName('chkbox');
    for (var i = 0; i < boxes.length; i++) if (boxes[i].checked) ids.push(boxes[i].value);
    if (ids.length == 0) alert('请先选择！');
    return ids.join(',');
}
function writeTip(id, player, area, age, cls, level, name) {
    var tip = [id, player, area, age, cls, level].join('\n').replace(/"/g, '&quot;');
    document.write('<span title="' + tip + '">' + name + '</span>');
}
// Opens a page as a dialog; the dialog reaches this window as window.dialogArguments.
// Where browsers have no modal dialogs, a popup stands in and this page is shown again when it closes.
function ops(url, h, w) {
    if (window.showModalDialog) return window.showModalDialog(url, window, 'dialogHeight:' + h + 'px;dialogWidth:' + w + 'px');
    var dialog = window.open(url, '_blank', 'height=' + h + ',width=' + w);
    var timer = setInterval(function () { if (dialog.closed) { clearInterval(timer); location.href = location.href; } }, 500);
}
if (!window.dialogArguments && window.opener) window.dialogArguments = window.opener;
