// Stands in for the app server's long link: a loopback TCP socket pushing new-message and read-receipt notices, one JSON object a line, kept until acknowledged.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace QuickTransferServer
{
    public class LongLinkServer
    {
        #region Fields
        private readonly QtServer m_Server;
        private readonly TcpListener m_Listener;
        private readonly Dictionary<string, List<StreamWriter>> m_Online = new Dictionary<string, List<StreamWriter>>();
        #endregion

        #region Properties
        public string Address { get; private set; }
        #endregion

        #region Constructor
        public LongLinkServer(QtServer server, string host, int port)
        {
            m_Server = server;
            m_Listener = new TcpListener(IPAddress.Parse(host), port);
            m_Listener.Start();
            Address = host + ":" + ((IPEndPoint)m_Listener.LocalEndpoint).Port;
            Task.Run(AcceptLoop);
        }
        #endregion

        #region Methods
        public void Stop()
        {
            m_Listener.Stop();
            lock (m_Server.m_Lock)
            {
                foreach (List<StreamWriter> writers in m_Online.Values)
                {
                    writers.ForEach(w => w.BaseStream.Dispose());
                }
            }
        }

        /// <summary>Called under the server lock.</summary>
        internal void Send(string phone, JsonObject notice)
        {
            List<StreamWriter> writers;
            if (m_Online.TryGetValue(phone, out writers))
            {
                writers.ForEach(w => Write(w, notice));
            }
        }

        private static void Write(StreamWriter writer, JsonObject notice)
        {
            try
            {
                writer.WriteLine(notice.ToJsonString());
                writer.Flush();
            }
            catch (Exception)
            {
            }
        }

        private async Task AcceptLoop()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = await m_Listener.AcceptTcpClientAsync();
                }
                catch (Exception)
                {
                    return;
                }
                _ = Task.Run(() => Serve(client));
            }
        }

        private void Serve(TcpClient client)
        {
            Account account = null;
            using (client)
            using (StreamReader reader = new StreamReader(client.GetStream()))
            using (StreamWriter writer = new StreamWriter(client.GetStream()))
            {
                try
                {
                    JsonNode hello = JsonNode.Parse(reader.ReadLine() ?? "{}");
                    lock (m_Server.m_Lock)
                    {
                        account = m_Server.FindByCert((string)hello["_certigierID"]);
                        if (account == null)
                        {
                            return;
                        }
                        if (!m_Online.ContainsKey(account.Phone))
                        {
                            m_Online[account.Phone] = new List<StreamWriter>();
                        }
                        m_Online[account.Phone].Add(writer);
                        account.Notices.ForEach(n => Write(writer, n));
                    }
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        long ack = (long)JsonNode.Parse(line)["_ack"];
                        lock (m_Server.m_Lock)
                        {
                            account.Notices.RemoveAll(n => (long)n["_noticeId"] == ack);
                            m_Server.Save();
                        }
                    }
                }
                catch (Exception)
                {
                }
                finally
                {
                    if (account != null)
                    {
                        lock (m_Server.m_Lock)
                        {
                            m_Online[account.Phone].Remove(writer);
                        }
                    }
                }
            }
        }
        #endregion
    }
}
