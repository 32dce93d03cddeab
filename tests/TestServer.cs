using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using jallaza.project.jyq.Models;
using jallaza.project.jyq.Tools;

namespace jallaza.project.jyq.Tests
{
    /// <summary>
    /// The notes server (stubs/server) inside the test process on a free loopback port, with the
    /// client pointed at it (CHttp.s_servUrl) and its data folder at a fresh temp folder
    /// (CSerialize.s_dataRoot). seed is the server's seed file, if any.
    /// </summary>
    public sealed class TestServer : IDisposable
    {
        public readonly string dataRoot;
        private readonly NotesServer.Server m_server;

        public TestServer(string seed = null)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            dataRoot = Path.Combine(Path.GetTempPath(), "notes-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dataRoot);
            string seedPath = null;
            if (seed != null)
            {
                seedPath = Path.Combine(dataRoot, "seed.json");
                File.WriteAllText(seedPath, seed);
            }
            m_server = new NotesServer.Server(port, seedPath);
            m_server.Start();

            CHttp.s_servUrl = "http://127.0.0.1:" + port;
            CSerialize.s_dataRoot = dataRoot;
            ModelData.appConf.userKey = string.Empty;
            ModelData.appConf.accessToken = string.Empty;
            ModelData.appConf.userId = string.Empty;
            ModelData.appConf.bLogin = false;
        }

        /// <summary>
        /// Signs in through the client's login and keeps what the client keeps of a sign-in: the keys
        /// in appConf, which the next requests carry, and the user's info.
        /// </summary>
        public CRetData<CRetLogin> signIn(string userName, string pwd)
        {
            var ret = CServFun.login(userName, pwd);
            if (ret.isSucc())
            {
                ModelData.appConf.userKey = ret.data.userKey;
                ModelData.appConf.accessToken = ret.data.accessToken;
                ModelData.appConf.bLogin = true;
                ModelData.userConf = new CUserConf() { cRetUserInfo = CServFun.getUserInfo().data };
            }
            return ret;
        }

        public void Dispose()
        {
            m_server.Stop();
            try
            {
                Directory.Delete(dataRoot, true);
            }
            catch { }
        }
    }
}
