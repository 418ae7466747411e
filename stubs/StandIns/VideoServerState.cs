// The state of the video-server stand-in (not the real video server): seeded from
// videoserver.json, kept in memory and changed by the calls. VideoServer.cs turns it into replies.
using System.Globalization;
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Nodes;

class VideoServerState
{
    public string User { get; set; } = "";
    public string Password { get; set; } = "";
    public string Version { get; set; } = "5.1.0.1";
    public string ServerId { get; set; } = "";
    public string ServerName { get; set; } = "";
    public List<JsonObject> Licenses { get; set; } = new();
    public List<JsonObject> Settings { get; set; } = new();
    public List<JsonObject> Layouts { get; set; } = new();
    public List<Camera> Cameras { get; set; } = new();

    public List<Session> Sessions { get; } = new();
    public List<Bookmark> Bookmarks { get; } = new();
    public List<GenericEvent> GenericEvents { get; } = new();
    public List<VmsEvent> Events { get; } = new();
    public List<JsonObject> EventRules { get; } = new();
    public long StartedMs { get; } = NowMs();

    static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web);
    public const int SessionSeconds = 3600;

    public static VideoServerState Load(string path, string version)
    {
        var state = JsonSerializer.Deserialize<VideoServerState>(File.ReadAllText(path), Json)!;
        if (version != "")
            state.Version = version;
        foreach (var camera in state.Cameras)
        {
            if (camera.Status == "Recording")
            {
                camera.Status = "Online";
                camera.Recording = true;
            }
            if (camera.Recording)
                camera.RecordingSinceMs = state.StartedMs;
        }
        return state;
    }

    public static long NowMs() => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

    /// <summary>Milliseconds since 1970 of a time given in ms or as text ('+' of an offset may arrive as ' ').</summary>
    public static long? TimeMs(string? text) =>
        long.TryParse(text, out long ms) ? ms
        : DateTimeOffset.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out var time) ? time.ToUnixTimeMilliseconds() : null;

    /// <summary>"{id}" and "id" name the same thing.</summary>
    public static bool SameId(string? a, string? b) =>
        a != null && b != null && string.Equals(Bare(a), Bare(b), StringComparison.OrdinalIgnoreCase);

    public static string Bare(string id) => id.Length >= 2 && id[0] == '{' && id[^1] == '}' ? id[1..^1] : id;

    public static string NewId() => "{" + Guid.NewGuid() + "}";

    /// <summary>Rest API versions served: 5.0 -> 1; 5.1 -> 2; 6.0 -> 3; 6.1 and later -> 4; 4.x -> none.</summary>
    public int RestVersions()
    {
        var parts = Version.Split('.').Select(p => int.TryParse(p, out int n) ? n : 0).Concat(new[] { 0, 0 }).ToArray();
        if (parts[0] < 5)
            return 0;
        if (parts[0] == 5)
            return parts[1] == 0 ? 1 : 2;
        return parts[0] == 6 && parts[1] == 0 ? 3 : 4;
    }

    public Camera? FindCamera(string? id) => Cameras.FirstOrDefault(c => SameId(c.Id, id));

    public Camera? FindPtzCamera(string? id) => FindCamera(id) is { PtzCapabilities: not 0 } camera ? camera : null;

    public Session Login(string user)
    {
        var session = new Session(user, Convert.ToHexStringLower(RandomNumberGenerator.GetBytes(16)), NowMs());
        Sessions.Add(session);
        return session;
    }

    public List<Session> LiveSessions()
    {
        Sessions.RemoveAll(s => s.ExpiresInS <= 0);
        return Sessions;
    }

    public Session? FindSession(string? token) => LiveSessions().FirstOrDefault(s => s.Token == token);

    public void SetStatus(Camera camera, string status)
    {
        if (status == "Recording")
        {
            SetRecording(camera, true);
            status = "Online";
        }
        if (status == "Offline" && camera.Status != "Offline")
            AddEvent("cameraDisconnectEvent", camera, "Camera disconnected", $"{camera.Name} went offline");
        camera.Status = status;
    }

    public void SetRecording(Camera camera, bool on)
    {
        if (on && !camera.Recording)
            camera.RecordingSinceMs = NowMs();
        if (!on && camera.Recording)
            camera.RecordedPeriods.Add(new[] { camera.RecordingSinceMs, NowMs() });
        camera.Recording = on;
    }

    public void AddEvent(string type, Camera? camera, string caption, string description) =>
        Events.Add(new VmsEvent(type, NowMs() * 1000, camera?.Id ?? ServerId, caption, description));

    public Preset SavePreset(Camera camera, string? id, string? name)
    {
        var preset = camera.Presets.FirstOrDefault(p => p.Id == id);
        if (preset == null)
        {
            preset = new Preset { Id = string.IsNullOrWhiteSpace(id) ? Guid.NewGuid().ToString() : id };
            camera.Presets.Add(preset);
        }
        preset.Name = name ?? preset.Name;
        return preset;
    }

    public bool ActivatePreset(Camera camera, string? id)
    {
        if (!camera.Presets.Any(p => p.Id == id))
            return false;
        camera.ActivePresetId = id;
        return true;
    }

    /// <summary>Records a generic event; its resource is the first camera of metadata's cameraRefs.</summary>
    public void AddGenericEvent(GenericEvent generic)
    {
        GenericEvents.Add(generic);
        string? cameraRef = null;
        try
        {
            cameraRef = JsonNode.Parse(generic.Metadata ?? "")?["cameraRefs"]?[0]?.GetValue<string>();
        }
        catch (JsonException)
        {
        }
        Events.Add(new VmsEvent("userDefinedEvent", (TimeMs(generic.Timestamp) ?? NowMs()) * 1000, FindCamera(cameraRef)?.Id ?? ServerId,
            generic.Caption ?? "", generic.Description ?? ""));
    }

    /// <summary>Removes the camera, layout, event rule or bookmark with this id.</summary>
    public bool RemoveResource(string? id)
    {
        int removed = Cameras.RemoveAll(c => SameId(c.Id, id))
            + Layouts.RemoveAll(l => SameId((string?)l["id"], id))
            + EventRules.RemoveAll(r => SameId((string?)r["id"], id))
            + Bookmarks.RemoveAll(b => SameId(b.Id, id));
        return removed > 0;
    }
}

class Camera
{
    public string Id { get; set; } = "";
    public string Name { get; set; } = "";
    public string LogicalId { get; set; } = "";
    public string Status { get; set; } = "Online";
    public bool IsLicenseUsed { get; set; } = true;
    public int PtzCapabilities { get; set; }
    public bool Recording { get; set; }
    public int RecordBeforeMotionSec { get; set; } = 5;
    public bool IsAudioEnabled { get; set; }
    public List<Preset> Presets { get; set; } = new();
    public string? ActivePresetId { get; set; }
    public long RecordingSinceMs { get; set; }
    public List<long[]> RecordedPeriods { get; } = new();

    /// <summary>What the server reports: "Recording" while it records and is online.</summary>
    public string ReportedStatus => Recording && Status == "Online" ? "Recording" : Status;
}

class Preset
{
    public string Id { get; set; } = "";
    public string Name { get; set; } = "";
}

record Session(string Username, string Token, long CreatedMs)
{
    public int AgeS => (int)((VideoServerState.NowMs() - CreatedMs) / 1000);
    public int ExpiresInS => VideoServerState.SessionSeconds - AgeS;
}

record Bookmark(string Id, string DeviceId, string ServerId, long CreationTimeMs, string? Name, string? Description,
    long StartTimeMs, int DurationMs, string[] Tags);

record GenericEvent(string? Timestamp, string? Caption, string? Description, string? Metadata, string? State);

record VmsEvent(string EventType, long EventTimestampUsec, string EventResourceId, string Caption, string Description);
