// Stands in for the app's server: accounts, verify codes, logon certificates, profiles, feedback, faces, picture messages and clubs, as JSON over HTTP.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace QuickTransferServer
{
    public class QtServer : IDisposable
    {
        #region Fields
        internal static readonly JsonSerializerOptions m_Json = new JsonSerializerOptions { IncludeFields = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        internal readonly object m_Lock = new object();
        private readonly Dictionary<string, Func<JsonNode, object>> m_Handlers;
        private readonly HttpListener m_Http = new HttpListener();
        private readonly LongLinkServer m_Link;
        private readonly List<Club> m_Clubs;
        private readonly string m_DataDir;
        private readonly string m_StateDir;
        private readonly TextWriter m_Out;
        private readonly Random m_Random = new Random();
        private ServerState m_State;
        #endregion

        #region Properties
        public string BaseUrl { get; private set; }
        public string LongLinkAddress { get { return m_Link.Address; } }
        #endregion

        #region Constructor
        public QtServer(string host, int port, int linkPort, string dataDir, string stateDir, TextWriter output)
        {
            m_DataDir = dataDir;
            m_StateDir = stateDir;
            m_Out = output;
            foreach (string dir in new[] { "", "images", "heads", "clubs" })
            {
                Directory.CreateDirectory(Path.Combine(stateDir, dir));
            }
            string stateFile = Path.Combine(stateDir, "state.json");
            m_State = File.Exists(stateFile) ? JsonSerializer.Deserialize<ServerState>(File.ReadAllText(stateFile), m_Json) : new ServerState();
            m_Clubs = JsonSerializer.Deserialize<List<Club>>(File.ReadAllText(Path.Combine(dataDir, "clubs.json")), m_Json);
            foreach (Club club in m_Clubs)
            {
                foreach (ClubPicture pic in club.Pictures)
                {
                    pic.ClubId = club.Id;
                    ImageSize(File.ReadAllBytes(FindFile(pic.File)), out pic.Width, out pic.Height);
                }
            }
            m_Handlers = new Dictionary<string, Func<JsonNode, object>>
            {
                { "Logon", Logon }, { "GetVerifyCode", GetVerifyCode }, { "VerifyCode", VerifyCode },
                { "SetPassword", SetPassword }, { "GetPassword", GetPassword }, { "GetUserInfo", GetUserInfo },
                { "SetAccount", SetAccount }, { "Feedback", Feedback }, { "FaceList", FaceList },
                { "PreSendImage", PreSendImage }, { "SendImageFinished", SendImageFinished }, { "MsgReaded", MsgReaded },
                { "ClubGetIntro", ClubGetIntro }, { "ClubGetDetail", ClubGetDetail }, { "ClubGetPicDetail", ClubGetPicDetail },
                { "ClubSetPicCount", ClubSetPicCount }, { "ClubSearch", ClubSearch }, { "ClubUploadPic", ClubUploadPic },
            };
            BaseUrl = "http://" + host + ":" + port + "/";
            m_Link = new LongLinkServer(this, host, linkPort);
            m_Http.Prefixes.Add(BaseUrl);
            if (host == "127.0.0.1")
            {
                m_Http.Prefixes.Add("http://localhost:" + port + "/");
            }
            m_Http.Start();
            Task.Run(AcceptLoop);
        }
        #endregion

        #region HTTP
        public void Dispose()
        {
            m_Http.Close();
            m_Link.Stop();
        }

        private async Task AcceptLoop()
        {
            while (m_Http.IsListening)
            {
                HttpListenerContext ctx;
                try
                {
                    ctx = await m_Http.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                _ = Task.Run(() => Serve(ctx));
            }
        }

        private void Serve(HttpListenerContext ctx)
        {
            try
            {
                string name = ctx.Request.Url.AbsolutePath.Trim('/');
                byte[] body;
                using (MemoryStream ms = new MemoryStream())
                {
                    ctx.Request.InputStream.CopyTo(ms);
                    body = ms.ToArray();
                }
                if (name.StartsWith("files/"))
                {
                    ServeFile(ctx, Path.GetFileName(name), body);
                    return;
                }
                Func<JsonNode, object> handler;
                if (ctx.Request.HttpMethod != "POST" || !m_Handlers.TryGetValue(name, out handler))
                {
                    Reply(ctx, 404, "text/plain", Encoding.UTF8.GetBytes("not found"));
                    return;
                }
                object resp;
                lock (m_Lock)
                {
                    resp = handler(JsonNode.Parse(body) ?? new JsonObject());
                    Save();
                }
                Reply(ctx, 200, "application/json", JsonSerializer.SerializeToUtf8Bytes(resp, m_Json));
            }
            catch (Exception ex)
            {
                m_Out.WriteLine("error: " + ex.Message);
                try
                {
                    Reply(ctx, 500, "text/plain", Encoding.UTF8.GetBytes(ex.Message));
                }
                catch (Exception)
                {
                }
            }
        }

        private void ServeFile(HttpListenerContext ctx, string file, byte[] body)
        {
            if (ctx.Request.HttpMethod != "GET")
            {
                lock (m_Lock)
                {
                    MessageRecord msg = m_State.Messages.Values.FirstOrDefault(m => m.File == file);
                    if (msg == null || body.Length == 0)
                    {
                        Reply(ctx, 404, "text/plain", new byte[0]);
                        return;
                    }
                    File.WriteAllBytes(Path.Combine(m_StateDir, "images", file), body);
                    msg.Uploaded = true;
                    Deliver(msg);
                    Save();
                }
                Reply(ctx, 200, "text/plain", Encoding.UTF8.GetBytes("ok"));
                return;
            }
            string path = FindFile(file);
            if (path == null)
            {
                Reply(ctx, 404, "text/plain", new byte[0]);
                return;
            }
            Reply(ctx, 200, file.EndsWith(".png") ? "image/png" : "image/jpeg", File.ReadAllBytes(path));
        }

        private static void Reply(HttpListenerContext ctx, int status, string type, byte[] data)
        {
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = type;
            ctx.Response.ContentLength64 = data.Length;
            // One request a connection: HttpListener drops a kept-alive connection after 15 s idle, which can cut off
            // a request that the client sends on it just then.
            ctx.Response.KeepAlive = false;
            ctx.Response.OutputStream.Write(data, 0, data.Length);
            ctx.Response.Close();
        }

        private string FindFile(string file)
        {
            foreach (string dir in new[] { Path.Combine(m_StateDir, "images"), Path.Combine(m_StateDir, "heads"), Path.Combine(m_StateDir, "clubs"), Path.Combine(m_DataDir, "clubs"), Path.Combine(m_DataDir, "faces") })
            {
                if (File.Exists(Path.Combine(dir, file)))
                {
                    return Path.Combine(dir, file);
                }
            }
            return null;
        }

        internal void Save()
        {
            string file = Path.Combine(m_StateDir, "state.json");
            File.WriteAllText(file + ".tmp", JsonSerializer.Serialize(m_State, m_Json));
            File.Move(file + ".tmp", file, true);
        }
        #endregion

        #region Helpers
        private static string Str(JsonNode req, string key)
        {
            JsonNode node = req[key];
            return node == null ? null : node.ToString();
        }

        private static long Num(JsonNode req, string key)
        {
            long value;
            return long.TryParse(Str(req, key), out value) ? value : 0;
        }

        private static object Result(int code, string message)
        {
            return new { _ResualtCode = code, _message = message };
        }

        /// <summary>Digits only ('+' becomes "00"); the Chinese prefix 0086 / 86 is dropped, as the app sends +86 numbers bare.</summary>
        internal static string Norm(string phone)
        {
            string digits = new string((phone ?? "").Replace("+", "00").Where(char.IsDigit).ToArray());
            if (digits.StartsWith("0086"))
            {
                return digits.Substring(4);
            }
            return digits.StartsWith("86") && digits.Length == 13 ? digits.Substring(2) : digits;
        }

        private Account Find(string phone)
        {
            Account account;
            return m_State.Accounts.TryGetValue(Norm(phone), out account) ? account : null;
        }

        internal Account FindByCert(string cert)
        {
            return string.IsNullOrEmpty(cert) ? null : m_State.Accounts.Values.FirstOrDefault(a => a.Certs.Contains(cert));
        }

        private Account User(JsonNode req)
        {
            return FindByCert(Str(req, "_certigierID"));
        }

        private void Sms(string phone, string text)
        {
            m_Out.WriteLine("SMS to " + phone + ": " + text);
            m_Out.Flush();
        }

        private bool CodeAllowed(Account account)
        {
            account.CodeRequests.RemoveAll(t => DateTime.UtcNow - t > TimeSpan.FromHours(1));
            if (account.CodeRequests.Count >= 5)
            {
                return false;
            }
            account.CodeRequests.Add(DateTime.UtcNow);
            return true;
        }

        private string Url(string file)
        {
            return string.IsNullOrEmpty(file) ? "" : BaseUrl + "files/" + file;
        }

        private void Notify(string phone, JsonObject notice)
        {
            Account account = Find(phone);
            if (account == null)
            {
                return;
            }
            notice["_noticeId"] = m_State.NextNoticeId++;
            account.Notices.Add(notice);
            m_Link.Send(account.Phone, notice);
        }

        private void Deliver(MessageRecord msg)
        {
            foreach (string phone in msg.Receivers)
            {
                Account receiver = Find(phone);
                if (receiver != null && receiver.Registered && !msg.DeliveredTo.Contains(phone))
                {
                    msg.DeliveredTo.Add(phone);
                    Notify(phone, new JsonObject
                    {
                        ["_type"] = 1, ["_imageId"] = msg.Id, ["_sendIndex"] = msg.SendIndex, ["_phoneNumber"] = msg.Sender,
                        ["_textMessage"] = msg.Text, ["_imageURL"] = Url(msg.File), ["_sendTime"] = msg.Time.ToString("o"),
                    });
                }
            }
        }

        internal static bool ImageSize(byte[] b, out int width, out int height)
        {
            width = height = 0;
            if (b.Length > 24 && b[0] == 0x89 && b[1] == (byte)'P')
            {
                width = (b[16] << 24) | (b[17] << 16) | (b[18] << 8) | b[19];
                height = (b[20] << 24) | (b[21] << 16) | (b[22] << 8) | b[23];
                return width > 0 && height > 0;
            }
            for (int i = 2; b.Length > 4 && b[0] == 0xFF && b[1] == 0xD8 && i + 9 < b.Length;)
            {
                int marker = b[i + 1];
                if (b[i] != 0xFF || marker == 0xFF)
                {
                    i++;
                }
                else if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                {
                    height = (b[i + 5] << 8) | b[i + 6];
                    width = (b[i + 7] << 8) | b[i + 8];
                    return width > 0 && height > 0;
                }
                else
                {
                    i += 2 + ((b[i + 2] << 8) | b[i + 3]);
                }
            }
            return false;
        }
        #endregion

        #region Accounts
        private object Logon(JsonNode req)
        {
            Account account = Find(Str(req, "_phoneNumber"));
            if (account == null || !account.Registered)
            {
                return Result(1, "not registered");
            }
            if (account.Password != Str(req, "_password"))
            {
                return Result(2, "wrong password");
            }
            string cert = Guid.NewGuid().ToString("N");
            account.Certs.Add(cert);
            account.Certs.RemoveRange(0, Math.Max(0, account.Certs.Count - 8));
            return new
            {
                _ResualtCode = 0, _message = "ok",
                _logonValue = new { _registerInfo = new { _ResualtCode = 1, _certigierID = cert, _longLinkAddress = m_Link.Address } },
            };
        }

        private object GetVerifyCode(JsonNode req)
        {
            string phone = Norm(Str(req, "_phoneNumber"));
            if (phone.Length < 5)
            {
                return Result(1, "bad number");
            }
            Account account = Find(phone);
            if (account == null)
            {
                account = m_State.Accounts[phone] = new Account { Phone = phone, AutoId = m_State.NextAccountId++ };
            }
            if (!CodeAllowed(account))
            {
                return Result(2, "too many requests");
            }
            account.VerifyCode = m_Random.Next(0, 1000000).ToString("000000");
            account.VerifyTime = DateTime.UtcNow;
            account.Verified = false;
            Sms(phone, "your verify code is " + account.VerifyCode);
            return Result(0, "ok");
        }

        private object VerifyCode(JsonNode req)
        {
            Account account = Find(Str(req, "_phoneNumber"));
            if (account == null || account.VerifyCode == null || account.VerifyCode != Str(req, "_verifyCode") || DateTime.UtcNow - account.VerifyTime > TimeSpan.FromMinutes(10))
            {
                return Result(1, "bad verify code");
            }
            account.VerifyCode = null;
            account.Verified = true;
            return Result(0, "ok");
        }

        private object SetPassword(JsonNode req)
        {
            Account account = Find(Str(req, "_phoneNumber"));
            string password = Str(req, "_password");
            if (account == null || !account.Verified || string.IsNullOrEmpty(password))
            {
                return Result(1, "not verified");
            }
            account.Password = password;
            account.Registered = true;
            account.Verified = false;
            foreach (MessageRecord msg in m_State.Messages.Values.Where(m => m.Uploaded && m.Receivers.Contains(account.Phone)))
            {
                Deliver(msg);
            }
            return Result(0, "ok");
        }

        private object GetPassword(JsonNode req)
        {
            Account account = Find(Str(req, "_phoneNumber"));
            if (account == null || !account.Registered)
            {
                return Result(1, "not registered");
            }
            if (!CodeAllowed(account))
            {
                return Result(2, "too many requests");
            }
            Sms(account.Phone, "your QuickTransfer password is " + account.Password);
            return Result(0, "ok");
        }

        private object GetUserInfo(JsonNode req)
        {
            Account account = User(req);
            if (account == null)
            {
                return Result(1, "certigier error");
            }
            return new { _ResualtCode = 0, _message = "ok", _accountId = account.AutoId, _nikename = account.NickName ?? "", _headIcon = Url(account.HeadIcon) };
        }

        private object SetAccount(JsonNode req)
        {
            Account account = User(req);
            if (account == null)
            {
                return Result(1, "certigier error");
            }
            if (Str(req, "_nickName") != null)
            {
                account.NickName = Str(req, "_nickName");
            }
            string data = Str(req, "_headIconData");
            if (!string.IsNullOrEmpty(data))
            {
                byte[] bytes = Convert.FromBase64String(data);
                string old = account.HeadIcon == null ? null : Path.Combine(m_StateDir, "heads", account.HeadIcon);
                if (old == null || !File.Exists(old) || !File.ReadAllBytes(old).SequenceEqual(bytes))
                {
                    account.HeadIcon = "head_" + account.AutoId + "_" + DateTime.UtcNow.Ticks + (Path.GetExtension(Str(req, "_headIconName")) == ".png" ? ".png" : ".jpg");
                    File.WriteAllBytes(Path.Combine(m_StateDir, "heads", account.HeadIcon), bytes);
                    if (old != null)
                    {
                        File.Delete(old);
                    }
                }
            }
            return new { _ResualtCode = 0, _message = "ok", _headIcon = Url(account.HeadIcon) };
        }

        private object Feedback(JsonNode req)
        {
            Account account = User(req);
            if (account == null)
            {
                return Result(1, "certigier error");
            }
            File.AppendAllText(Path.Combine(m_StateDir, "feedback.txt"), DateTime.UtcNow.ToString("u") + " " + account.Phone + ": " + (Str(req, "_feedback") ?? "").Replace("\n", " ") + Environment.NewLine);
            return Result(0, "ok");
        }

        private object FaceList(JsonNode req)
        {
            if (User(req) == null)
            {
                return Result(1, "certigier error");
            }
            var faces = Directory.GetFiles(Path.Combine(m_DataDir, "faces"), "face_*").Select(Path.GetFileName).OrderBy(f => f.Length).ThenBy(f => f)
                .Select(f => new { _faceId = int.Parse(Path.GetFileNameWithoutExtension(f).Substring(5)), _faceName = f, _thumbURL = Url("facethumb_" + f.Substring(5)), _imageURL = Url(f) });
            return new { _ResualtCode = 0, _message = "ok", _faceList = faces.ToList() };
        }
        #endregion

        #region Messages
        private object PreSendImage(JsonNode req)
        {
            Account sender = User(req);
            if (sender == null)
            {
                return Result(1, "certigier error");
            }
            uint sendIndex = (uint)Num(req, "_sendIndex");
            string imageName = Str(req, "_imageName") ?? "";
            MessageRecord msg = m_State.Messages.Values.FirstOrDefault(m => m.Sender == sender.Phone && m.SendIndex == sendIndex && m.ImageName == imageName);
            if (msg == null)
            {
                List<string> receivers = (Str(req, "_receivers") ?? "").Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries).Select(Norm).Where(p => p.Length > 0).Distinct().ToList();
                if (receivers.Count == 0)
                {
                    return Result(-1, "no receivers");
                }
                string ext = Path.GetExtension(imageName).ToLowerInvariant() == ".png" ? ".png" : ".jpg";
                long id = m_State.NextMessageId++;
                msg = m_State.Messages[id] = new MessageRecord
                {
                    Id = id, Sender = sender.Phone, SendIndex = sendIndex, ImageName = imageName, Receivers = receivers, Text = Str(req, "_textMessage") ?? "",
                    File = "img_" + id + ext, PictureId = Num(req, "_pictureId"), Time = DateTime.UtcNow,
                };
            }
            var infos = msg.Receivers.Select(p =>
            {
                Account a = Find(p);
                bool registered = a != null && a.Registered;
                return new
                {
                    _registerInfo = registered ? 1 : 0, _phoneNumber = p,
                    _messageURL = sender.Phone + " sent you a picture with QuickTransfer: " + Url(msg.File),
                };
            });
            return new { _ResualtCode = 0, _message = "ok", receiverInfo = infos.ToList(), _imageId = msg.Id, _uploadURL = Url(msg.File), _sendIndex = msg.SendIndex };
        }

        private object SendImageFinished(JsonNode req)
        {
            Account sender = User(req);
            MessageRecord msg;
            if (sender == null || !m_State.Messages.TryGetValue(Num(req, "_imageId"), out msg) || msg.Sender != sender.Phone)
            {
                return Result(1, "unknown message");
            }
            if (msg.Uploaded)
            {
                Deliver(msg);
            }
            return Result(0, "ok");
        }

        private object MsgReaded(JsonNode req)
        {
            Account reader = User(req);
            if (reader == null)
            {
                return Result(1, "certigier error");
            }
            foreach (JsonNode item in (req["_receiveInfo"] as JsonArray) ?? new JsonArray())
            {
                MessageRecord msg;
                if (m_State.Messages.TryGetValue(Num(item, "_imageId"), out msg) && msg.Receivers.Contains(reader.Phone))
                {
                    Notify(msg.Sender, new JsonObject { ["_type"] = 2, ["_imageId"] = msg.Id, ["_sendIndex"] = msg.SendIndex, ["_phoneNumber"] = reader.Phone });
                }
            }
            return Result(0, "ok");
        }
        #endregion

        #region Clubs
        private IEnumerable<ClubPicture> AllPictures()
        {
            return m_Clubs.SelectMany(c => c.Pictures).Concat(m_State.Uploads);
        }

        private PictureCounter Counter(long pictureId)
        {
            PictureCounter counter;
            if (!m_State.Counters.TryGetValue(pictureId, out counter))
            {
                counter = m_State.Counters[pictureId] = new PictureCounter();
            }
            return counter;
        }

        private object Page(IEnumerable<ClubPicture> pictures, JsonNode req, out int haveNext, out int nextPos)
        {
            int start = (int)Num(req, "_startPos");
            int size = Math.Max(1, (int)Num(req, "_pageSize"));
            List<ClubPicture> all = pictures.ToList();
            haveNext = start + size < all.Count ? 0 : 1;
            nextPos = start + size;
            if (all.Count == 0 && start == 0)
            {
                return null;
            }
            return all.Skip(start).Take(size).Select(p => new { _pictureId = p.Id, _pictureName = p.Name ?? p.File, _pictureImageURL = Url(p.File), _pictureWidth = p.Width, _pictureHeigh = p.Height }).ToList();
        }

        private object ClubGetIntro(JsonNode req)
        {
            return new { _ResualtCode = 0, _message = "ok", _clubInfoValue = m_Clubs.Select(c => new { _clubId = c.Id, _clubName = c.Name, _clubValiable = c.Valiable }).ToList() };
        }

        private object ClubGetDetail(JsonNode req)
        {
            Club club = m_Clubs.FirstOrDefault(c => c.Id == Num(req, "_clubId"));
            if (club == null)
            {
                return Result(-1, "no such club");
            }
            IEnumerable<ClubPicture> pictures = AllPictures().Where(p => p.ClubId == club.Id);
            pictures = Num(req, "_sort") == 2
                ? pictures.OrderByDescending(p => { PictureCounter c = Counter(p.Id); return c.Likes * 3 + c.Resends * 2 + c.Views; }).ThenByDescending(p => p.Time)
                : pictures.OrderByDescending(p => p.Time);
            int haveNext, nextPos;
            object list = Page(pictures, req, out haveNext, out nextPos);
            object adv = club.BannerType < 0 ? null : new { _advId = club.Id, _advName = club.BannerName, _advImageURL = Url(club.BannerFile), _ResualtCode = club.BannerType, _advExtrenInfo = club.BannerInfo ?? "" };
            return new
            {
                _ResualtCode = 0, _message = "ok",
                _clubDetailValue = new { _clubAdvInfo = adv, _clubInfo = new { _clubDetialList = list ?? new object[0], _haveNextItem = haveNext, _nextPos = nextPos } },
            };
        }

        private object ClubGetPicDetail(JsonNode req)
        {
            ClubPicture pic = AllPictures().FirstOrDefault(p => p.Id == Num(req, "_pictureId"));
            if (pic == null)
            {
                return Result(-1, "no such picture");
            }
            Account user = User(req);
            PictureCounter counter = Counter(pic.Id);
            counter.Views++;
            return new
            {
                _ResualtCode = 0, _message = "ok", _scanCount = counter.Views, _likeCount = counter.Likes, _tranCount = counter.Resends,
                _clubId = pic.AccountId, _phoneNumber = pic.Phone, _pictureContent = Convert.ToBase64String(Encoding.UTF8.GetBytes(pic.Text ?? "")),
                _hasLike = user != null && counter.LikedBy.Contains(user.Phone) ? 1 : 0, _imageURL = Url(pic.File),
            };
        }

        private object ClubSetPicCount(JsonNode req)
        {
            Account user = User(req);
            ClubPicture pic = AllPictures().FirstOrDefault(p => p.Id == Num(req, "_pictureId"));
            if (user == null || pic == null)
            {
                return Result(1, "certigier error");
            }
            PictureCounter counter = Counter(pic.Id);
            switch (Num(req, "_counterType"))
            {
                case 1:
                    if (!counter.LikedBy.Contains(user.Phone))
                    {
                        counter.LikedBy.Add(user.Phone);
                        counter.Likes++;
                    }
                    break;
                case 2:
                    counter.Views++;
                    break;
                case 3:
                    counter.Resends++;
                    break;
                default:
                    return Result(-1, "bad counter");
            }
            return Result(0, "ok");
        }

        private object ClubSearch(JsonNode req)
        {
            string text = (Str(req, "_searchText") ?? "").Trim();
            long type = Num(req, "_searchType");
            IEnumerable<ClubPicture> found = AllPictures().Where(p =>
                type == 1 ? p.AccountId.ToString() == text
                : type == 2 ? Norm(text).Length > 0 && (p.Phone ?? "").Contains(Norm(text))
                : text.Length > 0 && ((p.Text ?? "") + " " + p.Name).IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0).OrderByDescending(p => p.Time);
            int haveNext, nextPos;
            object list = Page(found, req, out haveNext, out nextPos);
            return new { _ResualtCode = 0, _message = "ok", _clubDetialList = list, _haveNextItem = haveNext, _nextPos = nextPos };
        }

        private object ClubUploadPic(JsonNode req)
        {
            Account user = User(req);
            if (user == null)
            {
                return Result(1, "certigier error");
            }
            Club club = m_Clubs.FirstOrDefault(c => c.Id == Num(req, "_clubId"));
            byte[] data = Convert.FromBase64String(Str(req, "_imageData") ?? "");
            ClubPicture pic = new ClubPicture { ClubId = club == null ? 0 : club.Id, Name = Str(req, "_fileName"), Text = Str(req, "_pictureContent"), Phone = user.Phone, AccountId = user.AutoId, Time = DateTime.UtcNow };
            if (club == null || !ImageSize(data, out pic.Width, out pic.Height))
            {
                return Result(-1, "bad picture");
            }
            pic.Id = m_State.NextPictureId++;
            pic.File = "pic_" + pic.Id + (data[0] == 0x89 ? ".png" : ".jpg");
            File.WriteAllBytes(Path.Combine(m_StateDir, "clubs", pic.File), data);
            m_State.Uploads.Add(pic);
            return new { _ResualtCode = 0, _message = "ok", _pictureId = pic.Id };
        }
        #endregion
    }
}
