using System.Collections.Generic;
using System.IO;
using Localization;

namespace App
{
    /// <summary>
    /// The OAuth client the mailbox link signs in with, taken from a client file the user imports
    /// (the provider's JSON download, with the client under "installed" or "web").
    /// </summary>
    public sealed class ClientCredentials
    {
        public string ClientId = StringTable.CachedString3();

        internal static string ClientPath => Path.Combine(Program.DataDir, "mail-client.json");

        /// <summary>
        /// The imported client, or null when none is imported or the stored file is unusable.
        /// </summary>
        public static ClientCredentials Default()
        {
            try {
                return File.Exists(ClientPath) ? Read(File.ReadAllText(ClientPath)) : null;
            }
            catch {
                return null;
            }
        }

        /// <summary>
        /// Copies a client file into the data directory. A file without a client id throws and
        /// leaves the imported one unchanged.
        /// </summary>
        public static void Save(string path)
        {
            string text = File.ReadAllText(path);
            if (Read(text) == null) {
                throw new InvalidDataException();
            }
            Directory.CreateDirectory(Program.DataDir);
            File.WriteAllText(ClientPath, text);
        }

        private static ClientCredentials Read(string text)
        {
            Dictionary<string, object> file = JsonReader.ParseDictionary(text);
            Dictionary<string, object> client = JsonReader.GetObject(file, "installed") ?? JsonReader.GetObject(file, "web");
            string id = JsonReader.GetString(client, "client_id");
            return id.Length == 0 ? null : new ClientCredentials { ClientId = id };
        }
    }
}
