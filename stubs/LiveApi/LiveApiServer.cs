/*
 * Stand-in for the hosted live results API. An HttpListener on a local prefix (e.g.
 * http://localhost:5000/api/) serves the resources ObriRio.LiveManager's Rest calls use, checks the
 * x-functions-key header and keeps what is sent in memory:
 *   GET    versions/issupported?obririoproVersion=v   200 "true" when v >= MinimumVersion
 *   POST   liveidrequest                              200 "true", request kept in LiveIdRequests
 *   PUT    competitions/managerclass                  200 + stored competition (keyed by Md5Checksum)
 *   GET    competitions/managerclass/{md5}            200 + stored competition, 404 if none
 *   POST   competitions/{md5}/banners                 201, banner kept by FileName
 *   DELETE competitions/{md5}/banners                 200, 404 when no banner of that FileName
 *   POST   competitions/{md5}/persons                 200, person added to the competition
 *   PUT    competitions/{md5}/persons[/results]       200, person/result fields set on the person of that ProId
 *   PUT    competitions/{md5}/persons/trackingpointresults, /starttimes,
 *          /persons/categorycourse                    200, body kept in Updates
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web.Script.Serialization;

namespace LiveApi
{
    /// <summary>
    /// Serves the live results routes from memory on one background thread, which takes one request
    /// at a time and handles it under _lock. Handle returns the HTTP status and an optional reply,
    /// which Listen serializes as JSON; with no reply the body is empty, and any exception in
    /// Handle becomes status 500. A wrong x-functions-key gives 401 before any route is checked.
    /// Every route below competitions/{md5} needs a JSON object body or it gets 400, and person
    /// routes need the competition to have been PUT first or they get 404. A person PUT copies only
    /// the ModifyFields or ResultFields entries onto the stored person whose ProId matches. Dispose
    /// closes the listener, which ends the thread at its next GetContext.
    /// </summary>
    public class LiveApiServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly string _apiKey;
        private readonly string _basePath;
        private readonly JavaScriptSerializer _json = new JavaScriptSerializer { MaxJsonLength = int.MaxValue };
        private readonly object _lock = new object();

        public Version MinimumVersion = new Version(0, 0);
        /// <summary>Competitions by md5 checksum, as JSON objects.</summary>
        public readonly Dictionary<string, Dictionary<string, object>> Competitions = new Dictionary<string, Dictionary<string, object>>();
        public readonly Dictionary<string, Dictionary<string, object>> Banners = new Dictionary<string, Dictionary<string, object>>();
        public readonly List<Dictionary<string, object>> LiveIdRequests = new List<Dictionary<string, object>>();
        /// <summary>Other updates as (md5, route, body).</summary>
        public readonly List<Tuple<string, string, Dictionary<string, object>>> Updates = new List<Tuple<string, string, Dictionary<string, object>>>();

        // The fields a person modify and a new result carry (see LiveEvent.CreatePersonModify / CreateNewResult).
        private static readonly string[] ModifyFields = { "Name", "Club", "License", "CardNo", "CompetitionNo", "StartTime", "Outsider" };
        private static readonly string[] ResultFields = { "ResultTime", "Status", "PenaltyCount", "SplitResults" };

        public LiveApiServer(string prefix, string apiKey)
        {
            _listener.Prefixes.Add(prefix);
            _basePath = new Uri(prefix).AbsolutePath;
            _apiKey = apiKey;
        }

        public void Start()
        {
            _listener.Start();
            new Thread(Listen) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            _listener.Close();
        }

        private void Listen()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try { context = _listener.GetContext(); }
                catch (Exception) { return; }
                int status;
                object reply = null;
                try
                {
                    lock (_lock)
                    {
                        status = Handle(context.Request, out reply);
                    }
                }
                catch (Exception)
                {
                    status = 500;
                }
                byte[] bytes = Encoding.UTF8.GetBytes(reply == null ? "" : _json.Serialize(reply));
                context.Response.StatusCode = status;
                context.Response.ContentType = "application/json; charset=utf-8";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        private int Handle(HttpListenerRequest request, out object reply)
        {
            reply = null;
            if (request.Headers["x-functions-key"] != _apiKey)
            {
                return 401;
            }
            // Path below the prefix, e.g. competitions/{md5}/persons/results.
            string path = request.Url.AbsolutePath.Substring(_basePath.Length).Trim('/');
            string[] parts = path.Split('/');
            Dictionary<string, object> body = null;
            if (request.HasEntityBody)
            {
                using (var reader = new StreamReader(request.InputStream, request.ContentEncoding))
                {
                    body = _json.DeserializeObject(reader.ReadToEnd()) as Dictionary<string, object>;
                }
            }
            string method = request.HttpMethod;

            if (method == "GET" && path == "versions/issupported")
            {
                Version version;
                reply = Version.TryParse(request.QueryString["obririoproVersion"], out version) && version >= MinimumVersion;
                return 200;
            }
            if (method == "POST" && path == "liveidrequest" && body != null)
            {
                LiveIdRequests.Add(body);
                reply = true;
                return 200;
            }
            if (parts.Length < 2 || parts[0] != "competitions")
            {
                return 404;
            }
            if (parts[1] == "managerclass")
            {
                if (method == "PUT" && parts.Length == 2 && body != null)
                {
                    Competitions[(string)body["Md5Checksum"]] = body;
                    reply = body;
                    return 200;
                }
                if (method == "GET" && parts.Length == 3 && Competitions.ContainsKey(parts[2]))
                {
                    reply = Competitions[parts[2]];
                    return 200;
                }
                return 404;
            }
            string md5 = parts[1];
            string route = string.Join("/", parts.Skip(2));
            if (body == null)
            {
                return 400;
            }
            if (route == "banners")
            {
                string key = md5 + "/" + body["FileName"];
                if (method == "POST")
                {
                    Banners[key] = body;
                    return 201;
                }
                if (method == "DELETE")
                {
                    return Banners.Remove(key) ? 200 : 404;
                }
                return 404;
            }
            Dictionary<string, object> competition;
            if (!Competitions.TryGetValue(md5, out competition))
            {
                return 404;
            }
            var persons = competition.ContainsKey("Persons") && competition["Persons"] is object[]
                ? ((object[])competition["Persons"]).Cast<Dictionary<string, object>>().ToList()
                : new List<Dictionary<string, object>>();
            if (method == "POST" && route == "persons")
            {
                persons.Add(body);
                competition["Persons"] = persons.ToArray();
                return 200;
            }
            if (method == "PUT" && (route == "persons" || route == "persons/results"))
            {
                var person = persons.FirstOrDefault(p => Equals(p["ProId"], body["ProId"]));
                if (person == null)
                {
                    return 404;
                }
                foreach (string field in route == "persons" ? ModifyFields : ResultFields)
                {
                    person[field] = body[field];
                }
                return 200;
            }
            if (method == "PUT" && (route == "persons/trackingpointresults" || route == "starttimes" || route == "persons/categorycourse"))
            {
                Updates.Add(Tuple.Create(md5, route, body));
                return 200;
            }
            return 404;
        }
    }
}
