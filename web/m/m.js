// The shells mvList.aspx and sou.aspx fetch the XML feeds hiddenMvList.aspx / hiddenSearch.aspx and show the movies.
function getXml(url, done) {
    var x = new XMLHttpRequest();
    x.open('GET', url);
    x.onload = function () { done(x.responseXML); };
    x.send();
}
function val(m, tag) {
    var e = m.getElementsByTagName(tag)[0];
    return e ? e.textContent : '';
}
function showMovies(xml, list) {
    var ms = xml ? xml.getElementsByTagName('movie') : [], h = '';
    for (var i = 0; i < ms.length; i++) {
        var m = ms[i], pic = val(m, 'pic');
        h += '<a href="mv.aspx?movieID=' + val(m, 'movieID') + '">' + (pic ? '<img src="' + pic + '" />' : '') + '<span class="mvInfo"><h3>' + val(m, 'movieName') + '</h3>';
        if (pic) h += '<span>演员：' + val(m, 'moviePlayer') + '</span><span>更新：' + val(m, 'MovieJoinTime') + '</span><span>播放：' + val(m, 'hitCount') + '次</span>';
        h += '</span></a>';
    }
    list.innerHTML += h;
    return ms.length;
}
