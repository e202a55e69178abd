// Stand-in for the cloud drive server (not part of the product): its settings, read from the
// plain key = value file next to the program.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace CloudServer
{
    public class Settings
    {
        public int Port = 8080;
        public string DataFolder = "data";
        public Dictionary<string, string> Users = new Dictionary<string, string>();
        public long QuotaBytes = 100L * 1024 * 1024;
        public string Version = "2.5.0";
        public List<string> FilenameFilter = new List<string>();
        public bool PasswordRequired = false;
        public bool GlobalSharable = true;
        public bool UserSharable = true;
        public int? ExpirationMaxDays = null;
        public int? MaxDownload = null;
        public List<string> UploadForbidden = new List<string>();

        public static Settings Load(string path)
        {
            var settings = new Settings();
            foreach (var line in File.ReadAllLines(path))
            {
                var text = line.Trim();
                int eq = text.IndexOf('=');
                if (text.StartsWith("#") || eq < 0) continue;
                string key = text.Substring(0, eq).Trim();
                string value = text.Substring(eq + 1).Trim();
                switch (key)
                {
                    case "port": settings.Port = int.Parse(value); break;
                    case "dataFolder": settings.DataFolder = value; break;
                    case "users":
                        foreach (var user in List(value))
                        {
                            int colon = user.IndexOf(':');
                            settings.Users[user.Substring(0, colon)] = user.Substring(colon + 1);
                        }
                        break;
                    case "quotaBytes": settings.QuotaBytes = long.Parse(value); break;
                    case "version": settings.Version = value; break;
                    case "filenameFilter": settings.FilenameFilter = List(value); break;
                    case "PasswordRequired": settings.PasswordRequired = bool.Parse(value); break;
                    case "GlobalSharable": settings.GlobalSharable = bool.Parse(value); break;
                    case "UserSharable": settings.UserSharable = bool.Parse(value); break;
                    case "ExpirationMaxDays": settings.ExpirationMaxDays = Number(value); break;
                    case "maxDownload": settings.MaxDownload = Number(value); break;
                    case "uploadForbidden": settings.UploadForbidden = List(value); break;
                }
            }
            if (!Path.IsPathRooted(settings.DataFolder))
            {
                settings.DataFolder = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(path)), settings.DataFolder);
            }
            return settings;
        }

        private static List<string> List(string value)
        {
            return value.Split(',').Select(v => v.Trim()).Where(v => v.Length > 0).ToList();
        }

        private static int? Number(string value)
        {
            return value.Length == 0 ? (int?)null : int.Parse(value);
        }
    }
}
