// Stand-in of the Unity engine: WWW and WWWForm, real HTTP requests on a background thread that a coroutine can wait for.
// Asset bundles are downloaded each time (no cache) and read in their plain form (AssetBundle in Assets.cs).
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
        AssetBundle bundle;

        // Posts the form to the url.
        public WWW(string url, WWWForm form)
        {
            byte[] body = form.data;
            new Thread(() => Request(url, body)) { IsBackground = true }.Start();
        }

        // Gets the url.
        WWW(string url)
        {
            new Thread(() => Request(url, null)) { IsBackground = true }.Start();
        }

        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            return new WWW(url);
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

        // The downloaded bundle; null (with an error logged) when the bytes are not one.
        public AssetBundle assetBundle
        {
            get
            {
                if (bundle == null && error == null)
                {
                    try
                    {
                        bundle = new AssetBundle(text);
                    }
                    catch (Exception e)
                    {
                        Debug.LogError("The AssetBundle can't be loaded because it is not a valid bundle: " + e.Message);
                    }
                }
                return bundle;
            }
        }

        // A POST of the body, or a GET when there is none.
        void Request(string url, byte[] body)
        {
            string fail = null;
            byte[] got = new byte[0];
            try
            {
                var request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = body == null ? "GET" : "POST";
                if (body != null)
                {
                    request.ContentType = "application/x-www-form-urlencoded";
                    request.ContentLength = body.Length;
                    using (Stream s = request.GetRequestStream())
                        s.Write(body, 0, body.Length);
                }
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

        // Unity frees the download's native buffers here; this stand-in holds none.
        public void Dispose()
        {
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
