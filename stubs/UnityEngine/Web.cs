// Stand-in of the Unity engine: WWW and WWWForm, real HTTP requests on a background thread that a coroutine can wait for.
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace UnityEngine
{
    // A yield that the coroutine runner steps as a nested enumerator: it waits while keepWaiting.
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public void Reset()
        {
        }
    }

    // The fields as an urlencoded body, each value in its own encoding (UTF-8 unless given).
    public sealed class WWWForm
    {
        readonly StringBuilder body = new StringBuilder();

        public void AddField(string fieldName, string value)
        {
            AddField(fieldName, value, Encoding.UTF8);
        }

        public void AddField(string fieldName, string value, Encoding e)
        {
            if (body.Length > 0)
                body.Append('&');
            body.Append(Escape(fieldName, Encoding.UTF8)).Append('=').Append(Escape(value ?? "", e));
        }

        internal byte[] data
        {
            get { return Encoding.ASCII.GetBytes(body.ToString()); }
        }

        static string Escape(string text, Encoding e)
        {
            var sb = new StringBuilder();
            foreach (byte b in e.GetBytes(text))
            {
                char c = (char)b;
                if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || c == '-' || c == '_' || c == '.' || c == '~')
                    sb.Append(c);
                else if (c == ' ')
                    sb.Append('+');
                else
                    sb.Append('%').Append(b.ToString("X2"));
            }
            return sb.ToString();
        }
    }

    public class WWW : CustomYieldInstruction
    {
        readonly object gate = new object();
        bool done;
        string failure;
        byte[] received = new byte[0];

        // Posts the form to the url.
        public WWW(string url, WWWForm form)
        {
            byte[] body = form.data;
            new Thread(() => Post(url, body)) { IsBackground = true }.Start();
        }

        WWW(string failure)
        {
            this.failure = failure;
            done = true;
        }

        // No asset bundles are served here: the download fails at once.
        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            return new WWW("Cannot load AssetBundle from " + url + ": no asset bundles in this player");
        }

        public override bool keepWaiting
        {
            get { return !isDone; }
        }

        public bool isDone
        {
            get { lock (gate) return done; }
        }

        // Null when the request succeeded; else the HTTP status or the failure.
        public string error
        {
            get { lock (gate) return failure; }
        }

        public byte[] bytes
        {
            get { lock (gate) return received; }
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(bytes); }
        }

        public AssetBundle assetBundle
        {
            get { return null; }
        }

        void Post(string url, byte[] body)
        {
            string fail = null;
            byte[] got = new byte[0];
            try
            {
                var request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                request.ContentLength = body.Length;
                using (Stream s = request.GetRequestStream())
                    s.Write(body, 0, body.Length);
                using (var response = (HttpWebResponse)request.GetResponse())
                    got = ReadAll(response);
            }
            catch (WebException e) when (e.Response is HttpWebResponse response)
            {
                fail = (int)response.StatusCode + " " + response.StatusDescription;
                got = ReadAll(response);
            }
            catch (Exception e)
            {
                fail = e.Message;
            }
            lock (gate)
            {
                failure = fail;
                received = got;
                done = true;
            }
        }

        static byte[] ReadAll(WebResponse response)
        {
            using (Stream s = response.GetResponseStream())
            using (var copy = new MemoryStream())
            {
                s.CopyTo(copy);
                return copy.ToArray();
            }
        }
    }
}
