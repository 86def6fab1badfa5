// Stand-in for the product's web service: serves a folder of files, the profile (every member an
// unpaid trial member), plain account, forecast and help pages and an address lookup on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Runtime.CompilerServices;
using System.Security;
using System.Text;
using System.Threading;

namespace WebService
{
    public static class Program
    {
        private static int _port = 8765;
        private static string _folder;
        private static string[] _places;
        private static Dictionary<string, string> _profiles = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        private static Dictionary<string, string> _pages = new Dictionary<string, string>
        {
            { "/account/view", "View profile|the member's public profile" },
            { "/account/edit", "Account settings|the page where members edit their profile" },
            { "/account/billing", "Billing &amp; upgrades|the billing page; nothing is charged here" },
            { "/account/upgrade", "Upgrade account|the upgrade page; every member stays an unpaid trial member" },
            { "/account/expired", "Subscription expired|the page shown when a subscription has expired" },
            { "/help/faq", "Frequently asked questions|the FAQ pages" },
            { "/help/forums", "User forums|the user forums" },
            { "/help/documentation", "Documentation|the program's documentation" },
            { "/help/videos", "Video tutorials|the video tutorials" },
        };

        private static readonly Dictionary<string, string> _types = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { ".xml", "text/xml" }, { ".gml", "text/xml" }, { ".kml", "text/xml" },
            { ".png", "image/png" }, { ".gif", "image/gif" }, { ".jpg", "image/jpeg" }, { ".jpeg", "image/jpeg" }, { ".bmp", "image/bmp" },
            { ".zip", "application/zip" }, { ".kmz", "application/vnd.google-earth.kmz" },
            { ".html", "text/html" }, { ".htm", "text/html" }, { ".txt", "text/plain" }, { ".csv", "text/csv" },
        };

        public static void Main(string[] args)
        {
            string home = SourceFolder();
            if (args.Length > 0)
                _port = Int32.Parse(args[0]);
            _folder = Path.GetFullPath(args.Length > 1 ? args[1] : Path.Combine(home, "www"));
            _places = File.ReadAllLines(Path.Combine(home, "places.txt"));

            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(String.Format("http://127.0.0.1:{0}/", _port));
            listener.Start();
            Console.WriteLine("Serving {0} on http://127.0.0.1:{1}/", _folder, _port);

            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                ThreadPool.QueueUserWorkItem(delegate { Handle(context); });
            }
        }

        private static string SourceFolder([CallerFilePath] string path = "")
        {
            return Path.GetDirectoryName(path);
        }

        private static void Handle(HttpListenerContext context)
        {
            HttpListenerRequest req = context.Request;
            HttpListenerResponse resp = context.Response;
            string path = req.Url.AbsolutePath;

            try
            {
                if (path == "/profile")
                    Profile(req, resp);
                else if (path == "/geocode")
                    Geocode(req, resp);
                else if (path == "/forecast")
                    Page(resp, "Forecast", String.Format("the forecast for latitude {0}, longitude {1}; it holds no forecast data",
                        Escape(req.QueryString["lat"]), Escape(req.QueryString["lon"])), req);
                else if (_pages.ContainsKey(path))
                    Page(resp, _pages[path].Split('|')[0], _pages[path].Split('|')[1], req);
                else
                    ServeFile(path, req, resp);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                resp.StatusCode = 500;
            }

            Console.WriteLine("{0} {1} {2}", req.HttpMethod, path, resp.StatusCode);
            resp.Close();
        }

        private static void Profile(HttpListenerRequest req, HttpListenerResponse resp)
        {
            string user = req.QueryString["user"] ?? "";
            string xml;

            lock (_profiles)
            {
                if (req.HttpMethod == "POST")
                {
                    using (StreamReader sr = new StreamReader(req.InputStream, Encoding.UTF8))
                        _profiles[user] = sr.ReadToEnd();
                }

                if (!_profiles.TryGetValue(user, out xml))
                {
                    xml = String.Format(CultureInfo.InvariantCulture,
                        "<profile><username>{0}</username><status>Trial member</status><points>0</points><rank>Recruit</rank>" +
                        "<ranklevel>0</ranklevel><picture>http://127.0.0.1:{1}/images/profile.png</picture>" +
                        "<latitude>35.4676</latitude><longitude>-97.5164</longitude><member>trial</member>" +
                        "<trialexpires>{2:yyyy-MM-dd}</trialexpires></profile>",
                        Escape(user), _port, DateTime.Today.AddDays(14));
                }
            }

            Send(resp, 200, "text/xml", xml, req);
        }

        private static void Geocode(HttpListenerRequest req, HttpListenerResponse resp)
        {
            string address = (req.QueryString["address"] ?? "").Trim();

            foreach (string line in _places)
            {
                // name,lat,lon: the name may itself hold commas ("Norman, OK"), and matches in full
                // or by its part before the first comma.
                int lon = line.LastIndexOf(',');
                int lat = lon > 0 ? line.LastIndexOf(',', lon - 1) : -1;
                if (lat <= 0)
                    continue;

                string name = line.Substring(0, lat).Trim();
                if (address.Length > 0 && (String.Equals(name, address, StringComparison.OrdinalIgnoreCase)
                    || String.Equals(name.Split(',')[0].Trim(), address, StringComparison.OrdinalIgnoreCase)))
                {
                    Send(resp, 200, "text/xml", String.Format("<location><latitude>{0}</latitude><longitude>{1}</longitude></location>",
                        line.Substring(lat + 1, lon - lat - 1).Trim(), line.Substring(lon + 1).Trim()), req);
                    return;
                }
            }

            Send(resp, 404, "text/plain", "not found", req);
        }

        private static void Page(HttpListenerResponse resp, string title, string text, HttpListenerRequest req)
        {
            string user = req.QueryString["user"];
            string html = String.Format("<html><head><title>{0}</title></head><body><h1>{0}</h1><p>This page stands in for {1}.</p>{2}" +
                "<p>It is served by the program's web-service stand-in on this machine.</p></body></html>",
                title, text, user == null ? "" : "<p>Member: " + Escape(user) + " (unpaid trial member)</p>");
            Send(resp, 200, "text/html", html, req);
        }

        private static void ServeFile(string path, HttpListenerRequest req, HttpListenerResponse resp)
        {
            string file = Path.GetFullPath(Path.Combine(_folder, Uri.UnescapeDataString(path).TrimStart('/')));

            if (!file.StartsWith(_folder) || !File.Exists(file))
            {
                Send(resp, 404, "text/plain", "not found", req);
                return;
            }

            string type;
            if (!_types.TryGetValue(Path.GetExtension(file), out type))
                type = "application/octet-stream";

            resp.ContentType = type;
            resp.Headers.Set("Last-Modified", File.GetLastWriteTimeUtc(file).ToString("R"));
            byte[] data = File.ReadAllBytes(file);
            resp.ContentLength64 = data.Length;
            if (req.HttpMethod != "HEAD")
                resp.OutputStream.Write(data, 0, data.Length);
        }

        private static void Send(HttpListenerResponse resp, int status, string type, string body, HttpListenerRequest req)
        {
            byte[] data = Encoding.UTF8.GetBytes(body);
            resp.StatusCode = status;
            resp.ContentType = type + "; charset=utf-8";
            resp.ContentLength64 = data.Length;
            if (req.HttpMethod != "HEAD")
                resp.OutputStream.Write(data, 0, data.Length);
        }

        private static string Escape(string s)
        {
            return SecurityElement.Escape(s ?? "");
        }
    }
}
