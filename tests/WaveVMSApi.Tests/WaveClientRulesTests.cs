/*
 * Checks client rules that need no seeded server. These cover how WaveRESTClient turns its
 * four-part Version into a rest/vN path prefix, how a new client takes the version that
 * WaveConnectionRespository holds for its host, and parsing of a counter above the int range. They
 * also cover how a silent listener, a refused port and an HTTP error status become the result's
 * Error. Each test uses its own host name or loopback port, because the connection repository and
 * WaveClient.ConnectionTimeout are process-wide.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using WaveVMSApi;
using Xunit;

namespace WaveVMSApi.Tests
{
    public class WaveClientRulesTests
    {
        /// <summary>
        /// 5.0 maps to v1, 5.1 to v2, 6.0 to v3 and 6.1 to v4, while 4.2 also gives v2.
        /// </summary>
        [Theory]
        [InlineData("5", "0", "rest/v1/devices/abc")]
        [InlineData("5", "1", "rest/v2/devices/abc")]
        [InlineData("6", "0", "rest/v3/devices/abc")]
        [InlineData("6", "1", "rest/v4/devices/abc")]
        [InlineData("4", "2", "rest/v2/devices/abc")]
        public void MakeUriPath_maps_the_version_to_the_rest_prefix(string major, string minor, string expected)
        {
            var client = new WaveRESTClient("rules.example:1", "u", "p") { Version = new[] { major, minor, "0", "0" } };

            Assert.Equal(expected, client.MakeUriPath("devices", "abc"));
        }

        [Fact]
        public void MakeUriPath_stops_at_the_first_blank_segment()
        {
            var client = new WaveRESTClient("rules.example:2", "u", "p");

            // The blank third segment ends the path, so "c" after it never appears.
            Assert.Equal("rest/v2/devices/a", client.MakeUriPath("devices", "a", "", "c"));
        }

        [Fact]
        public void A_new_client_takes_the_version_its_host_reported_in_the_Server_header()
        {
            // The Server header's "6.0.1.40000" is split into four parts, and 6.0 then maps to v3.
            WaveConnectionRespository.Instance().SetConnection("rules.example:3", "Bearer", "VideoServer/6.0.1.40000 (Linux)");

            var client = new WaveRESTClient("rules.example:3", "u", "p");

            Assert.Equal(new[] { "6", "0", "1", "40000" }, client.Version);
            Assert.Equal("rest/v3/servers/this/info", client.MakeUriPath("servers", "this", "info"));
        }

        [Fact]
        public void A_server_record_holds_internet_traffic_above_the_int_range()
        {
            // 3,000,000,000 exceeds int's maximum of 2,147,483,647, so the property must hold a
            // long.
            var servers = Utility.FromJson<GetServerRecordResponse[]>("[{\"parameters\":{\"udtInternetTraffic_bytes\":3000000000}}]");

            Assert.Equal(3000000000L, servers[0].parameters.udtInternetTraffic_bytes);
        }

        [Fact]
        public void A_blocking_HttpClient_call_that_gets_no_answer_gives_Timeout()
        {
            // The listener accepts TCP connections but never answers, so each HTTP call waits
            // until it times out.
            var listener = new TcpListener(IPAddress.Loopback, 18433);
            listener.Start();
            var client = new WaveRESTClient("127.0.0.1:18433", "u", "p", "Basic", "http");

            // Both calls run in parallel, so their two timeouts overlap instead of adding up.
            var results = new Func<IWaveResult>[] { () => client.DeleteSessionClient("token"), () => client.getSessionsClient("u") }.AsParallel().Select(x => x()).ToArray();

            listener.Stop();
            Assert.All(results, x => Assert.Equal((int)WaveApiResultError.Timeout, x.Error));
        }

        [Fact]
        public void An_unreachable_host_gives_ConnectFailure()
        {
            // Nothing is expected to listen on loopback port 1, so the connection is refused.
            var client = new WaveRESTClient("127.0.0.1:1", "u", "p");

            var result = client.getSession("token");

            Assert.Equal((int)WaveApiResultError.ConnectFailure, result.Error);
        }

        [Fact]
        public void An_HTTP_error_status_becomes_the_result_error_in_both_request_styles()
        {
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:18431/");
            listener.Start();
            // Serves exactly two requests with 404, one for each request style below.
            var server = Task.Run(() =>
            {
                for (int i = 0; i < 2; i++)
                {
                    var context = listener.GetContext();
                    context.Response.StatusCode = 404;
                    context.Response.Close();
                }
            });
            var client = new WaveRESTClient("127.0.0.1:18431", "u", "p", "Bearer", "http");

            var webRequestResult = client.getSession("missing");
            var httpClientResult = client.getSessionClient("missing");

            // The wait is bounded so that a request which never arrives cannot hang the test.
            server.Wait(5000);
            listener.Close();
            Assert.Equal(404, webRequestResult.Error);
            Assert.Equal(404, httpClientResult.Error);
        }

        [Fact]
        public void A_connection_timeout_below_one_second_still_lets_HttpClient_calls_through()
        {
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:18432/");
            listener.Start();
            var server = Task.Run(() =>
            {
                var context = listener.GetContext();
                var body = System.Text.Encoding.UTF8.GetBytes("[]");
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            });
            // The static timeout is saved and restored in finally because every client reads it.
            int connectionTimeout = WaveClient.ConnectionTimeout;
            WaveClient.ConnectionTimeout = 500;
            try
            {
                // The body "[]" must parse into an empty licence list with Error 0.
                var result = new WaveSystemApiClient("127.0.0.1:18432", "u", "p", "Basic", "http").getLicensesAsync().Result;

                Assert.Equal(0, result.Error);
                Assert.Empty(result.Licenses);
            }
            finally
            {
                WaveClient.ConnectionTimeout = connectionTimeout;
                server.Wait(5000);
                listener.Close();
            }
        }
    }
}
