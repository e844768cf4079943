/*
 * Runs the push connection on one background thread per session, tied together by m_Generation.
 * StopLongLinkServerce increments the generation, and the loop, its retry pause and every queued
 * notice compare their captured generation with it. Work from an ended session therefore stops or
 * is dropped. Reconnect only closes the socket, letting the same loop connect again after its
 * pause.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using System.Threading;
using System.Windows;
using QuickTransferLibV2.Configs;
using QuickTransferLibV2.Database;
using QuickTransferLibV2.Internet;
using QuickTransferLibV2.Logs;
using QuickTransferLibV2.Misc;
using QuickTransferLibV2.Protocol;

namespace QuickTransferLibV2.Procedure
{
    /// <summary>
    /// The long link: a TCP connection to VariableParam.m_LongLinkServer, opened with the logon
    /// certificate, on which the server pushes one JSON notice a line (type 1 = a new picture,
    /// type 2 = a sent picture was read). Each notice is handled on the UI thread and then
    /// acknowledged; the link reconnects (every 3 s) while the session lasts. Starting it also
    /// records the session's user as the one LogonProcedure logs on automatically.
    /// </summary>
    public static class LongLinkProcedure
    {
        #region Fields
        private static readonly object m_Lock = new object();
        private static volatile int m_Generation;
        /// <summary>
        /// This is the certificate of the running link, compared with VariableParam.m_CertigierID
        /// to skip restarting the same session.
        /// </summary>
        private static string m_Certigier;
        /// <summary>
        /// The client is set under m_Lock only while it belongs to the current generation, so Stop
        /// and Reconnect can close it from other threads.
        /// </summary>
        private static TcpClient m_Client;
        #endregion

        #region Public
        public static void StartLongLinkServerce()
        {
            lock (m_Lock)
            {
                // Nothing starts without a certificate and an endpoint, and a second call for the
                // certificate already running is ignored.
                if (m_Certigier == VariableParam.m_CertigierID || string.IsNullOrEmpty(VariableParam.m_CertigierID) || VariableParam.m_LongLinkServer == null)
                {
                    return;
                }
                // Stopping first ends any earlier session's loop. Monitor locks are reentrant, so
                // the nested lock does not block.
                StopLongLinkServerce();
                HelperAppSetting.SaveSetting<string>("LastLogonUser", VariableParam.m_LogonUser);
                m_Certigier = VariableParam.m_CertigierID;
                // Copying these into locals makes the thread keep this session's values even if
                // VariableParam changes later.
                int generation = m_Generation;
                string certigier = m_Certigier;
                IPEndPoint server = VariableParam.m_LongLinkServer;
                new Thread(() => Run(generation, server, certigier)) { IsBackground = true, Name = "LongLink" }.Start();
            }
        }

        public static void StopLongLinkServerce()
        {
            lock (m_Lock)
            {
                m_Generation++;
                // Clearing the certificate lets a later start with the same certificate run again.
                m_Certigier = null;
                CloseClient();
            }
        }

        /// <summary>Drops the current connection; the link then connects anew.</summary>
        public static void Reconnect()
        {
            lock (m_Lock)
            {
                CloseClient();
            }
        }

        public static void ResportSendImageFinished(uint sendIndex, long imageId)
        {
            new ReportProtocol("SendImageFinished", VariableParam.m_CertigierID, new Dictionary<string, object> { { "_sendIndex", sendIndex }, { "_imageId", imageId } }).ProtocolRun();
        }

        public static void ResportImageReaded(MsgReaded_Request request)
        {
            new ReportProtocol("MsgReaded", VariableParam.m_CertigierID, new Dictionary<string, object> { { "_receiveInfo", request._receiveInfo } }).ProtocolRun();
        }
        #endregion

        #region Link
        private static void CloseClient()
        {
            if (m_Client != null)
            {
                m_Client.Close();
                m_Client = null;
            }
        }

        private static void Run(int generation, IPEndPoint server, string certigier)
        {
            while (generation == m_Generation)
            {
                try
                {
                    using (TcpClient client = new TcpClient())
                    {
                        // Connect blocks outside the lock, so a Stop during the connect only takes
                        // effect at the check below.
                        client.Connect(server);
                        lock (m_Lock)
                        {
                            // A session stopped while connecting returns here, and leaving the
                            // using block closes the new client.
                            if (generation != m_Generation)
                            {
                                return;
                            }
                            m_Client = client;
                        }
                        StreamReader reader = new StreamReader(client.GetStream());
                        StreamWriter writer = new StreamWriter(client.GetStream()) { AutoFlush = true };
                        writer.WriteLine(new JsonObject { ["_certigierID"] = certigier }.ToJsonString());
                        string line;
                        // A null line means the server closed the connection. Closing the client
                        // from another thread also ends this loop, after which the outer loop
                        // waits and connects again.
                        while ((line = reader.ReadLine()) != null)
                        {
                            // A line that is not valid JSON throws here, which drops the
                            // connection into the retry path.
                            JsonNode notice = JsonNode.Parse(line);
                            Deployment.Current.Dispatcher.BeginInvoke(() =>
                            {
                                // Notices queued before a Stop are dropped when they run and are
                                // never acknowledged.
                                if (generation == m_Generation)
                                {
                                    HandleNotice(notice);
                                    // The lock keeps acknowledgements from interleaving. A write
                                    // to a closed connection is swallowed, leaving that notice
                                    // unacknowledged.
                                    lock (writer)
                                    {
                                        try
                                        {
                                            writer.WriteLine(new JsonObject { ["_ack"] = (long)notice["_noticeId"] }.ToJsonString());
                                        }
                                        catch (Exception)
                                        {
                                        }
                                    }
                                }
                            });
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.LoggerToFile(LOGGER_LEVEL.MINOR, "long link: {0}", ex.Message);
                }
                // Thirty waits of 100 ms make the pause, and checking the generation each time
                // lets a Stop end it within about 100 ms.
                for (int i = 0; i < 30 && generation == m_Generation; i++)
                {
                    Thread.Sleep(100);
                }
            }
        }

        private static void HandleNotice(JsonNode notice)
        {
            long imageId = (long)notice["_imageId"];
            // Type 2 marks the matching sent message as read in both view models; every other type
            // is treated as a new picture.
            if ((int)notice["_type"] == 2)
            {
                MessageContent sent = GlobalConfigInstance.SendMsgViewModel.GetAllMessageContent().FirstOrDefault(v => v.SendOrReceive && v.ImageId == imageId);
                if (sent != null)
                {
                    GlobalConfigInstance.SendMsgViewModel.SetMesssageStatus(sent.AutoId, MessageStatus.eMessageStatusReaded);
                    GlobalConfigInstance.MsgItemViewModel.SetMessageStatus(sent.AutoId, MessageStatus.eMessageStatusReaded);
                }
                return;
            }
            // A received message with this image id already exists, so a notice delivered again is
            // not added twice.
            if (GlobalConfigInstance.SendMsgViewModel.GetAllMessageContent().Any(v => !v.SendOrReceive && v.ImageId == imageId))
            {
                return;
            }
            string url = (string)notice["_imageURL"];
            // The local file is "/SendImage/" plus the last segment of the URL path, e.g.
            // ".../img/ab12.jpg?v=2" gives "/SendImage/ab12.jpg", and that path also serves as the
            // thumbnail. The message stays MESSAGE_NOSEND until its download succeeds.
            MessageContent received = new MessageContent
            {
                PhoneNumber = (string)notice["_phoneNumber"],
                SendOrReceive = false,
                CurrentStatus = MessageStatus.MESSAGE_NOSEND,
                ImageURL = url,
                ImagePath = "/SendImage/" + Path.GetFileName(new Uri(url).AbsolutePath),
                SendIndex = (uint)notice["_sendIndex"],
                ImageId = imageId,
                TextMessage = (string)notice["_textMessage"],
                SendTime = DateTime.Parse((string)notice["_sendTime"]).ToLocalTime(),
            };
            received.ThumbPath = received.ImagePath;
            GlobalConfigInstance.SendMsgViewModel.AddSendMsgContent(received);
            NewMessageCount.m_NewMsgCount.GetNewMsgCount();
            HttpTaskPool.CreateHttpTransferTask(TransferType.TRANSFER_TYPE_DOWN, url, received.ImagePath, received.AutoId, null, (sender, e) =>
            {
                // Only a completed, error-free download sets MESSAGE_SUCCESS. A cancelled or
                // failed one leaves the status unchanged.
                if (!e.Cancelled && e.Error == null)
                {
                    GlobalConfigInstance.SendMsgViewModel.SetMesssageStatus(received.AutoId, MessageStatus.MESSAGE_SUCCESS);
                    GlobalConfigInstance.MsgItemViewModel.SetMessageStatus(received.AutoId, MessageStatus.MESSAGE_SUCCESS);
                }
            });
        }
        #endregion
    }
}
