// Stand-in for NetBox's event service (the access-control system's /Logger endpoint), not the
// real NetBox: it prints each SOAP event report the service sends, keeps it, and answers with an
// empty EventReply or MotionEventReply.
using System.Xml;
using System.Xml.Linq;

static class NetBoxEventService
{
    static readonly XNamespace Soap = "http://www.w3.org/2003/05/soap-envelope";
    static readonly XNamespace Torberia = "http://schema.selbevia.com/2008/TORBERIASchema";

    public static WebApplication Create(int port)
    {
        var app = StandIn.NewApp(port, null);
        var received = new List<string>();
        app.MapPost("/Logger", async (HttpRequest request) =>
        {
            string text = await new StreamReader(request.Body).ReadToEndAsync();
            XElement? report;
            try
            {
                report = XDocument.Parse(text).Root?.Element(Soap + "Body")?.Elements().FirstOrDefault();
            }
            catch (XmlException e)
            {
                return Results.Text($"not XML: {e.Message}\n", statusCode: 400);
            }
            if (report == null)
                return Results.Text("no SOAP 1.2 Body\n", statusCode: 400);
            lock (received)
                received.Add(text);
            string Field(string name) => report.Elements().FirstOrDefault(e => e.Name.LocalName == name)?.Value ?? "";
            Console.WriteLine($"netbox: {report.Name.LocalName} reasoncode={Field("reasoncode")} cameraid={Field("cameraid")} cameraname={Field("cameraname")} messagetext={Field("messagetext")}");
            Console.WriteLine(text);
            string reply = report.Name.LocalName.StartsWith("Motion") ? "MotionEventReply" : "EventReply";
            var envelope = new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Soap),
                new XElement(Soap + "Body", new XElement(Torberia + reply)));
            return Results.Text(envelope.ToString(), "application/soap+xml; charset=utf-8");
        });
        app.MapGet("/standin/received", () =>
        {
            lock (received)
                return Results.Json(received.ToArray());
        });
        return app;
    }
}
