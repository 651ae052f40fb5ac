// STAND-IN: the maker's weather web service is unreachable here. This small server answers the
// calls that the program and its weather engine make, from the stations and presets in
// wxdata.json. Favourite airports are kept in memory per userid while it runs.
// Start: dotnet run --project stubs/wxservice -- --urls http://127.0.0.1:5180
using System.Collections.Concurrent;
using System.Text.Json;
using System.Text.Json.Nodes;

var builder = WebApplication.CreateBuilder(args);
builder.Logging.ClearProviders();
var app = builder.Build();

var data = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "wxdata.json")));
var stations = data["stations"].AsArray().Select(s => s.AsObject()).ToList();
var presets = data["presets"].AsArray().Select(p => p.AsObject()).ToList();
var favorites = new ConcurrentDictionary<string, List<string>>();

JsonObject Station(string icao) =>
    stations.FirstOrDefault(s => string.Equals((string)s["Icao"], icao, StringComparison.OrdinalIgnoreCase));

double Distance(double lat1, double lon1, double lat2, double lon2)
{
    // Great-circle distance in kilometres (haversine)
    double rad = Math.PI / 180;
    double a = Math.Pow(Math.Sin((lat2 - lat1) * rad / 2), 2) +
               Math.Cos(lat1 * rad) * Math.Cos(lat2 * rad) * Math.Pow(Math.Sin((lon2 - lon1) * rad / 2), 2);
    return 6371 * 2 * Math.Asin(Math.Sqrt(a));
}

double Number(JsonNode n) => double.Parse((string)n, System.Globalization.CultureInfo.InvariantCulture);

// The station's weather in the lower-case shape of the program's _weatherdataapi
JsonObject WeatherApi(JsonObject s, string dist)
{
    var o = new JsonObject();
    foreach (var kv in s)
    {
        o[kv.Key.ToLowerInvariant()] = kv.Value?.DeepClone();
    }
    o["latitude"] = s["Latitude"]?.DeepClone();
    o["lat"] = s["Latitude"]?.DeepClone();
    o["longitude"] = s["Longitude"]?.DeepClone();
    o["lont"] = s["Longitude"]?.DeepClone();
    o["wnddir"] = s["WndDir"]?.DeepClone();
    o["dist"] = dist;
    o["valid"] = true;
    return o;
}

// Engine: nearest station by lat and lont, or one step of a preset by presetname and presetstep
app.MapGet("/wxapi/api/currentweather", (string lat, string lont, string presetname, int? presetstep) =>
{
    if (presetname != null)
    {
        var preset = presets.FirstOrDefault(p => (string)p["presetcode"] == presetname || (string)p["presetname"] == presetname);
        if (preset == null) return Results.Json(new JsonArray());
        var steps = preset["steps"].AsArray();
        int i = (((presetstep ?? 1) - 1) % steps.Count + steps.Count) % steps.Count;
        return Results.Json(new JsonArray(steps[i].DeepClone()));
    }
    double dLat = double.Parse(lat, System.Globalization.CultureInfo.InvariantCulture);
    double dLon = double.Parse(lont, System.Globalization.CultureInfo.InvariantCulture);
    var nearest = stations.OrderBy(s => Distance(dLat, dLon, Number(s["Latitude"]), Number(s["Longitude"]))).First();
    var result = nearest.DeepClone().AsObject();
    result["Dist"] = Distance(dLat, dLon, Number(nearest["Latitude"]), Number(nearest["Longitude"])).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
    result["Valid"] = true;
    return Results.Json(new JsonArray(result));
});

// Program: current weather of one station
app.MapGet("/wxforceapi/api/currentweather", (string icao) =>
{
    var s = Station(icao);
    return Results.Json(s == null ? new JsonArray() : new JsonArray(WeatherApi(s, "0")));
});

// Program: the list of presets
app.MapGet("/norviroapi/api/weatherpresets", () =>
    Results.Json(new JsonArray(presets.Select(p => (JsonNode)new JsonObject
    {
        ["presetid"] = p["presetid"]?.DeepClone(), ["presetname"] = p["presetname"]?.DeepClone(),
        ["presetcode"] = p["presetcode"]?.DeepClone(), ["presetdesc"] = p["presetdesc"]?.DeepClone(),
        ["flightcond"] = p["flightcond"]?.DeepClone(), ["active"] = p["active"]?.DeepClone(), ["valid"] = true
    }).ToArray())));

// Program: the published build
app.MapGet("/rexwebapi/api/productupdate", () => Results.Json(new JsonArray(data["productupdate"].DeepClone())));

// Program: the user's favourite airports, each with its station's current weather
app.MapGet("/wxforceapi/api/favoriteairports", (string userid) =>
{
    var list = favorites.GetOrAdd(userid ?? "", _ => new List<string>());
    lock (list)
    {
        return Results.Json(new JsonArray(list.Select(Station).Where(s => s != null).Select(s =>
        {
            var o = WeatherApi(s, "0");
            o["userid"] = userid;
            o["linkedicao"] = s["Icao"]?.DeepClone();
            o["active"] = "1";
            return (JsonNode)o;
        }).ToArray()));
    }
});

app.MapGet("/wxforceapi/api/addfavoriteairport", (string userid, string icao) =>
{
    if (Station(icao) == null) return Results.Json(new { valid = false, message = "Unknown station." });
    var list = favorites.GetOrAdd(userid ?? "", _ => new List<string>());
    lock (list)
    {
        if (!list.Contains(icao.ToUpperInvariant())) list.Add(icao.ToUpperInvariant());
    }
    return Results.Json(new { valid = true, message = "" });
});

app.MapGet("/wxforceapi/api/deletefavoriteairport", (string userid, string icao) =>
{
    var list = favorites.GetOrAdd(userid ?? "", _ => new List<string>());
    lock (list)
    {
        list.RemoveAll(x => string.Equals(x, icao, StringComparison.OrdinalIgnoreCase));
    }
    return Results.Json(new { valid = true, message = "" });
});

app.MapGet("/wxforceapi/api/deleteallfavoriteairports", (string userid) =>
{
    favorites[userid ?? ""] = new List<string>();
    return Results.Json(new { valid = true, message = "" });
});

// Program: the export of every station's current weather
app.MapGet("/wxforceapi/api/export", () =>
    Results.Json(new JsonArray(stations.Select(s => (JsonNode)WeatherApi(s, "0")).ToArray())));

app.Run();
