// Stand-in for Unity's WWW and WWWForm (not Unity itself): file:// reads the disk, http(s) makes a real request, once, when a coroutine yields it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
        internal byte[] data => Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => WebUtility.UrlEncode(f.Key) + "=" + WebUtility.UrlEncode(f.Value))));
    }

    /// <summary>The request runs once, on Complete (a coroutine yielding it, or the first read of its results); it never throws.</summary>
    public class WWW : CustomYieldInstruction
    {
        /// <summary>
        /// The request is given up after 5 s here: the worker task gets one second more, then it is
        /// aborted and the failure reads "Request timeout". Unity's WWW has no such fixed limit.
        /// </summary>
        const int TimeoutMs = 5000;
        readonly string address;
        readonly WWWForm form;
        byte[] data = new byte[0];
        string failure;
        bool done;

        public WWW(string url) { address = url ?? ""; }
        public WWW(string url, WWWForm form) { address = url ?? ""; this.form = form; }

        public override bool keepWaiting => !done;

        public AudioClip GetAudioClip(bool threeD, bool stream)
        {
            Complete();
            if (failure != null) return null;
            string file = address.Split('?')[0];
            file = file.Substring(Math.Max(file.LastIndexOf('/'), file.LastIndexOf('\\')) + 1);
            int dot = file.LastIndexOf('.');
            // Whatever the URL's extension, the bytes go to AudioClip.FromWav, named after the
            // file without its query or extension. Unity's GetAudioClip picks the decoder from the
            // file type.
            return AudioClip.FromWav(dot > 0 ? file.Substring(0, dot) : file, data);
        }

        internal void Complete()
        {
            if (done) return;
            done = true;
            try { data = Fetch() ?? new byte[0]; }
            catch (Exception e) { data = new byte[0]; failure = Describe(e); }
        }

        byte[] Fetch()
        {
            int sep = address.IndexOf("://", StringComparison.Ordinal);
            string scheme = sep > 0 ? address.Substring(0, sep).ToLowerInvariant() : "";
            if (scheme == "file")
            {
                string path = address.Substring(sep + 3);
                if (path.Length > 2 && path[0] == '/' && char.IsLetter(path[1]) && path[2] == ':') path = path.Substring(1);
                return File.ReadAllBytes(path);
            }
            if (scheme != "http" && scheme != "https") throw new NotSupportedException("<url> malformed");

            var request = (HttpWebRequest)WebRequest.Create(address);
            request.Timeout = request.ReadWriteTimeout = TimeoutMs;
            Task<byte[]> task = Task.Run(() =>
            {
                if (form != null)
                {
                    byte[] body = form.data;
                    request.Method = "POST";
                    request.ContentType = "application/x-www-form-urlencoded";
                    request.ContentLength = body.Length;
                    using (Stream s = request.GetRequestStream()) s.Write(body, 0, body.Length);
                }
                using (var response = (HttpWebResponse)request.GetResponse())
                using (var ms = new MemoryStream())
                {
                    response.GetResponseStream().CopyTo(ms);
                    return ms.ToArray();
                }
            });
            if (!task.Wait(TimeoutMs + 1000)) { request.Abort(); throw new TimeoutException("Request timeout"); }
            return task.Result;
        }

        static string Describe(Exception e)
        {
            while (e is AggregateException && e.InnerException != null) e = e.InnerException;
            if (e is WebException we && we.Response is HttpWebResponse r) return (int)r.StatusCode + " " + r.StatusDescription;
            return e.Message;
        }
    }
}
