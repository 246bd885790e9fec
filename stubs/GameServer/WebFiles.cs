// Part of the stand-in game server: the plain HTTP paths beside the protobuf posts. POST /log takes the client's
// error-log upload (form fields filename and content); GET /web/{platform}/live/{name} serves the hot-update
// bundles (one set for every platform), built at start from the Assets/Data/Raw tables.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using UnityEngine;

namespace StandIn
{
    public class WebFiles
    {
        /// <summary>The bundle that the server builds: the global settings and the robot tables.</summary>
        public const string DataBundle = "data";

        /// <summary>Holds logs/ (each upload as a file) and web/ (the bundles, by name).</summary>
        public readonly string Folder;

        // The uploads received: filename, content.
        private readonly List<KeyValuePair<string, string>> _logs = new List<KeyValuePair<string, string>>();

        public WebFiles(string folder, string rawFolder)
        {
            Folder = folder;
            Directory.CreateDirectory(Path.Combine(Folder, "logs"));
            Directory.CreateDirectory(Path.Combine(Folder, "web"));
            File.WriteAllText(Path.Combine(Folder, "web", DataBundle), BuildBundle(rawFolder, new Dictionary<string, Type>
            {
                { Const.assets_global_config, typeof(GlobalConfig) },
                { Const.assets_robot_type, typeof(RobotTypeList) },
                { Const.assets_robot_equip, typeof(RobotEquipList) },
                { Const.assets_robot_loot, typeof(RobotLootList) },
                { Const.assets_robot_create, typeof(RobotCreateList) },
            }));
            GameServer.Log("bundles in " + Path.Combine(Folder, "web") + ", uploaded logs in " + Path.Combine(Folder, "logs"));
        }

        /// <summary>The uploads received so far, oldest first.</summary>
        public List<KeyValuePair<string, string>> Logs
        {
            get
            {
                lock (_logs)
                {
                    return new List<KeyValuePair<string, string>>(_logs);
                }
            }
        }

        /// <summary>
        /// A bundle in the engine stand-in's plain form: asset name -> {"type": class, "fields": its JsonUtility JSON}.
        /// Each table is filled from the raw file that its row class names, as the game's DataManager does.
        /// </summary>
        public static string BuildBundle(string rawFolder, Dictionary<string, Type> assets)
        {
            StringBuilder sb = new StringBuilder("{");
            foreach (KeyValuePair<string, Type> asset in assets)
            {
                ScriptableObject table = ScriptableObject.CreateInstance(asset.Value);
                Type rowType = (Type)asset.Value.GetMethod("DataType").Invoke(table, null);
                DataFromJsonAttribute source = (DataFromJsonAttribute)Attribute.GetCustomAttribute(rowType, typeof(DataFromJsonAttribute));
                string json = File.ReadAllText(Path.Combine(rawFolder, Path.GetFileName(source.jsonPath)));
                asset.Value.GetMethod("ParseRawManual").Invoke(table, new object[] { json });
                if (sb.Length > 1)
                {
                    sb.Append(",\n");
                }
                sb.AppendFormat("\"{0}\": {{\"type\": \"{1}\", \"fields\": {2}}}", asset.Key, asset.Value.Name, JsonUtility.ToJson(table));
            }
            return sb.Append("}\n").ToString();
        }

        /// <summary>Answers a request to one of the plain paths; false when the path is not one of them.</summary>
        public bool Serve(HttpListenerRequest request, byte[] body, HttpListenerResponse response)
        {
            string path = request.Url.AbsolutePath;
            string[] parts = path.Split('/');
            byte[] reply;
            if (request.HttpMethod == "POST" && path == "/log")
            {
                Dictionary<string, string> form = ReadForm(Encoding.ASCII.GetString(body));
                string filename, content;
                if (!form.TryGetValue("filename", out filename) || !form.TryGetValue("content", out content))
                {
                    response.StatusCode = 400;
                    GameServer.Log("http POST /log without filename and content");
                    return true;
                }
                lock (_logs)
                {
                    _logs.Add(new KeyValuePair<string, string>(filename, content));
                }
                File.WriteAllText(Path.Combine(Folder, "logs", Path.GetFileName(filename)), content);
                GameServer.Log("http POST /log " + filename + " (" + content.Length + " chars) kept");
                reply = Encoding.UTF8.GetBytes("ok");
            }
            else if (request.HttpMethod == "GET" && parts.Length == 5 && parts[1] == "web" && parts[3] == "live")
            {
                string file = Path.Combine(Folder, "web", Path.GetFileName(Uri.UnescapeDataString(parts[4])));
                if (!File.Exists(file))
                {
                    response.StatusCode = 404;
                    GameServer.Log("http GET " + path + " not found");
                    return true;
                }
                reply = File.ReadAllBytes(file);
                GameServer.Log("http GET " + path + " (" + reply.Length + " bytes)");
            }
            else
            {
                return false;
            }
            response.StatusCode = 200;
            response.ContentLength64 = reply.Length;
            response.OutputStream.Write(reply, 0, reply.Length);
            return true;
        }

        // An urlencoded form: name=value pairs joined by '&', '+' for a space, %XX for UTF-8 bytes.
        private static Dictionary<string, string> ReadForm(string text)
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            foreach (string pair in text.Split('&'))
            {
                int eq = pair.IndexOf('=');
                if (eq > 0)
                {
                    form[Uri.UnescapeDataString(pair.Substring(0, eq).Replace('+', ' '))] = Uri.UnescapeDataString(pair.Substring(eq + 1).Replace('+', ' '));
                }
            }
            return form;
        }
    }
}
