// Stand-in for the licence server (https, the licence client's default localhost:7111), not the
// real one: it refuses every request with 403, so no licence is ever granted through it.
using System.Security.Cryptography.X509Certificates;

static class LicenseServer
{
    public static WebApplication Create(int port, X509Certificate2 certificate)
    {
        var app = StandIn.NewApp(port, certificate);
        app.Run(async context =>
        {
            Console.WriteLine($"licence: {context.Request.Method} {context.Request.Path}{context.Request.QueryString} -> 403");
            context.Response.StatusCode = StatusCodes.Status403Forbidden;
            await context.Response.WriteAsync("licence server stand-in: refused\n");
        });
        return app;
    }
}
