// Server-side DataTables grid of a list page. The request goes as JSON (MVC binds it to
// DTParameters); a row of inputs under the header searches each column; Export sends the same
// request as JSON in the "data" query value.
function ezDate(v) {
    var m = /\/Date\((-?\d+)\)\//.exec(v || '');
    if (!m) return v == null ? '' : v;
    var d = new Date(parseInt(m[1], 10)), p = function (n) { return (n < 10 ? '0' : '') + n; };
    return p(d.getDate()) + '/' + p(d.getMonth() + 1) + '/' + d.getFullYear();
}

// id: table selector; url: the DataHandler action; columns: DataTables columns (data = the
// result's field names); options.para: function returning extra request fields (Para0, Para1, ...);
// options.export: the Export action; options.links: the controller whose Details/Edit/Delete the
// first column links to by the row's ID; options.noDelete: that controller has no Delete.
function ezGrid(id, url, columns, options) {
    options = options || {};
    var last = null;
    if (options.links) {
        columns[0].render = function (v) {
            var c = options.links;
            return '<a href="/' + c + '/Details/' + v + '">Xem</a> <a href="/' + c + '/Edit/' + v + '">Sửa</a>' + (options.noDelete ? '' : ' <a href="/' + c + '/Delete/' + v + '">Xóa</a>');
        };
    }
    columns.forEach(function (c) { if (!c.render) c.render = function (v) { return $('<div>').text(ezDate(v)).html(); }; });
    var filters = $('<tr class="filters">');
    columns.forEach(function (c, i) { filters.append($('<th>').attr('data-col', i).append(i == 0 ? '' : $('<input type="text" size="8">'))); });
    $(id).append($('<thead>').append($('<tr>').append(columns.map(function (c) { return $('<th>').text(c.title || c.data); }))).append(filters));
    var table = $(id).DataTable({
        serverSide: true, processing: true, searching: false, orderCellsTop: true,
        order: columns.length > 1 ? [[1, 'asc']] : [],
        columns: columns,
        ajax: function (data, callback) {
            filters.find('th').each(function () { data.columns[$(this).data('col')].search.value = $(this).find('input').val() || ''; });   // a hidden column has no cell here
            if (options.para) $.extend(data, options.para());
            last = data;
            $.ajax({ url: url, type: 'POST', contentType: 'application/json', data: JSON.stringify(data), success: function (r) {
                if (!r.data) { alert(r.error || r.Error || r.Message || 'Lỗi'); r = { draw: data.draw, data: [], recordsTotal: 0, recordsFiltered: 0 }; }
                callback(r);
            } });
        }
    });
    filters.find('input').on('change', function () { table.draw(); });
    if (options.export) {
        $('<button type="button">Xuất Excel</button>').insertBefore($(id)).on('click', function () {
            window.location = options.export + '?data=' + encodeURIComponent(JSON.stringify(last));
        });
    }
    return table;
}
