using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Windows.Threading;
using QuickTransferLibV2.Configs;
using QuickTransferLibV2.Internet;
using QuickTransferLibV2.Procedure;
using QuickTransferLibV2.Protocol;
using QuickTransferServer;

namespace QuickTransferTests
{
    /// <summary>
    /// Starts the server replacement in-process on a free loopback port and drives the library's protocols against it.
    /// </summary>
    [Collection("Dispatcher")]
    public class ServerTests : IDisposable
    {
        #region Fields
        private readonly StringWriter m_Output = new StringWriter();
        private readonly string m_State = Path.Combine(Path.GetTempPath(), "qt-state-" + Guid.NewGuid().ToString("N"));
        private readonly QtServer m_Server;
        #endregion

        #region Setup
        public ServerTests()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string data = Path.Combine(AppContext.BaseDirectory, "data");
            for (DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory); !File.Exists(Path.Combine(data, "clubs.json")) && dir != null; dir = dir.Parent)
            {
                data = Path.Combine(dir.FullName, "stubs", "Server", "data");
            }
            m_Server = new QtServer("127.0.0.1", port, 0, data, m_State, TextWriter.Synchronized(m_Output));
            Environment.SetEnvironmentVariable("QT_SERVER", m_Server.BaseUrl);
        }

        public void Dispose()
        {
            foreach (string file in new[] { "qt-test-send.jpg", "qt-test-upload.jpg", "/QtTest/received.jpg" })
            {
                if (GlobalConfigInstance.m_IsolatedStorage.FileExists(file))
                {
                    GlobalConfigInstance.m_IsolatedStorage.DeleteFile(file);
                }
            }
            m_Server.Dispose();
            Directory.Delete(m_State, true);
        }

        private static T Run<T>(Func<ProtocolCallback<T>, ProtocolBase<T>> create) where T : ResponseBase
        {
            T result = null;
            Exception error = null;
            bool done = false;
            create((resp, ex, text) => { result = resp; error = ex; done = true; }).ProtocolRun();
            for (DateTime end = DateTime.UtcNow.AddSeconds(20); !done && DateTime.UtcNow < end;)
            {
                Dispatcher.Current.PumpFor(TimeSpan.FromMilliseconds(20));
            }
            Assert.True(done, "no callback");
            Assert.Null(error);
            Assert.NotNull(result);
            return result;
        }

        private string LastCode(string phone)
        {
            MatchCollection found = Regex.Matches(m_Output.ToString(), "SMS to " + phone + ": your verify code is (\\d{6})");
            Assert.NotEmpty(found);
            return found[found.Count - 1].Groups[1].Value;
        }

        private string Register(string phone, string password)
        {
            Assert.Equal(0, Run<GetVerifyCode_Response>(cb => new GetVerifyCodeProtocol(phone, 1, cb))._ResualtCode);
            Assert.Equal(0, Run<VerifyCode_Response>(cb => new VerifyCodeProtocol(phone, LastCode(phone), cb))._ResualtCode);
            Assert.Equal(0, Run<SetPassword_Response>(cb => new SetPasswordProtocol(phone, password, cb))._ResualtCode);
            Logon_Response logon = Run<Logon_Response>(cb => new LogonProtocol(phone, password, 1, cb));
            Assert.Equal(0, logon._ResualtCode);
            Assert.Equal(1, logon._logonValue._registerInfo._ResualtCode);
            return logon._logonValue._registerInfo._certigierID;
        }

        private static void WriteIsolatedFile(string path, byte[] data)
        {
            using (Stream file = GlobalConfigInstance.m_IsolatedStorage.OpenFile(path, FileMode.Create))
            {
                file.Write(data, 0, data.Length);
            }
        }

        private static void Transfer(TransferType type, string url, string path, ProgressChangedEventHandler progress)
        {
            RunWorkerCompletedEventArgs result = null;
            HttpTaskPool.CreateHttpTransferTask(type, url, path, 4242, progress, (s, e) => result = e);
            for (DateTime end = DateTime.UtcNow.AddSeconds(20); result == null && DateTime.UtcNow < end;)
            {
                Dispatcher.Current.PumpFor(TimeSpan.FromMilliseconds(20));
            }
            Assert.NotNull(result);
            Assert.False(result.Cancelled);
            Assert.Null(result.Error);
        }

        private static StreamReader OpenLink(string address, string cert, out StreamWriter writer)
        {
            TcpClient client = new TcpClient();
            client.Connect(IPEndPoint.Parse(address));
            writer = new StreamWriter(client.GetStream()) { AutoFlush = true };
            writer.WriteLine(new JsonObject { ["_certigierID"] = cert }.ToJsonString());
            client.GetStream().ReadTimeout = 10000;
            return new StreamReader(client.GetStream());
        }
        #endregion

        #region Tests
        [Fact]
        public void RegistrationVerifyCodePasswordAndLogon()
        {
            Assert.Equal(1, Run<Logon_Response>(cb => new LogonProtocol("13800000001", "secret1", 1, cb))._ResualtCode);
            Assert.Equal(0, Run<GetVerifyCode_Response>(cb => new GetVerifyCodeProtocol("13800000001", 1, cb))._ResualtCode);
            Assert.Equal(1, Run<VerifyCode_Response>(cb => new VerifyCodeProtocol("13800000001", "wrong", cb))._ResualtCode);
            Assert.Equal(1, Run<SetPassword_Response>(cb => new SetPasswordProtocol("13800000001", "secret1", cb))._ResualtCode);
            Assert.Equal(0, Run<VerifyCode_Response>(cb => new VerifyCodeProtocol("13800000001", LastCode("13800000001"), cb))._ResualtCode);
            Assert.Equal(0, Run<SetPassword_Response>(cb => new SetPasswordProtocol("13800000001", "secret1", cb))._ResualtCode);

            Logon_Response logon = Run<Logon_Response>(cb => new LogonProtocol("+86 138 0000 0001", "secret1", 1, cb));
            Assert.Equal(0, logon._ResualtCode);
            Assert.Equal(1, logon._logonValue._registerInfo._ResualtCode);
            Assert.False(string.IsNullOrEmpty(logon._logonValue._registerInfo._certigierID));
            Assert.Equal(m_Server.LongLinkAddress, logon._logonValue._registerInfo._longLinkAddress);
            Assert.Equal(2, Run<Logon_Response>(cb => new LogonProtocol("13800000001", "wrong", 1, cb))._ResualtCode);

            Assert.Equal(0, Run<GetPassword_Response>(cb => new GetPasswordProtocol("13800000001", cb))._ResualtCode);
            Assert.Contains("SMS to 13800000001: your QuickTransfer password is secret1", m_Output.ToString());
            Assert.Equal(1, Run<GetPassword_Response>(cb => new GetPasswordProtocol("13700000000", cb))._ResualtCode);
            int[] codes = Enumerable.Range(0, 4).Select(i => Run<GetVerifyCode_Response>(cb => new GetVerifyCodeProtocol("13800000001", 1, cb))._ResualtCode).ToArray();
            Assert.Equal(new[] { 0, 0, 0, 2 }, codes);

            string cert = logon._logonValue._registerInfo._certigierID;
            Assert.Equal("ok", Run<SetAccount_Response>(cb => new SetAccountProtocol(cert, 0, "Nick", null, cb))._message);
            GetUserInfo_Response info = Run<GetUserInfo_Response>(cb => new GetUserInfoProtocol(cert, cb));
            Assert.Equal("Nick", info._nikename);
            Assert.Equal(1, Run<GetUserInfo_Response>(cb => new GetUserInfoProtocol("bad", cb))._ResualtCode);
            Assert.Equal(0, Run<Feedback_Response>(cb => new FeedbackProtocol(cert, "nice app", cb))._ResualtCode);
            Assert.Contains("13800000001: nice app", File.ReadAllText(Path.Combine(m_State, "feedback.txt")));
        }

        [Fact]
        public void PreSendToRegisteredAndUnregisteredReceivers()
        {
            string sender = Register("13800000011", "pass11");
            string receiver = Register("13800000012", "pass12");
            PreSendImage_Response resp = Run<PreSendImage_Response>(cb => new PreSendImageProtocol(sender, 0, "13800000012,13900000099", "hello", "/SendImage/abc.jpg", 7, cb));
            Assert.Equal(0, resp._ResualtCode);
            Assert.Equal(2, resp.receiverInfo.Count);
            Assert.Equal(REGISTERINFO_CODE.USER_REGISTERED, resp.receiverInfo.Single(r => r._phoneNumber == "13800000012")._registerInfo);
            ReceiverInfo invited = resp.receiverInfo.Single(r => r._phoneNumber == "13900000099");
            Assert.Equal(REGISTERINFO_CODE.USER_NOT_REGISTER, invited._registerInfo);
            Assert.Contains(resp._uploadURL, invited._messageURL);
            Assert.Equal(resp._imageId, Run<PreSendImage_Response>(cb => new PreSendImageProtocol(sender, 0, "13800000012,13900000099", "hello", "abc.jpg", 7, cb))._imageId);
            Assert.Equal(1, Run<PreSendImage_Response>(cb => new PreSendImageProtocol("bad", 0, "13800000012", "x", "a.jpg", 8, cb))._ResualtCode);

            StreamWriter receiverAck, senderAck;
            StreamReader receiverLink = OpenLink(m_Server.LongLinkAddress, receiver, out receiverAck);
            StreamReader senderLink = OpenLink(m_Server.LongLinkAddress, sender, out senderAck);
            byte[] picture = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "data", "clubs", "pic_1.jpg"));
            WriteIsolatedFile("qt-test-send.jpg", picture);
            int lastPercent = -1;
            Transfer(TransferType.TRANSFER_TYPE_UPDATE, resp._uploadURL, "qt-test-send.jpg", (s, e) => lastPercent = e.ProgressPercentage);
            Assert.Equal(100, lastPercent);
            JsonNode notice = JsonNode.Parse(receiverLink.ReadLine());
            Assert.Equal(1, (int)notice["_type"]);
            Assert.Equal(resp._imageId, (long)notice["_imageId"]);
            Assert.Equal("13800000011", (string)notice["_phoneNumber"]);
            Assert.Equal("hello", (string)notice["_textMessage"]);
            receiverAck.WriteLine(new JsonObject { ["_ack"] = (long)notice["_noticeId"] }.ToJsonString());
            Transfer(TransferType.TRANSFER_TYPE_DOWN, (string)notice["_imageURL"], "/QtTest/received.jpg", null);
            using (Stream received = GlobalConfigInstance.m_IsolatedStorage.OpenFile("/QtTest/received.jpg", FileMode.Open))
            using (MemoryStream ms = new MemoryStream())
            {
                received.CopyTo(ms);
                Assert.Equal(picture, ms.ToArray());
            }

            VariableParam.m_CertigierID = receiver;
            LongLinkProcedure.ResportImageReaded(new MsgReaded_Request(new[] { new ReceiveInfo(7, resp._imageId, "13800000011") }));
            JsonNode receipt = JsonNode.Parse(senderLink.ReadLine());
            Assert.Equal(2, (int)receipt["_type"]);
            Assert.Equal(resp._imageId, (long)receipt["_imageId"]);
            Assert.Equal("13800000012", (string)receipt["_phoneNumber"]);
        }

        [Fact]
        public void ClubDetailPagingUploadAndSearch()
        {
            ClubGetIntro_Response intro = Run<ClubGetIntro_Response>(cb => new ClubGetIntroProtocol("", 1, cb));
            Assert.True(intro._clubInfoValue.Count >= 3);
            long clubId = intro._clubInfoValue[0]._clubId;
            ClubGetDetail_Response first = Run<ClubGetDetail_Response>(cb => new ClubGetDetailProtocol("", clubId, 3, 1, 1, 2, 0, cb));
            Assert.Equal("ok", first._message);
            Assert.NotNull(first._clubDetailValue._clubAdvInfo);
            Assert.Equal(2, first._clubDetailValue._clubInfo._clubDetialList.Count);
            Assert.Equal(0, first._clubDetailValue._clubInfo._haveNextItem);
            Assert.All(first._clubDetailValue._clubInfo._clubDetialList, p => Assert.True(p._pictureWidth > 0 && p._pictureHeigh > 0));
            ClubGetDetail_Response second = Run<ClubGetDetail_Response>(cb => new ClubGetDetailProtocol("", clubId, 3, 1, 1, 2, first._clubDetailValue._clubInfo._nextPos, cb));
            Assert.Single(second._clubDetailValue._clubInfo._clubDetialList);
            Assert.Equal(1, second._clubDetailValue._clubInfo._haveNextItem);

            string cert = Register("13800000021", "pass21");
            WriteIsolatedFile("qt-test-upload.jpg", File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "data", "clubs", "pic_2.jpg")));
            ClubUploadPic_Response upload = Run<ClubUploadPic_Response>(cb => new ClubUploadPicProtocol(cert, clubId, "zebra crossing", "qt-test-upload.jpg", "qt-test-upload.jpg", cb));
            Assert.Equal("ok", upload._message);
            ClubGetDetail_Response newest = Run<ClubGetDetail_Response>(cb => new ClubGetDetailProtocol(cert, clubId, 3, 1, 1, 20, 0, cb));
            Assert.Equal(upload._pictureId, newest._clubDetailValue._clubInfo._clubDetialList[0]._pictureId);

            Assert.Equal("ok", Run<ClubSetPicCount_Response>(cb => new ClubSetPicCountProtocol(cert, upload._pictureId, 1, cb))._message);
            ClubGetPicDetail_Response detail = Run<ClubGetPicDetail_Response>(cb => new ClubGetPicDetailProtocol(cert, upload._pictureId, 1, cb));
            Assert.Equal(1, detail._likeCount);
            Assert.Equal(1, detail._hasLike);
            Assert.Equal("13800000021", detail._phoneNumber);
            Assert.Equal("zebra crossing", System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(detail._pictureContent)));

            ClubSearch_Response byText = Run<ClubSearch_Response>(cb => new ClubSearchProtocol(cert, "ZEBRA", 3, 1, 20, 0, cb));
            Assert.Equal(upload._pictureId, byText._clubDetialList.Single()._pictureId);
            Assert.Single(Run<ClubSearch_Response>(cb => new ClubSearchProtocol(cert, detail._clubId.ToString(), 1, 1, 20, 0, cb))._clubDetialList);
            Assert.Null(Run<ClubSearch_Response>(cb => new ClubSearchProtocol(cert, "nothing-like-this", 3, 1, 20, 0, cb))._clubDetialList);
        }
        #endregion
    }
}
