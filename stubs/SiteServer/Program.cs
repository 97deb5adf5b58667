// Stand-in for a site's own server, the receiving end of the sync (CommonAction.SyncFullItem and
// SyncDetailItem POST {TableName, DataItem} to {ServerName}/pos/Synchronized/sync). It keeps each
// row it is sent, by table and key, answers the JSON string "OK", and refuses a body it can't use.
// GET /pos/Synchronized/rows/{table} shows what it holds.
using System.Collections.Concurrent;
using System.Text.Json;

var app = WebApplication.Create(args);
var tables = new ConcurrentDictionary<string, ConcurrentDictionary<string, JsonElement>>(StringComparer.OrdinalIgnoreCase);

app.MapPost("/pos/Synchronized/sync", (JsonElement body) =>
{
    if (body.ValueKind != JsonValueKind.Object
        || !body.TryGetProperty("TableName", out var table) || table.ValueKind != JsonValueKind.String || string.IsNullOrWhiteSpace(table.GetString())
        || !body.TryGetProperty("DataItem", out var row) || row.ValueKind != JsonValueKind.Object)
        return Results.BadRequest("TableName and DataItem are required");
    // Rows are keyed by ID; login tables have none and are keyed by the whole row's key columns.
    var key = row.TryGetProperty("ID", out var id) ? id.ToString()
        : string.Join(";", row.EnumerateObject().Where(p => p.Name.EndsWith("ID", StringComparison.OrdinalIgnoreCase) || p.Name.Equals("UserName", StringComparison.OrdinalIgnoreCase)).Select(p => p.Value.ToString()));
    tables.GetOrAdd(table.GetString(), _ => new(StringComparer.OrdinalIgnoreCase))[key] = row.Clone();
    return Results.Json("OK");
});
app.MapGet("/pos/Synchronized/rows/{table}", (string table) =>
    Results.Json(tables.TryGetValue(table, out var rows) ? rows.Values.ToList() : new List<JsonElement>()));
app.Run();
