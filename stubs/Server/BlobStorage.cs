// Stand-in for the app's blob storage (the Azure Blob service the WindowsAzure.Storage SDK talks to):
// containers and block blobs under /<account>/<container>/<blob>, kept in memory and, when the server
// has a data file, in a "blobs" folder beside it. Stored blobs are also served by any path ending with
// their name (e.g. /media/<name>), which is how the app fetches pictures back. The seed's files (the
// attachments of seeded messages, the agencies' logos) are put in on start when missing.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;

namespace QualaVio.Server
{
    public class BlobStorage
    {
        public const string Account = "devstoreaccount1";

        class Blob
        {
            public byte[] Data;
            public string ContentType;
            public DateTime Modified;
            public string ETag;
        }

        readonly object sync = new object();
        readonly string folder;
        readonly HashSet<string> containers = new HashSet<string>();
        readonly Dictionary<string, Blob> blobs = new Dictionary<string, Blob>();   // "container/name"
        readonly Dictionary<string, byte[]> blocks = new Dictionary<string, byte[]>(); // "container/name/blockid", not yet committed

        public BlobStorage(string folder)
        {
            this.folder = folder;
            if (folder == null || !Directory.Exists(folder))
                return;
            foreach (var dir in Directory.GetDirectories(folder))
            {
                containers.Add(Path.GetFileName(dir));
                foreach (var file in Directory.GetFiles(dir).Where(f => !f.EndsWith(".type")))
                {
                    string type = File.Exists(file + ".type") ? File.ReadAllText(file + ".type") : "application/octet-stream";
                    blobs[Path.GetFileName(dir) + "/" + Path.GetFileName(file)] = NewBlob(File.ReadAllBytes(file), type, File.GetLastWriteTimeUtc(file));
                }
            }
        }

        static Blob NewBlob(byte[] data, string type, DateTime modified) =>
            new Blob { Data = data, ContentType = type, Modified = modified, ETag = "\"0x" + modified.Ticks.ToString("X") + data.Length.ToString("X") + "\"" };

        /// <summary>Stores a file as a blob unless one of that name is already there (the seed's files; an image's text is its base64).</summary>
        public void Seed(string container, string name, string type, byte[] data)
        {
            if (type.StartsWith("image/"))
                data = Convert.FromBase64String(System.Text.Encoding.UTF8.GetString(data));
            lock (sync)
            {
                if (blobs.ContainsKey(container + "/" + name))
                    return;
                containers.Add(container);
                blobs[container + "/" + name] = NewBlob(data, type, DateTime.UtcNow);
                if (folder == null)
                    return;
                Directory.CreateDirectory(Path.Combine(folder, container));
                File.WriteAllBytes(Path.Combine(folder, container, name), data);
                File.WriteAllText(Path.Combine(folder, container, name) + ".type", type);
            }
        }

        /// <summary>The bytes of a stored blob ("container/name"), or null.</summary>
        public byte[] Get(string key)
        {
            lock (sync)
                return blobs.TryGetValue(key, out var b) ? b.Data : null;
        }

        public IEnumerable<string> Names { get { lock (sync) return blobs.Keys.ToList(); } }

        public async Task HandleAsync(HttpContext ctx)
        {
            var req = ctx.Request;
            var res = ctx.Response;
            var parts = (req.Path.Value ?? "").Split('/', StringSplitOptions.RemoveEmptyEntries).Select(Uri.UnescapeDataString).ToArray();
            res.Headers["x-ms-request-id"] = Guid.NewGuid().ToString();
            res.Headers["x-ms-version"] = "2018-03-28";
            bool isAccount = parts.Length >= 2 && parts[0] == Account;
            string container = isAccount ? parts[1] : null;
            string name = isAccount && parts.Length > 2 ? string.Join("/", parts.Skip(2)) : null;

            // Requests are never checked for an account signature, whereas Azure rejects
            // unauthenticated requests to a private container with 403.
            if (isAccount && name == null && req.Query["restype"] == "container")
            {
                lock (sync)
                {
                    // Any method other than PUT, DELETE included, only reports whether the
                    // container exists, whereas Azure's Delete Container removes it and answers
                    // 202.
                    if (HttpMethods.IsPut(req.Method))
                    {
                        if (!containers.Add(container))
                        {
                            Error(res, 409, "ContainerAlreadyExists", "The specified container already exists.");
                            return;
                        }
                        if (folder != null)
                            Directory.CreateDirectory(Path.Combine(folder, container));
                        res.StatusCode = 201;
                    }
                    else if (containers.Contains(container))
                        res.StatusCode = 200;
                    else
                    {
                        Error(res, 404, "ContainerNotFound", "The specified container does not exist.");
                        return;
                    }
                    // Every container reports this same fixed ETag, whereas Azure gives each
                    // container its own.
                    res.Headers["ETag"] = "\"0x1\"";
                    res.Headers["Last-Modified"] = DateTime.UtcNow.ToString("R");
                }
                res.ContentLength = 0;
                return;
            }

            if (isAccount && name != null && HttpMethods.IsPut(req.Method))
            {
                var ms = new MemoryStream();
                await req.Body.CopyToAsync(ms);
                string comp = req.Query["comp"];
                if (comp == "block")
                {
                    // Put Block: kept aside until the block list names it
                    lock (sync)
                        blocks[container + "/" + name + "/" + req.Query["blockid"]] = ms.ToArray();
                    res.StatusCode = 201;
                    res.Headers["Content-MD5"] = Convert.ToBase64String(MD5.HashData(ms.ToArray()));
                    res.ContentLength = 0;
                    return;
                }
                var data = ms.ToArray();
                if (comp == "blocklist")
                {
                    // Put Block List: the blob is its blocks in the listed order
                    var ids = System.Xml.Linq.XDocument.Load(new MemoryStream(data)).Root.Elements().Select(e => e.Value);
                    lock (sync)
                        data = ids.SelectMany(id => blocks.TryGetValue(container + "/" + name + "/" + id, out var b) ? b : new byte[0]).ToArray();
                }
                string type = req.Headers["x-ms-blob-content-type"].FirstOrDefault() ?? req.ContentType ?? "application/octet-stream";
                var blob = NewBlob(data, type, DateTime.UtcNow);
                lock (sync)
                {
                    // A missing container is created silently here, whereas Azure answers an
                    // upload into it with 404 ContainerNotFound.
                    containers.Add(container);
                    blobs[container + "/" + name] = blob;
                    if (folder != null && !name.Contains('/'))
                    {
                        Directory.CreateDirectory(Path.Combine(folder, container));
                        File.WriteAllBytes(Path.Combine(folder, container, name), blob.Data);
                        File.WriteAllText(Path.Combine(folder, container, name) + ".type", type);
                    }
                }
                res.StatusCode = 201;
                res.Headers["ETag"] = blob.ETag;
                res.Headers["Last-Modified"] = blob.Modified.ToString("R");
                res.Headers["Content-MD5"] = Convert.ToBase64String(MD5.HashData(blob.Data));
                res.Headers["x-ms-request-server-encrypted"] = "false";
                res.ContentLength = 0;
                return;
            }

            if (HttpMethods.IsGet(req.Method) || HttpMethods.IsHead(req.Method))
            {
                Blob blob;
                lock (sync)
                {
                    if (!blobs.TryGetValue(container + "/" + name, out blob))
                    {
                        // a plain path ending with a stored blob's name (/media/<name>, ...)
                        string last = parts.LastOrDefault() ?? "";
                        // Azure answers such a path with 404, since it has no counterpart to this
                        // fallback.
                        blob = last == "" ? null : blobs.Where(kv => kv.Key.EndsWith("/" + last)).Select(kv => kv.Value).LastOrDefault();
                    }
                }
                if (blob == null)
                {
                    Error(res, 404, "BlobNotFound", "The specified blob does not exist.");
                    return;
                }
                await SendBlob(req, res, blob);
                return;
            }

            // DELETE of a blob also ends here, whereas Azure deletes the blob and answers 202.
            Error(res, isAccount ? 400 : 404, "UnsupportedHttpVerb", "The request is not supported by the stand-in.");
        }

        static async Task SendBlob(HttpRequest req, HttpResponse res, Blob blob)
        {
            long start = 0, end = blob.Data.Length - 1;
            string range = req.Headers["x-ms-range"].FirstOrDefault() ?? req.Headers["Range"].FirstOrDefault();
            bool partial = false;
            if (range != null && range.StartsWith("bytes=") && blob.Data.Length > 0)
            {
                var se = range.Substring(6).Split('-');
                // A start past the blob's end gives an empty 206 here, whereas Azure answers 416
                // InvalidRange.
                start = long.Parse(se[0], CultureInfo.InvariantCulture);
                if (se.Length > 1 && se[1] != "")
                    end = Math.Min(end, long.Parse(se[1], CultureInfo.InvariantCulture));
                partial = true;
            }
            long length = Math.Max(0, end - start + 1);
            res.StatusCode = partial ? 206 : 200;
            res.ContentType = blob.ContentType;
            res.ContentLength = length;
            res.Headers["ETag"] = blob.ETag;
            res.Headers["Last-Modified"] = blob.Modified.ToString("R");
            res.Headers["Accept-Ranges"] = "bytes";
            res.Headers["x-ms-blob-type"] = "BlockBlob";
            res.Headers["x-ms-lease-status"] = "unlocked";
            res.Headers["x-ms-lease-state"] = "available";
            res.Headers["x-ms-server-encrypted"] = "false";
            if (partial)
                res.Headers["Content-Range"] = "bytes " + start + "-" + end + "/" + blob.Data.Length;
            else
                res.Headers["Content-MD5"] = Convert.ToBase64String(MD5.HashData(blob.Data));
            if (!HttpMethods.IsHead(req.Method))
                await res.Body.WriteAsync(blob.Data, (int)start, (int)length);
        }

        static void Error(HttpResponse res, int status, string code, string message)
        {
            res.StatusCode = status;
            res.ContentType = "application/xml";
            var body = "<?xml version=\"1.0\" encoding=\"utf-8\"?><Error><Code>" + code + "</Code><Message>" + message + "</Message></Error>";
            res.Headers["x-ms-error-code"] = code;
            res.ContentLength = System.Text.Encoding.UTF8.GetByteCount(body);
            res.WriteAsync(body).GetAwaiter().GetResult();
        }
    }
}
