// Stand-ins for the servers Back end talks to, for running and trying it on one machine. None of
// them is the real product: VideoServer.cs stands in for the video server, LicenseServer.cs for
// the licence server, NetBoxEventService.cs for NetBox's event service (/Logger).
// Options: --version a.b.c.d (default 5.1.0.1; 4.x gives the version-4 flavour), --video-port
// (7001), --license-port (7111), --netbox-port (8088), --data (videoserver.json beside the program).
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

var options = new Dictionary<string, string>
{
    ["--version"] = "",
    ["--video-port"] = "7001",
    ["--license-port"] = "7111",
    ["--netbox-port"] = "8088",
    ["--data"] = Path.Combine(AppContext.BaseDirectory, "videoserver.json"),
};
for (int i = 0; i < args.Length; i += 2)
{
    if (!options.ContainsKey(args[i]) || i + 1 >= args.Length)
    {
        Console.Error.WriteLine("usage: StandIns [--version a.b.c.d] [--video-port N] [--license-port N] [--netbox-port N] [--data FILE]");
        return 2;
    }
    options[args[i]] = args[i + 1];
}

var state = VideoServerState.Load(options["--data"], options["--version"]);
var certificate = StandIn.CreateCertificate();
var apps = new[]
{
    VideoServer.Create(state, int.Parse(options["--video-port"]), certificate),
    LicenseServer.Create(int.Parse(options["--license-port"]), certificate),
    NetBoxEventService.Create(int.Parse(options["--netbox-port"])),
};
Console.WriteLine($"video server stand-in {state.Version}: https://127.0.0.1:{options["--video-port"]} (user {state.User})");
Console.WriteLine($"licence server stand-in: https://127.0.0.1:{options["--license-port"]} (refuses everything)");
Console.WriteLine($"NetBox event service stand-in: http://127.0.0.1:{options["--netbox-port"]}/Logger");
await Task.WhenAll(apps.Select(app => app.RunAsync()));
return 0;

/// <summary>What the three roles share: a Kestrel app on one local port and the certificate.</summary>
static class StandIn
{
    public static WebApplication NewApp(int port, X509Certificate2? certificate)
    {
        var builder = WebApplication.CreateBuilder();
        builder.Logging.SetMinimumLevel(LogLevel.Warning);
        builder.WebHost.ConfigureKestrel(kestrel =>
        {
            kestrel.AddServerHeader = false;
            kestrel.ListenLocalhost(port, listen =>
            {
                if (certificate != null)
                    listen.UseHttps(certificate);
            });
        });
        return builder.Build();
    }

    /// <summary>A self-signed certificate for 127.0.0.1 and localhost, made in memory.</summary>
    public static X509Certificate2 CreateCertificate()
    {
        using var key = RSA.Create(2048);
        var request = new CertificateRequest("CN=127.0.0.1", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        var names = new SubjectAlternativeNameBuilder();
        names.AddIpAddress(IPAddress.Loopback);
        names.AddIpAddress(IPAddress.IPv6Loopback);
        names.AddDnsName("localhost");
        request.CertificateExtensions.Add(names.Build());
        request.CertificateExtensions.Add(new X509EnhancedKeyUsageExtension(new OidCollection { new Oid("1.3.6.1.5.5.7.3.1") }, false));
        using var certificate = request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(1));
        return X509CertificateLoader.LoadPkcs12(certificate.Export(X509ContentType.Pkcs12), null);
    }
}
