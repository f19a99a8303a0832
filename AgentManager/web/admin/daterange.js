// Quick date ranges: getTime.ashx answers "today,from" for type 1 (3 days), 2 (7 days), 3 (30 days), 0 (today).
function daterange(type) {
    var x = new XMLHttpRequest();
    x.open('POST', '/admin/ajax/getTime.ashx');
    x.setRequestHeader('Content-Type', 'application/x-www-form-urlencoded');
    x.onload = function () {
        var d = x.responseText.split(',');
        document.getElementsByName('starttime')[0].value = d[1];
        document.getElementsByName('endtime')[0].value = d[0];
    };
    x.send('type=' + type);
}
