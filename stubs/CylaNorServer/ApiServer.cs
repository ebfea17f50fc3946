// Stand-in for the vendor's web API (sign-in, billing and boards), a server that can't be had.
// It answers every call CylaNor's Module_Main makes, from state kept in memory and seeded from
// data.json beside it. It is a billing stand-in: a payment request is only kept as pending and
// never moves a member's expiry. Mail is not sent: codes and new passwords go to its console.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;
using Newtonsoft.Json.Linq;

namespace CylaNorServer
{
    public class ApiServer
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly JObject data;
        private readonly Random random = new Random();
        private readonly Dictionary<string, string> tokens = new Dictionary<string, string>();        // token → m_idx
        private readonly Dictionary<string, string> lastTokens = new Dictionary<string, string>();    // m_idx → newest token
        private readonly Dictionary<string, string> mailCodes = new Dictionary<string, string>();     // email → code
        private readonly HashSet<string> confirmedMails = new HashSet<string>();
        private readonly string folder;
        private readonly byte[] blankPng;

        public ApiServer(int port, string dataPath)
        {
            data = JObject.Parse(File.ReadAllText(dataPath));
            folder = Path.GetDirectoryName(dataPath);
            blankPng = File.ReadAllBytes(Path.Combine(folder, "blank.png"));
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        }

        public void Start()
        {
            listener.Start();
            listener.BeginGetContext(OnContext, null);
        }

        public void Stop()
        {
            listener.Close();
        }

        private void OnContext(IAsyncResult ar)
        {
            HttpListenerContext context;
            try
            {
                context = listener.EndGetContext(ar);
                listener.BeginGetContext(OnContext, null);
            }
            catch (Exception)
            {
                return;
            }

            byte[] body;
            string contentType = "application/json; charset=utf-8";
            try
            {
                string path = context.Request.Url.AbsolutePath;
                if (path.EndsWith(".png"))
                {
                    body = blankPng;
                    contentType = "image/png";
                }
                else if (path.StartsWith("/files/"))
                {
                    // An installer of the update list: a placeholder file kept beside data.json.
                    body = File.ReadAllBytes(Path.Combine(folder, Path.GetFileName(path)));
                    contentType = "application/octet-stream";
                }
                else
                {
                    string form;
                    using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                        form = reader.ReadToEnd();
                    JObject answer;
                    lock (data)
                        answer = Answer(path, HttpUtility.ParseQueryString(form), "http://" + context.Request.Url.Authority);
                    if (answer == null)
                        context.Response.StatusCode = 404;
                    body = Encoding.UTF8.GetBytes((answer ?? Fail("없는 요청입니다.")).ToString());
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                context.Response.StatusCode = 500;
                body = Encoding.UTF8.GetBytes(Fail("서버 오류입니다.").ToString());
            }
            context.Response.ContentType = contentType;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        private static JObject Ok(JToken payload = null)
        {
            JObject answer = new JObject { ["result"] = "OK" };
            if (payload != null)
                answer["data"] = payload;
            return answer;
        }

        private static JObject Fail(string message)
        {
            return new JObject { ["result"] = "FAIL", ["message"] = message };
        }

        private JArray List(string name)
        {
            return (JArray)data[name];
        }

        private string NextIdx(string name, string key)
        {
            return (List(name).Select(x => int.Parse((string)x[key])).DefaultIfEmpty(0).Max() + 1).ToString();
        }

        private static string Now()
        {
            return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        }

        /// <summary>
        /// The answer to one call, or null for a path the API does not have.
        /// </summary>
        private JObject Answer(string path, NameValueCollection form, string origin)
        {
            switch (path)
            {
                case "/api/login":
                    {
                        JToken member = List("members").FirstOrDefault(x => (string)x["m_id"] == form["m_id"]);
                        if (member == null || (string)member["m_pw"] != form["m_pw"])
                            return Fail("아이디 또는 비밀번호가 일치하지 않습니다.");
                        string token = Guid.NewGuid().ToString("N");
                        tokens[token] = (string)member["m_idx"];
                        lastTokens[(string)member["m_idx"]] = token;
                        JObject answer = Ok(new JObject
                        {
                            ["m_idx"] = member["m_idx"],
                            ["m_id"] = member["m_id"],
                            ["m_name"] = member["m_name"],
                            ["m_expire_datetime"] = member["m_expire_datetime"]
                        });
                        answer["token"] = token;
                        answer.Merge(data["login"]);
                        answer["banner_image"] = origin + answer["banner_image"];
                        return answer;
                    }
                case "/api/logoutstatus":
                    {
                        string idx;
                        bool ended = !tokens.TryGetValue(form["token"] ?? "", out idx) || lastTokens[idx] != form["token"];
                        JObject answer = Ok();
                        answer["logout"] = ended ? "Y" : "N";
                        return answer;
                    }
                case "/api/reg":
                    return Ok(data["terms"]);
                case "/api/emailconfirm":
                    {
                        if (string.IsNullOrEmpty(form["m_email"]) || !form["m_email"].Contains("@"))
                            return Fail("이메일 주소를 확인해주세요.");
                        string code = random.Next(100000, 1000000).ToString();
                        mailCodes[form["m_email"]] = code;
                        confirmedMails.Remove(form["m_email"]);
                        Console.WriteLine("[mail] " + form["m_email"] + " code: " + code);
                        return Ok();
                    }
                case "/api/otpcheck":
                    {
                        string code;
                        if (!mailCodes.TryGetValue(form["m_email"] ?? "", out code) || code != form["code"])
                            return Fail("인증번호가 일치하지 않습니다.");
                        confirmedMails.Add(form["m_email"]);
                        return Ok();
                    }
                case "/api/register":
                    {
                        if (!confirmedMails.Contains(form["m_email"] ?? ""))
                            return Fail("이메일 인증을 해주세요.");
                        if (List("members").Any(x => (string)x["m_id"] == form["m_id"]))
                            return Fail("이미 사용중인 아이디입니다.");
                        List("members").Add(new JObject
                        {
                            ["m_idx"] = NextIdx("members", "m_idx"),
                            ["m_id"] = form["m_id"],
                            ["m_pw"] = form["m_pw"],
                            ["m_name"] = form["m_name"],
                            ["m_email"] = form["m_email"],
                            ["m_hp"] = form["m_hp"],
                            ["m_expire_datetime"] = "0000-00-00 00:00:00",
                            ["recent"] = new JArray()
                        });
                        confirmedMails.Remove(form["m_email"]);
                        return Ok();
                    }
                case "/api/searchaccount":
                    {
                        JToken member = List("members").FirstOrDefault(x => (string)x["m_email"] == form["m_email"]
                            && (string.IsNullOrEmpty(form["m_name"]) || (string)x["m_name"] == form["m_name"])
                            && (string.IsNullOrEmpty(form["m_hp"]) || (string)x["m_hp"] == form["m_hp"]));
                        if (member == null)
                            return Fail("일치하는 회원정보가 없습니다.");
                        JObject answer = Ok();
                        answer["m_id"] = member["m_id"];
                        return answer;
                    }
                case "/api/searchpw":
                    {
                        JToken member = List("members").FirstOrDefault(x => (string)x["m_email"] == form["m_email"]
                            && (string)x["m_id"] == form["m_id"] && (string)x["m_hp"] == form["m_hp"]);
                        if (member == null)
                            return Fail("일치하는 회원정보가 없습니다.");
                        member["m_pw"] = random.Next(10000000, 100000000).ToString();
                        Console.WriteLine("[mail] " + form["m_email"] + " new password of " + form["m_id"] + ": " + member["m_pw"]);
                        return Ok();
                    }
                case "/api/updatelist":
                    return Ok(data["updates"]);
            }

            JToken me = Member(form["token"]);
            if (me == null)
                return path.StartsWith("/api/") ? Fail("로그인이 필요합니다. 다시 로그인해주세요.") : null;
            string myIdx = (string)me["m_idx"];

            switch (path)
            {
                case "/api/serverlist":
                    {
                        List<JObject> servers = List("servers").Select(x => (JObject)x.DeepClone())
                            .Where(x => (string.IsNullOrEmpty(form["country"]) || (string)x["s_country_code"] == form["country"])
                                && (string.IsNullOrEmpty(form["type"]) || (string)x["s_server_type"] == form["type"])).ToList();
                        foreach (JObject server in servers)
                            server["s_flag"] = origin + server["s_flag"];
                        JObject answer = Ok();
                        answer["smartdata"] = new JArray(servers.Where(x => (string)x["smart"] == "Y"));
                        answer["lastcondata"] = new JArray(me["recent"].Select(r => servers.FirstOrDefault(x => (string)x["s_idx"] == (string)r)).Where(x => x != null));
                        answer["recomdata"] = new JArray(servers);
                        return answer;
                    }
                case "/api/alarmlist":
                    return Ok(data["alarms"]);
                case "/api/myinfo":
                    {
                        JObject info = new JObject
                        {
                            ["m_id"] = me["m_id"],
                            ["m_hp"] = me["m_hp"],
                            ["m_email"] = me["m_email"],
                            ["m_expire_datetime"] = me["m_expire_datetime"]
                        };
                        JArray paid = new JArray(MyPayments(myIdx).Where(x => (string)x["p_state"] == "승인").Reverse());
                        if (paid.Count > 0)
                            info["last_payment_info"] = paid;
                        return Ok(info);
                    }
                case "/api/paymentlist":
                    return Ok(new JArray(MyPayments(myIdx).Reverse()));
                case "/api/updateinfo":
                    if (string.IsNullOrEmpty(form["m_hp"]) || string.IsNullOrEmpty(form["m_email"]))
                        return Fail("전화번호와 이메일을 입력해주세요.");
                    me["m_hp"] = form["m_hp"];
                    me["m_email"] = form["m_email"];
                    return Ok();
                case "/api/passedit":
                    if (string.IsNullOrEmpty(form["m_pw"]) || form["m_pw"] != form["m_pw2"])
                        return Fail("변경할 비밀번호가 서로 일치하지않습니다.");
                    me["m_pw"] = form["m_pw"];
                    return Ok();
                case "/api/boardlist":
                    return Ok(new JArray(List("boards").Where(x => (string)x["code"] == form["code"]
                            && (form["code"] != "4" || (string)x["b_user_idx"] == myIdx)
                            && (string.IsNullOrEmpty(form["category"]) || (string)x["b_cate"] == form["category"]))
                        .OrderByDescending(x => (string)x["b_regdate"])));
                case "/api/question":
                    {
                        if (form["code"] != "4" && form["code"] != "14")
                            return Fail("글을 쓸 수 없는 게시판입니다.");
                        if (string.IsNullOrEmpty(form["subject"]) || string.IsNullOrEmpty(form["content"]))
                            return Fail("제목과 내용을 입력해주세요.");
                        string idx = NextIdx("boards", "b_idx");
                        List("boards").Add(new JObject
                        {
                            ["b_idx"] = idx,
                            ["code"] = form["code"],
                            ["b_cate"] = "",
                            ["b_title"] = form["subject"],
                            ["b_contents"] = form["content"],
                            ["b_user_idx"] = myIdx,
                            ["m_name"] = me["m_name"],
                            ["b_regdate"] = Now(),
                            ["b_reply"] = ""
                        });
                        JObject answer = Ok();
                        answer["b_idx"] = idx;
                        return answer;
                    }
                case "/api/products":
                    return Ok(data["products"]);
                case "/api/moneyinfo":
                    return Ok(data["money"]);
                case "/api/paymentregi":
                    {
                        JToken product = List("products").FirstOrDefault(x => (string)x["pc_idx"] == form["pc_idx"]);
                        if (product == null || !new[] { "ACCOUNT", "ALIPAY", "ZEROPAY" }.Contains(form["store_type"]))
                            return Fail("결제요청을 처리할 수 없습니다.");
                        List("payments").Add(new JObject
                        {
                            ["m_idx"] = myIdx,
                            ["pc_idx"] = product["pc_idx"],
                            ["p_store_type"] = form["store_type"],
                            ["p_name"] = form["name"],
                            ["p_purchasePrice"] = product["pc_price_kr"],
                            ["p_purchasetime"] = Now(),
                            ["p_state"] = "대기"
                        });
                        JObject answer = Ok();
                        answer["message"] = "결제요청이 접수되었습니다. 확인 후 이용기간이 연장됩니다.";
                        return answer;
                    }
            }
            return null;
        }

        /// <summary>
        /// The member of a login that is still the newest of its account.
        /// </summary>
        private JToken Member(string token)
        {
            string idx;
            if (token == null || !tokens.TryGetValue(token, out idx) || lastTokens[idx] != token)
                return null;
            return List("members").First(x => (string)x["m_idx"] == idx);
        }

        /// <summary>
        /// The member's payments, oldest first, with the product's name and yuan price.
        /// </summary>
        private IEnumerable<JObject> MyPayments(string idx)
        {
            foreach (JToken payment in List("payments").Where(x => (string)x["m_idx"] == idx))
            {
                JObject row = (JObject)payment.DeepClone();
                JToken product = List("products").First(x => (string)x["pc_idx"] == (string)payment["pc_idx"]);
                row["pc_name"] = product["pc_name"];
                row["pc_price_cn"] = product["pc_price_cn"];
                yield return row;
            }
        }
    }
}
