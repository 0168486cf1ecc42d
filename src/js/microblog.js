function mbAjax(query, done) {
    var x = new XMLHttpRequest();
    x.open('GET', 'Microblog_DataCommon.aspx?' + query + '&t=' + new Date().getTime(), true);
    x.onreadystatechange = function () {
        if (x.readyState == 4) done(x.status == 200 ? x.responseText.replace(/^\s+|\s+$/g, '') : '');
    };
    x.send(null);
}
function mbDone(ok, msg, fail) {
    return function (r) {
        if (r.toLowerCase() == ok) { alert(msg); location.reload(); }
        else alert(fail);
    };
}
function addCon(text, id, content, type) {
    var s = prompt(text.replace(/<[^>]*>/g, ''), '');
    if (s == null) return;
    if (type == '1') {
        mbAjax('oper=dial&type=1&id=' + id + '&content=' + encodeURIComponent(s + content), mbDone('true', '转发成功', '转发失败'));
    } else if (type == '3') {
        if (s.replace(/\s/g, '') == '') { alert('请输入评论内容！'); return; }
        mbAjax('oper=Common&id=' + id + '&content=' + encodeURIComponent(s), mbDone('true', '评论成功', '评论失败'));
    }
}
function g_Dile(mbid, forid, id) {
    var s = prompt('转发内容：', '');
    if (s == null) return;
    mbAjax('oper=dial&type=1&id=' + id + '&forid=' + forid + '&content=' + encodeURIComponent(s), mbDone('true', '转发成功', '转发失败'));
}
function g_del(id) {
    mbAjax('oper=del&id=' + id, mbDone('true', '删除成功', '删除失败'));
}
function g_fav(id) {
    mbAjax('oper=fav&id=' + id, function (r) { alert(r == 'true' ? '收藏成功' : '收藏失败'); });
}
function showinput() {
    var t = document.getElementById('txt_Content'), c = document.getElementById('txtContent');
    if (!t || !c) return;
    var n = 140 - t.value.length;
    c.innerHTML = n >= 0 ? '还可以输入' + n + '字' : '已超出' + (-n) + '字';
}
function success() {
    alert('发表成功');
}
function Attionss(type, userid, grounp, uid) {
    mbAjax('oper=friend&type=' + type + '&userid=' + userid + '&grounp=' + grounp + '&uid=' + uid, function (r) {
        var msg = '操作失败';
        if (r == '0') msg = type == 1 ? '已取消关注' : (type == 2 ? '已加入黑名单' : '关注成功');
        else if (r == '1') msg = '你已经关注过TA了';
        else if (r == '2') msg = '对方已经把你列为黑名单，不能关注';
        else if (r == '3') msg = '不能关注自己';
        alert(msg);
        if (r == '0') location.reload();
    });
}
function DelFans(friendid, userid, friId) {
    if (!confirm('确定要移除该粉丝吗？')) return;
    mbAjax('oper=DelFans&friendid=' + friendid + '&userid=' + userid + '&friId=' + friId, mbDone('0', '已移除粉丝', '移除失败'));
}
function Delping(id) {
    if (!confirm('确定要删除吗？')) return;
    mbAjax('oper=delping&id=' + id, mbDone('true', '删除成功', '删除失败'));
}
function Show(id) {
    var s = prompt('回复：', '');
    if (s == null) return;
    if (s.replace(/\s/g, '') == '') { alert('请输入回复内容！'); return; }
    mbAjax('oper=huifu&id=' + id + '&con=' + encodeURIComponent(encodeURIComponent(s)), mbDone('true', '回复成功', '回复失败'));
}
function SelectLet(id) {
    var s = prompt('回复：', '');
    if (s == null) return;
    if (s.replace(/\s/g, '') == '') { alert('请输入回复内容！'); return; }
    mbAjax('oper=Common&id=' + id + '&content=' + encodeURIComponent(s), mbDone('true', '回复成功', '回复失败'));
}
function addcontent(text) {
    var t = document.getElementById('txt_Content');
    if (!t) return;
    t.value += text;
    t.focus();
    showinput();
}
function g_Theme(type, themeid) {
    mbAjax('oper=theme&type=' + type + '&themeid=' + themeid, mbDone('true', type == 1 ? '已取消关注' : '关注成功', '操作失败'));
}
