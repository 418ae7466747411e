// Stand-in for the video server (the VMS that 003_WaveVMSApi is the client of), not the real
// server: it answers the rest/vN, ec2/ and api/ calls the library makes from the state in
// VideoServerState, and adds control calls under /standin/ that let a tester change a camera's
// status or add a motion event, as the server's cameras would.
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

static class VideoServer
{
    public static WebApplication Create(VideoServerState state, int port, X509Certificate2 certificate)
    {
        var app = StandIn.NewApp(port, certificate);
        var oneAtATime = new SemaphoreSlim(1);
        app.Use(async (context, next) =>
        {
            context.Response.Headers.Server = "VideoServer/" + state.Version;
            await oneAtATime.WaitAsync();
            try
            {
                int refusal = Refusal(state, context.Request);
                if (refusal == 0)
                    await next(context);
                else
                    await Fail(refusal, refusal == 401 ? "Unauthorized" : "Not found").ExecuteAsync(context);
            }
            finally
            {
                oneAtATime.Release();
            }
            Console.WriteLine($"video: {context.Request.Method} {context.Request.Path}{context.Request.QueryString} -> {context.Response.StatusCode}");
        });
        app.MapMethods("/", new[] { "GET", "HEAD" }, () => Results.Content($"<html><body>{state.ServerName}</body></html>", "text/html"));
        MapRest(app.MapGroup("/rest/{v}"), state);
        MapSystem(app, state);
        MapControl(app, state);
        return app;
    }

    /// <summary>
    /// 0 when the request may go on, else its status: rest/ needs a served version and a live
    /// Bearer token (not the login calls); ec2/ and api/ need Basic or (after version 4) Bearer.
    /// </summary>
    static int Refusal(VideoServerState state, HttpRequest request)
    {
        string[] path = request.Path.Value!.ToLowerInvariant().Trim('/').Split('/');
        string authorization = request.Headers.Authorization.ToString();
        int served = state.RestVersions();
        if (path[0] == "rest")
        {
            bool sessions = path.Length >= 4 && path[2] == "login" && path[3] == "sessions";
            bool login = sessions && path.Length == 4 && HttpMethods.IsPost(request.Method);
            if (served == 0)
                return 404;
            if (path.Length < 2 || !path[1].StartsWith('v') || !int.TryParse(path[1][1..], out int asked) || asked < 1 || asked > served)
                return login ? 401 : 404;
            if (login || sessions && path.Length == 5 && HttpMethods.IsGet(request.Method))
                return 0;
            return BearerOk(state, authorization) ? 0 : 401;
        }
        if ((path[0] == "ec2" || path[0] == "api") && !(path.Length == 2 && path[1] == "getnonce"))
            return BasicOk(state, authorization) || served > 0 && BearerOk(state, authorization) ? 0 : 401;
        return 0;
    }

    static bool BasicOk(VideoServerState state, string authorization)
    {
        if (!authorization.StartsWith("Basic "))
            return false;
        try
        {
            return Encoding.UTF8.GetString(Convert.FromBase64String(authorization[6..].Trim())) == state.User + ":" + state.Password;
        }
        catch (FormatException)
        {
            return false;
        }
    }

    static bool BearerOk(VideoServerState state, string authorization) =>
        authorization.StartsWith("Bearer ") && state.FindSession(authorization[7..].Trim()) != null;

    static void MapRest(RouteGroupBuilder rest, VideoServerState state)
    {
        rest.MapPost("/login/sessions", async (HttpRequest request) =>
        {
            var body = await ReadBody(request);
            if (Text(body, "username") != state.User || Text(body, "password") != state.Password)
                return Fail(401, "Wrong user name or password");
            return Results.Json(SessionJson(state.Login(state.User)));
        });
        rest.MapGet("/login/sessions", (string? username) =>
            Results.Json(state.LiveSessions().Where(s => username == null || s.Username == username).Select(SessionJson)));
        rest.MapGet("/login/sessions/{token}", (string token) =>
            state.FindSession(token) is Session session ? Results.Json(SessionJson(session)) : Fail(404, "No such session"));
        rest.MapDelete("/login/sessions/{token}", (string token) =>
            state.Sessions.RemoveAll(s => s.Token == token) > 0 ? Results.Json(new { }) : Fail(404, "No such session"));

        rest.MapGet("/servers", (HttpContext context) => Results.Json(new[] { ServerJson(state, context) }));
        rest.MapGet("/servers/{id}/info", (string id, HttpContext context) =>
            id == "this" || VideoServerState.SameId(id, state.ServerId) ? Results.Json(ServerJson(state, context)) : Fail(404, "No such server"));
        rest.MapGet("/layouts/{id}", (string id) =>
            state.Layouts.FirstOrDefault(l => VideoServerState.SameId((string?)l["id"], id)) is JsonObject layout
                ? Results.Json(layout) : Fail(404, "No such layout"));

        rest.MapGet("/devices", () => Results.Json(state.Cameras.Select(c => DeviceJson(state, c))));
        rest.MapGet("/devices/{id}", (string id) =>
            state.FindCamera(id) is Camera camera ? Results.Json(DeviceJson(state, camera)) : NoCamera());
        rest.MapPatch("/devices/{id}", async (string id, HttpRequest request) =>
        {
            if (state.FindCamera(id) is not Camera camera)
                return NoCamera();
            if (Flag((await ReadBody(request))?["schedule"]?["isEnabled"]) is bool recording)
                state.SetRecording(camera, recording);
            return Results.Json(DeviceJson(state, camera));
        });

        rest.MapGet("/devices/{id}/ptz/presets", (string id) =>
            state.FindPtzCamera(id) is Camera camera ? Results.Json(camera.Presets.Select(PresetJson)) : NoCamera());
        rest.MapPost("/devices/{id}/ptz/presets", async (string id, HttpRequest request) =>
        {
            if (state.FindPtzCamera(id) is not Camera camera)
                return NoCamera();
            var body = await ReadBody(request);
            return Results.Json(PresetJson(state.SavePreset(camera, Text(body, "id"), Text(body, "name"))));
        });
        rest.MapPost("/devices/{id}/ptz/presets/{presetId}/activate", (string id, string presetId) =>
            state.FindPtzCamera(id) is Camera camera && state.ActivatePreset(camera, presetId)
                ? Results.Json(new { }) : Fail(404, "No such PTZ camera or preset"));

        rest.MapGet("/devices/{id}/bookmarks", (string id, HttpRequest request) =>
        {
            if (id != "*" && state.FindCamera(id) == null)
                return NoCamera();
            var query = request.Query;
            var bookmarks = state.Bookmarks.Where(b => id == "*" || VideoServerState.SameId(b.DeviceId, id));
            if (query["deviceId"].Count > 0)
                bookmarks = bookmarks.Where(b => query["deviceId"].Any(d => VideoServerState.SameId(b.DeviceId, d)));
            if (long.TryParse(query["startTimeMs"], out long from))
                bookmarks = bookmarks.Where(b => b.StartTimeMs + b.DurationMs >= from);
            if (long.TryParse(query["endTimeMs"], out long to))
                bookmarks = bookmarks.Where(b => b.StartTimeMs <= to);
            string text = query["text"].ToString();
            if (text != "")
                bookmarks = bookmarks.Where(b => $"{b.Name} {b.Description} {string.Join(' ', b.Tags)}".Contains(text, StringComparison.OrdinalIgnoreCase));
            if (int.TryParse(query["limit"], out int limit))
                bookmarks = bookmarks.Take(limit);
            return Results.Json(bookmarks);
        });
        rest.MapPost("/devices/{id}/bookmarks", async (string id, HttpRequest request) =>
        {
            if (state.FindCamera(id) is not Camera camera)
                return NoCamera();
            var body = await ReadBody(request);
            var bookmark = new Bookmark(VideoServerState.NewId(), camera.Id, state.ServerId, VideoServerState.NowMs(),
                Text(body, "name"), Text(body, "description"),
                long.TryParse(Text(body, "startTimeMs"), out long start) ? start : VideoServerState.NowMs(),
                int.TryParse(Text(body, "durationMs"), out int duration) ? duration : 0,
                body?["tags"] is JsonArray tags ? tags.Select(t => t?.ToString() ?? "").ToArray() : Array.Empty<string>());
            state.Bookmarks.Add(bookmark);
            return Results.Json(bookmark);
        });
    }

    static void MapSystem(WebApplication app, VideoServerState state)
    {
        app.MapGet("/api/getNonce", () =>
            Results.Json(new { reply = new { realm = "VideoServer", nonce = (VideoServerState.NowMs() * 1000).ToString("x") } }));
        app.MapGet("/ec2/getlicenses", () => Results.Json(state.Licenses));
        app.MapGet("/ec2/getSettings", () => Results.Json(state.Settings));
        app.MapGet("/ec2/transactionBus", () => Results.Json(Array.Empty<object>()));
        app.MapGet("/ec2/getFullInfo", () => Results.Json(new
        {
            servers = new[] { new { id = state.ServerId, name = state.ServerName, version = state.Version, status = "Online" } },
            licenses = state.Licenses,
            cameraUserAttributesList = state.Cameras.Select(c => new
            {
                cameraId = c.Id,
                cameraName = c.Name,
                licenseUsed = c.IsLicenseUsed,
                recordBeforeMotionSec = c.RecordBeforeMotionSec,
                scheduleEnabled = c.Recording,
            }),
            resStatusList = state.Cameras.Select(c => new { id = c.Id, status = c.ReportedStatus }),
            allProperties = state.Cameras.Select(c => new { resourceId = c.Id, name = "ptzCapabilities", value = c.PtzCapabilities.ToString() })
                .Concat(state.Cameras.Where(c => c.Presets.Count > 0)
                    .Select(c => new { resourceId = c.Id, name = "presetMapping", value = JsonSerializer.Serialize(PresetMapping(c)) })),
        }));
        app.MapGet("/ec2/getCamerasEx", (string? id) => Results.Json(state.Cameras
            .Where(c => id == null || VideoServerState.SameId(c.Id, id))
            .Select(c => new
            {
                id = c.Id,
                parentId = state.ServerId,
                name = c.Name,
                status = c.ReportedStatus,
                scheduleEnabled = c.Recording,
            })));
        app.MapPost("/ec2/saveCameraUserAttributes", async (HttpRequest request) =>
        {
            var body = await ReadBody(request);
            if (state.FindCamera(Text(body, "cameraId")) is not Camera camera)
                return NoCamera();
            if (Flag(body!["scheduleEnabled"]) is bool recording)
                state.SetRecording(camera, recording);
            if (Flag(body["audioEnabled"]) is bool audio)
                camera.IsAudioEnabled = audio;
            if (int.TryParse(Text(body, "recordBeforeMotionSec"), out int before))
                camera.RecordBeforeMotionSec = before;
            camera.Name = Text(body, "cameraName") ?? camera.Name;
            return Results.Json(new { });
        });
        app.MapGet("/ec2/recordedTimePeriods", (HttpRequest request) =>
        {
            if (state.FindCamera(request.Query["cameraId"]) is not Camera camera)
                return NoCamera();
            long from = VideoServerState.TimeMs(request.Query["startTime"]) ?? 0;
            long to = VideoServerState.TimeMs(request.Query["endTime"]) ?? long.MaxValue;
            var open = camera.Recording ? new[] { new[] { camera.RecordingSinceMs, VideoServerState.NowMs() } } : Array.Empty<long[]>();
            var periods = camera.RecordedPeriods.Concat(open)
                .Select(p => (start: Math.Max(p[0], from), end: Math.Min(p[1], to)))
                .Where(p => p.start < p.end)
                .Select(p => new { startTimeMs = p.start, durationMs = p.end - p.start });
            return Results.Json(new { error = 0, errorString = "", reply = periods });
        });

        app.MapGet("/ec2/getEvents", (HttpRequest request) =>
        {
            var query = request.Query;
            IEnumerable<VmsEvent> events = state.Events.OrderBy(e => e.EventTimestampUsec);
            if (long.TryParse(query["from"], out long from))
                events = events.Where(e => e.EventTimestampUsec >= from * 1000);
            if (long.TryParse(query["to"], out long to))
                events = events.Where(e => e.EventTimestampUsec <= to * 1000);
            if (!string.IsNullOrEmpty(query["cameraId"]))
                events = events.Where(e => VideoServerState.SameId(e.EventResourceId, query["cameraId"]));
            string type = query["event_type"].ToString();
            if (type != "" && type != "undefinedEvent" && !type.StartsWith("any"))
                events = events.Where(e => e.EventType == type);
            if (query["sortOrder"] == "desc")
                events = events.Reverse();
            if (int.TryParse(query["limit"], out int limit))
                events = events.Take(limit);
            var reply = events.Select(e => new { eventParams = e, businessRuleId = "", aggregationCount = 1 });
            return Results.Json(new { error = 0, errorString = "", reply });
        });
        app.MapGet("/api/createEvent", (HttpRequest request) => CreateEvent(state, Fields(request, null)));
        app.MapPost("/api/createEvent", async (HttpRequest request) => CreateEvent(state, Fields(request, await ReadBody(request))));
        app.MapGet("/api/ptz", (HttpRequest request) => Ptz(state, Fields(request, null)));
        app.MapPost("/api/ptz", async (HttpRequest request) => Ptz(state, Fields(request, await ReadBody(request))));

        app.MapGet("/ec2/getEventRules", (string? id) =>
            Results.Json(state.EventRules.Where(r => id == null || VideoServerState.SameId((string?)r["id"], id))));
        app.MapPost("/ec2/saveEventRule", async (HttpRequest request) =>
        {
            if (await ReadBody(request) is not JsonObject rule)
                return Fail(400, "The body is no JSON object");
            string id = string.IsNullOrWhiteSpace(Text(rule, "id")) ? VideoServerState.NewId() : Text(rule, "id")!;
            rule["id"] = id;
            state.EventRules.RemoveAll(r => VideoServerState.SameId((string?)r["id"], id));
            state.EventRules.Add(rule);
            return Results.Json(new { id });
        });
        app.MapPost("/ec2/removeEventRule", async (HttpRequest request) =>
        {
            string? id = Text(await ReadBody(request), "id");
            if (state.EventRules.RemoveAll(r => VideoServerState.SameId((string?)r["id"], id)) == 0)
                return Fail(404, "No such event rule");
            return Results.Json(new { id });
        });
        app.MapPost("/ec2/removeResource", async (HttpRequest request) =>
            state.RemoveResource(Text(await ReadBody(request), "id")) ? Results.Json(new { }) : Fail(404, "No such resource"));
    }

    /// <summary>The stand-in's own calls (no auth): set a camera's status, add a motion event, show the state.</summary>
    static void MapControl(WebApplication app, VideoServerState state)
    {
        app.MapPost("/standin/cameras/{id}/status", (string id, string? value) =>
        {
            if (state.FindCamera(id) is not Camera camera)
                return NoCamera();
            if (value is not ("Online" or "Offline" or "Recording" or "Unauthorized"))
                return Fail(400, "value must be Online, Offline, Recording or Unauthorized");
            state.SetStatus(camera, value);
            return Results.Json(CameraJson(camera));
        });
        app.MapPost("/standin/cameras/{id}/motion", (string id) =>
        {
            if (state.FindCamera(id) is not Camera camera)
                return NoCamera();
            state.AddEvent("cameraMotionEvent", camera, "Motion", $"Motion on {camera.Name}");
            return Results.Json(CameraJson(camera));
        });
        app.MapGet("/standin/state", () => Results.Json(new
        {
            version = state.Version,
            cameras = state.Cameras.Select(CameraJson),
            bookmarks = state.Bookmarks,
            genericEvents = state.GenericEvents,
            events = state.Events,
            eventRules = state.EventRules,
        }));
    }

    static IResult CreateEvent(VideoServerState state, Func<string, string?> field)
    {
        state.AddGenericEvent(new GenericEvent(field("timestamp"), field("caption"), field("description"), field("metadata"), field("state")));
        return Results.Json(new { error = "0", errorString = "" });
    }

    static IResult Ptz(VideoServerState state, Func<string, string?> field)
    {
        if (state.FindPtzCamera(field("cameraId")) is not Camera camera)
            return NoCamera();
        switch (field("command"))
        {
            case "GetPresetsPtzCommand":
                return ApiReply(camera.Presets.Select(PresetJson));
            case "CreatePresetPtzCommand":
                return ApiReply(PresetJson(state.SavePreset(camera, field("presetId"), field("presetName"))));
            case "ActivatePresetPtzCommand":
                return state.ActivatePreset(camera, field("presetId")) ? ApiReply(null) : Fail(404, "No such preset");
            default:
                return Fail(400, "Unknown command");
        }
    }

    static IResult ApiReply(object? reply) => Results.Json(new { reply, error = "0", errorString = "" });

    static IResult Fail(int status, string message) => Results.Json(new { error = status, errorString = message }, statusCode: status);

    static IResult NoCamera() => Fail(404, "No such camera (or it has no PTZ)");

    static async Task<JsonObject?> ReadBody(HttpRequest request)
    {
        try
        {
            return await JsonNode.ParseAsync(request.Body) as JsonObject;
        }
        catch (JsonException)
        {
            return null;
        }
    }

    /// <summary>A field of the JSON body as text, else of the query.</summary>
    static Func<string, string?> Fields(HttpRequest request, JsonObject? body) =>
        key => Text(body, key) ?? request.Query[key].FirstOrDefault();

    static string? Text(JsonObject? body, string key) => body?[key] is JsonValue value ? value.ToString() : null;

    static bool? Flag(JsonNode? node) => node?.ToString().ToLowerInvariant() switch
    {
        "true" or "1" => true,
        "false" or "0" => false,
        _ => null,
    };

    static object SessionJson(Session s) => new { username = s.Username, token = s.Token, ageS = s.AgeS, expiresInS = s.ExpiresInS };

    static object PresetJson(Preset p) => new { id = p.Id, name = p.Name };

    static Dictionary<string, object> PresetMapping(Camera c) => c.Presets.ToDictionary(p => p.Id, PresetJson);

    static object ServerJson(VideoServerState state, HttpContext context) => new
    {
        id = state.ServerId,
        name = state.ServerName,
        version = state.Version,
        status = "Online",
        url = $"https://{context.Request.Host}",
        port = context.Connection.LocalPort,
        realm = "VideoServer",
        sslAllowed = true,
        synchronizedTimeMs = VideoServerState.NowMs(),
        osInfo = new { platform = RuntimeInformation.RuntimeIdentifier, variant = RuntimeInformation.OSDescription, variantVersion = Environment.OSVersion.Version.ToString() },
    };

    static object DeviceJson(VideoServerState state, Camera c) => new
    {
        id = c.Id,
        name = c.Name,
        logicalId = c.LogicalId,
        serverId = state.ServerId,
        isLicenseUsed = c.IsLicenseUsed,
        status = c.ReportedStatus,
        options = new { isAudioEnabled = c.IsAudioEnabled },
        parameters = new
        {
            ptzCapabilities = c.PtzCapabilities,
            ptzActiveObject = c.ActivePresetId == null ? null : new { type = "preset", id = c.ActivePresetId },
            presetMapping = PresetMapping(c),
        },
        schedule = new { isEnabled = c.Recording },
        motion = new { recordBeforeS = c.RecordBeforeMotionSec },
    };

    static object CameraJson(Camera c) => new
    {
        id = c.Id,
        name = c.Name,
        status = c.ReportedStatus,
        isLicenseUsed = c.IsLicenseUsed,
        ptzCapabilities = c.PtzCapabilities,
        recording = c.Recording,
        presets = c.Presets.Select(PresetJson),
        activePresetId = c.ActivePresetId,
    };
}
