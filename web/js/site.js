// small client functions that the pages' own output calls
var filterKeyWord = "", filterAlbumID = "", filterAlbumName = "";
// remembers the current list filters (the page, keyword and album go into every filter link)
function setFilterStr(typeID, areaID, timeID, sortID, keyWord, albumID, albumName, page, starLevel) {
    filterKeyWord = keyWord; filterAlbumID = albumID; filterAlbumName = albumName;
}
// points the links <name>0..<name>count-1 at the page with that value and the other current filters
function setFilterUrlAgain(count, name, typeID, areaID, timeID, sortID, page, starLevel) {
    for (var i = 0; i < count; i++) {
        var a = document.getElementById(name + i);
        if (!a) continue;
        var v = { type: typeID, area: areaID, time: timeID, sort: sortID, star: starLevel };
        v[name] = i;
        var url = page + "?typeID=" + v.type + "&areaID=" + v.area + "&timeID=" + v.time + "&sortID=" + v.sort;
        if (starLevel !== undefined) url += "&starLevel=" + v.star;
        a.href = url + "&keyWord=" + escape(filterKeyWord) + "&albumID=" + escape(filterAlbumID) + "&albumName=" + escape(filterAlbumName);
    }
}
// marks <name><id> with the class and clears it on the other links of the group
function idSelected(id, count, cls, name) {
    for (var i = 0; i < count; i++) {
        var a = document.getElementById(name + i);
        if (a) a.className = (i == id) ? cls : "";
    }
}
function setTipInfo(id, html) {
    var e = document.getElementById(id);
    if (e) e.innerHTML = html;
}
// tabs: shows content <cPrefix>n, hides the others of count, marks title <tPrefix>n
function switchM(n, count, cls, tPrefix, cPrefix) {
    for (var i = 1; i <= count; i++) {
        var t = document.getElementById(tPrefix + i), c = document.getElementById(cPrefix + i);
        if (t) t.className = (i == n) ? cls : "";
        if (c) c.style.display = (i == n) ? "" : "none";
    }
}
