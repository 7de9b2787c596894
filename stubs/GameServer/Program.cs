// Stand-in of the game's web server: answers the sign-up request over HTTP, with the ids kept in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public static class Program
    {
        public static void Main()
        {
            string url = Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "http://127.0.0.1:8080/";
            Start(url);
            Console.WriteLine("Game server stand-in listening on " + url);
            Thread.Sleep(Timeout.Infinite);
        }

        // Listens on url (ending in '/') on a background thread; Stop() or Close() ends it.
        public static HttpListener Start(string url)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(url);
            listener.Start();
            HashSet<string> ids = new HashSet<string>();
            new Thread(() =>
            {
                try
                {
                    while (true)
                        Answer(listener.GetContext(), ids);
                }
                catch (Exception) when (!listener.IsListening) { }
            }) { IsBackground = true }.Start();
            return listener;
        }

        static void Answer(HttpListenerContext context, HashSet<string> ids)
        {
            string body = new StreamReader(context.Request.InputStream).ReadToEnd();
            JObject answer;
            if (context.Request.Url.AbsolutePath.EndsWith("/user/signup"))
            {
                string id = (string)JObject.Parse(body)["id"];
                if (!ids.Add(id))
                    answer = new JObject { ["result_code"] = 301, ["msg"] = "This ID is already in use." };
                else
                    answer = new JObject { ["result_code"] = 200, ["user"] = new JObject { ["id"] = id, ["nickname"] = id } };
            }
            else
            {
                context.Response.StatusCode = 404;
                answer = new JObject { ["result_code"] = 404, ["msg"] = "Not found." };
            }
            string text = answer.ToString(Newtonsoft.Json.Formatting.None);
            Console.WriteLine("Game server: " + context.Request.Url.AbsolutePath + " -> " + text);
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }
}
