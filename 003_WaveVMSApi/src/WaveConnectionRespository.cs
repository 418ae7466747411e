using System.Collections.Concurrent;

namespace WaveVMSApi
{
    /// <summary>
    /// What the process knows of one video server: its version, auth type, Server header and the
    /// current login session.
    /// </summary>
    public class WaveConnectionSession
    {
        public WaveConnectionSession()
        {
            Version = new string[] { "5", "1", "0", "0" };
        }

        public string[] Version { get; set; }
        public string AuthType { get; set; }
        public string Server { get; set; }
        public UserSessionDto Session { get; private set; }

        public void SetSession(UserSessionDto session)
        {
            Session = session;
        }
    }

    /// <summary>
    /// Process-wide store of the connections, keyed by "host:port", shared by every client.
    /// </summary>
    public class WaveConnectionRespository
    {
        private static readonly WaveConnectionRespository _Instance = new WaveConnectionRespository();

        public static WaveConnectionRespository Instance()
        {
            return _Instance;
        }

        public ConcurrentDictionary<string, WaveConnectionSession> Connections { get; } = new ConcurrentDictionary<string, WaveConnectionSession>();

        /// <summary>
        /// The host's session when it belongs to this user, else null.
        /// </summary>
        public UserSessionDto GetSession(string host, string username)
        {
            WaveConnectionSession connection;
            if (Connections.TryGetValue(host, out connection) && connection.Session != null && connection.Session.username == username)
                return connection.Session;
            return null;
        }

        public void SetSession(string host, UserSessionDto session)
        {
            Connections.GetOrAdd(host, key => new WaveConnectionSession()).SetSession(session);
        }

        /// <summary>
        /// Records the auth type and Server header of a host, and the version that header names.
        /// </summary>
        public void SetConnection(string host, string authType, string server)
        {
            var connection = Connections.GetOrAdd(host, key => new WaveConnectionSession());
            connection.AuthType = authType;
            connection.Server = server;
            var version = Utility.GetVersionValueFromHeaderServer(server);
            if (version != null)
                connection.Version = version;
        }
    }
}
