// Small working replacement for the AVOSCloud SDK's data store: the rows of a class are kept in a
// JSON file of that name in one folder (AVClient.DataFolder), so what one run saves the next one
// finds. As with the SDK, every call completes on the thread pool.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;

namespace AVOSCloud
{
    public static class AVClient
    {
        public static string DataFolder = "cloud";
        static readonly object s_lock = new object();
        internal static readonly List<Task> s_saves = new List<Task>();

        /// <summary>For the host: lets the saves started before it quits reach the file.</summary>
        public static void WaitForSaves()
        {
            lock (s_saves) Task.WaitAll(s_saves.ToArray(), 5000);
        }

        static string FileOf(string className) { return Path.Combine(DataFolder, className + ".json"); }

        internal static List<Dictionary<string, object>> Read(string className)
        {
            lock (s_lock)
            {
                var file = FileOf(className);
                if (!File.Exists(file)) return new List<Dictionary<string, object>>();
                var rows = JsonSerializer.Deserialize<List<Dictionary<string, JsonElement>>>(File.ReadAllText(file));
                return rows.Select(r => r.ToDictionary(kv => kv.Key, kv => Plain(kv.Value))).ToList();
            }
        }

        internal static void Write(string className, Dictionary<string, object> row)
        {
            lock (s_lock)
            {
                var rows = Read(className);
                int i = rows.FindIndex(r => Equals(r["objectId"], row["objectId"]));
                if (i < 0) rows.Add(row); else rows[i] = row;
                Directory.CreateDirectory(DataFolder);
                File.WriteAllText(FileOf(className), JsonSerializer.Serialize(rows));
            }
        }

        static object Plain(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number: int i; return e.TryGetInt32(out i) ? (object)i : e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }
    }

    public class AVObject
    {
        readonly Dictionary<string, object> m_data = new Dictionary<string, object>();
        public string ClassName { get; private set; }
        public string ObjectId { get { object id; return m_data.TryGetValue("objectId", out id) ? (string)id : null; } }

        public AVObject(string className) { ClassName = className; }
        internal AVObject(string className, Dictionary<string, object> row) : this(className) { m_data = row; }

        public object this[string key]
        {
            get { return m_data[key]; }
            set { m_data[key] = value; }
        }
        internal bool Has(string key, object value) { object v; return m_data.TryGetValue(key, out v) && Equals(v, value); }
        internal object Get(string key) { object v; m_data.TryGetValue(key, out v); return v; }

        /// <summary>Stores the row; the first save gives it its ObjectId, later ones replace it.</summary>
        public Task SaveAsync()
        {
            var task = Task.Run(() =>
            {
                // The objectId is made here on the client from a GUID, whereas the real service
                // assigns it on its server when the row is first saved.
                if (ObjectId == null) m_data["objectId"] = Guid.NewGuid().ToString("N");
                AVClient.Write(ClassName, new Dictionary<string, object>(m_data));
            });
            lock (AVClient.s_saves) AVClient.s_saves.Add(task);
            return task;
        }
    }

    public class AVQuery<T> where T : AVObject
    {
        readonly string m_className;
        readonly List<KeyValuePair<string, object>> m_where = new List<KeyValuePair<string, object>>();
        string m_orderBy;
        bool m_descending;
        int m_limit = 100; // the service's default page size

        public AVQuery(string className) { m_className = className; }

        public AVQuery<T> WhereEqualTo(string key, object value)
        {
            m_where.Add(new KeyValuePair<string, object>(key, value));
            return this;
        }

        public AVQuery<T> OrderBy(string key)
        {
            m_orderBy = key;
            m_descending = false;
            return this;
        }

        public AVQuery<T> OrderByDescending(string key)
        {
            m_orderBy = key;
            m_descending = true;
            return this;
        }

        public AVQuery<T> Limit(int count)
        {
            m_limit = count;
            return this;
        }

        public Task<IEnumerable<T>> FindAsync()
        {
            return Task.Run(() =>
            {
                // Every query reads the whole file and filters in memory, whereas the real service
                // filters and sorts on its server.
                var rows = AVClient.Read(m_className).Select(r => new AVObject(m_className, r))
                    .Where(o => m_where.All(w => o.Has(w.Key, w.Value)));
                if (m_orderBy != null)
                    rows = m_descending ? rows.OrderByDescending(o => o.Get(m_orderBy) as IComparable) : rows.OrderBy(o => o.Get(m_orderBy) as IComparable);
                return rows.Take(m_limit).Cast<T>().ToList().AsEnumerable();
            });
        }
    }
}
