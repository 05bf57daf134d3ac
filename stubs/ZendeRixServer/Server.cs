// Stand-in of the account/payment server that GameData.cf's Https names, not the real one: an
// HttpListener on localhost that keeps accounts, bindings and orders in memory and answers each
// endpoint with JSON computed from the request's query.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace ZendeRixServer
{
	public class Server
	{
		// The port of GameData.cf's Https.
		public const int m_nDefaultPort = 18765;

		HttpListener m_listener = new HttpListener ();
		HashSet<string> m_setAccounts = new HashSet<string> ();
		Dictionary<string, string> m_dictBindings = new Dictionary<string, string> ();
		Dictionary<string, string> m_dictTokens = new Dictionary<string, string> ();
		Dictionary<string, string> m_dictOrders = new Dictionary<string, string> ();

		static void Main (string[] args)
		{
			int nPort = args.Length > 0 ? int.Parse (args [0]) : m_nDefaultPort;
			new Server (nPort);
			Console.WriteLine ("ZendeRixServer on http://localhost:" + nPort);
			Thread.Sleep (Timeout.Infinite);
		}

		public Server (int nPort)
		{
			m_listener.Prefixes.Add ("http://localhost:" + nPort + "/");
			m_listener.Start ();
			new Thread (Serve) { IsBackground = true }.Start ();
		}

		void Serve ()
		{
			while (true) {
				HttpListenerContext context = m_listener.GetContext ();
				string strAnswer = JsonSerializer.Serialize (Answer (context.Request.Url.AbsolutePath, context.Request.QueryString));
				Console.WriteLine (context.Request.Url.AbsolutePath + " " + strAnswer);
				byte[] body = Encoding.UTF8.GetBytes (strAnswer);
				context.Response.ContentType = "application/json";
				context.Response.OutputStream.Write (body, 0, body.Length);
				context.Response.Close ();
			}
		}

		static Dictionary<string, string> Result (string strResult)
		{
			return new Dictionary<string, string> { { "result", strResult } };
		}

		Dictionary<string, string> Answer (string strPath, NameValueCollection query)
		{
			string strChannelOpenID = query ["channel"] + ":" + query ["openid"];
			string strAccount = null;
			if (strPath == "/login") {
				if (string.IsNullOrEmpty (query ["openid"])) {
					return Result ("missing openid");
				}
				if (!m_dictBindings.TryGetValue (strChannelOpenID, out strAccount)) {
					strAccount = Convert.ToHexStringLower (MD5.HashData (Encoding.UTF8.GetBytes (query ["appid"] + ":" + query ["openid"])));
				}
				m_setAccounts.Add (strAccount);
				string strToken = Guid.NewGuid ().ToString ("N");
				m_dictTokens [strToken] = strAccount;
				Dictionary<string, string> login = Result ("success");
				login ["channel"] = query ["channel"] ?? "";
				login ["openid"] = query ["openid"];
				login ["ez_openid"] = strAccount;
				login ["ez_token"] = strToken;
				login ["ts"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds ().ToString ();
				login ["key_index"] = "1";
				return login;
			}
			if (strPath == "/bind" || strPath == "/unbind") {
				if (query ["ez_token"] == null || !m_dictTokens.TryGetValue (query ["ez_token"], out strAccount)) {
					return Result ("unknown ez_token");
				}
				if (string.IsNullOrEmpty (query ["openid"])) {
					return Result ("missing openid");
				}
				if (strPath == "/bind") {
					m_dictBindings [strChannelOpenID] = strAccount;
				} else if (!m_dictBindings.Remove (strChannelOpenID, out string strBound) || strBound != strAccount) {
					return Result ("not bound");
				}
				return Result ("success");
			}
			if (strPath == "/pay/create_order") {
				if (!m_setAccounts.Contains (query ["ez_openid"])) {
					return Result ("unknown ez_openid");
				}
				if (string.IsNullOrEmpty (query ["productid"])) {
					return Result ("missing productid");
				}
				string strOrder = Guid.NewGuid ().ToString ("N");
				m_dictOrders [strOrder] = query ["openid"];
				Dictionary<string, string> order = Result ("success");
				order ["order_id"] = strOrder;
				order ["param"] = query ["param"] ?? "";
				return order;
			}
			if (strPath == "/pay/verify") {
				string strOpenID;
				bool isKnown = query ["order_id"] != null && m_dictOrders.TryGetValue (query ["order_id"], out strOpenID) && strOpenID == query ["openid"];
				Dictionary<string, string> verify = Result (isKnown ? "success" : "unknown order");
				verify ["order_id"] = query ["order_id"] ?? "";
				return verify;
			}
			return Result ("unknown path");
		}
	}
}
