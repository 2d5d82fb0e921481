// Stand-in for the SmartFoxServer 2X client API (Sfs2X.Entities.Data): typed containers SFSObject and SFSArray.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Sfs2X.Util;

namespace Sfs2X.Entities.Data
{
    public enum SFSDataType { BOOL, BYTE, INT, LONG, FLOAT, DOUBLE, UTF_STRING, BYTE_ARRAY, INT_ARRAY, LONG_ARRAY, SFS_ARRAY, SFS_OBJECT }

    /// <summary>A value with the wire type it was put with.</summary>
    public class SFSDataWrapper
    {
        public SFSDataWrapper(SFSDataType type, object data) { Type = type; Data = data; }
        public SFSDataType Type { get; }
        public object Data { get; }

        // Numbers read as another numeric type are converted; a missing value gives the default.
        internal static T As<T>(SFSDataWrapper w) where T : struct
        {
            return w != null && w.Data is IConvertible c ? (T)c.ToType(typeof(T), CultureInfo.InvariantCulture) : default(T);
        }

        internal static void Dump(StringBuilder sb, string indent, string key, SFSDataWrapper w)
        {
            sb.Append(indent).Append('(').Append(w.Type.ToString().ToLowerInvariant()).Append(") ").Append(key).Append(':');
            switch (w.Data)
            {
                case SFSObject o: sb.AppendLine(); o.Dump(sb, indent + "    "); break;
                case SFSArray a: sb.AppendLine(); a.Dump(sb, indent + "    "); break;
                case ByteArray b: sb.Append(" [").Append(string.Join(", ", b.Bytes ?? new byte[0])).AppendLine("]"); break;
                case Array arr: sb.Append(" [").Append(string.Join(", ", arr.Cast<object>())).AppendLine("]"); break;
                case null: sb.AppendLine(" null"); break;
                default: sb.Append(' ').AppendLine(Convert.ToString(w.Data, CultureInfo.InvariantCulture)); break;
            }
        }
    }

    /// <summary>
    /// Unlike the SmartFoxServer interface, this one lacks PutFloat, PutDouble and PutSFSObject, so
    /// callers need the SFSObject class for those.
    /// </summary>
    public interface ISFSObject
    {
        bool ContainsKey(string key);
        string[] GetKeys();
        bool GetBool(string key);
        byte GetByte(string key);
        int GetInt(string key);
        long GetLong(string key);
        float GetFloat(string key);
        double GetDouble(string key);
        string GetUtfString(string key);
        ByteArray GetByteArray(string key);
        int[] GetIntArray(string key);
        long[] GetLongArray(string key);
        ISFSArray GetSFSArray(string key);
        ISFSObject GetSFSObject(string key);
        void PutBool(string key, bool val);
        void PutByte(string key, byte val);
        void PutInt(string key, int val);
        void PutLong(string key, long val);
        void PutUtfString(string key, string val);
        void PutByteArray(string key, ByteArray val);
        void PutLongArray(string key, long[] val);
        void PutSFSArray(string key, ISFSArray val);
        string GetDump();
    }

    public interface ISFSArray : ICollection
    {
        ISFSObject GetSFSObject(int index);
        void AddSFSObject(ISFSObject val);
        string GetDump();
    }

    public class SFSObject : ISFSObject
    {
        readonly Dictionary<string, SFSDataWrapper> data = new Dictionary<string, SFSDataWrapper>();

        public SFSDataWrapper GetData(string key) { SFSDataWrapper w; return data.TryGetValue(key, out w) ? w : null; }
        public void Put(string key, SFSDataWrapper val) { data[key] = val; }
        public bool ContainsKey(string key) { return data.ContainsKey(key); }
        public string[] GetKeys() { return data.Keys.ToArray(); }

        public bool GetBool(string key) { return SFSDataWrapper.As<bool>(GetData(key)); }
        public byte GetByte(string key) { return SFSDataWrapper.As<byte>(GetData(key)); }
        public int GetInt(string key) { return SFSDataWrapper.As<int>(GetData(key)); }
        public long GetLong(string key) { return SFSDataWrapper.As<long>(GetData(key)); }
        public float GetFloat(string key) { return SFSDataWrapper.As<float>(GetData(key)); }
        public double GetDouble(string key) { return SFSDataWrapper.As<double>(GetData(key)); }
        public string GetUtfString(string key) { return GetData(key)?.Data as string; }
        public ByteArray GetByteArray(string key) { return GetData(key)?.Data as ByteArray; }
        public int[] GetIntArray(string key) { return GetData(key)?.Data is Array a ? a.Cast<object>().Select(Convert.ToInt32).ToArray() : null; }
        public long[] GetLongArray(string key) { return GetData(key)?.Data is Array a ? a.Cast<object>().Select(Convert.ToInt64).ToArray() : null; }
        public ISFSArray GetSFSArray(string key) { return GetData(key)?.Data as ISFSArray; }
        public ISFSObject GetSFSObject(string key) { return GetData(key)?.Data as ISFSObject; }

        public void PutBool(string key, bool val) { Put(key, new SFSDataWrapper(SFSDataType.BOOL, val)); }
        public void PutByte(string key, byte val) { Put(key, new SFSDataWrapper(SFSDataType.BYTE, val)); }
        public void PutInt(string key, int val) { Put(key, new SFSDataWrapper(SFSDataType.INT, val)); }
        public void PutLong(string key, long val) { Put(key, new SFSDataWrapper(SFSDataType.LONG, val)); }
        public void PutFloat(string key, float val) { Put(key, new SFSDataWrapper(SFSDataType.FLOAT, val)); }
        public void PutDouble(string key, double val) { Put(key, new SFSDataWrapper(SFSDataType.DOUBLE, val)); }
        public void PutUtfString(string key, string val) { Put(key, new SFSDataWrapper(SFSDataType.UTF_STRING, val)); }
        public void PutByteArray(string key, ByteArray val) { Put(key, new SFSDataWrapper(SFSDataType.BYTE_ARRAY, val)); }
        public void PutLongArray(string key, long[] val) { Put(key, new SFSDataWrapper(SFSDataType.LONG_ARRAY, val)); }
        public void PutSFSArray(string key, ISFSArray val) { Put(key, new SFSDataWrapper(SFSDataType.SFS_ARRAY, val)); }
        public void PutSFSObject(string key, ISFSObject val) { Put(key, new SFSDataWrapper(SFSDataType.SFS_OBJECT, val)); }

        public string GetDump() { var sb = new StringBuilder(); Dump(sb, ""); return sb.ToString(); }
        internal void Dump(StringBuilder sb, string indent) { foreach (var kv in data) SFSDataWrapper.Dump(sb, indent, kv.Key, kv.Value); }
    }

    public class SFSArray : ISFSArray
    {
        readonly List<SFSDataWrapper> items = new List<SFSDataWrapper>();

        public int Count { get { return items.Count; } }
        public SFSDataWrapper GetWrappedElementAt(int index) { return items[index]; }
        public void Add(SFSDataWrapper val) { items.Add(val); }
        public void RemoveElementAt(int index) { items.RemoveAt(index); }
        public ISFSObject GetSFSObject(int index) { return items[index].Data as ISFSObject; }
        public void AddSFSObject(ISFSObject val) { Add(new SFSDataWrapper(SFSDataType.SFS_OBJECT, val)); }

        public string GetDump() { var sb = new StringBuilder(); Dump(sb, ""); return sb.ToString(); }
        internal void Dump(StringBuilder sb, string indent) { for (int i = 0; i < items.Count; i++) SFSDataWrapper.Dump(sb, indent, i.ToString(), items[i]); }

        // Enumerates the values themselves, so `foreach (ISFSObject o in array)` works.
        public IEnumerator GetEnumerator() { return items.Select(w => w.Data).GetEnumerator(); }
        public bool IsSynchronized { get { return false; } }
        public object SyncRoot { get { return this; } }
        public void CopyTo(Array array, int index) { items.Select(w => w.Data).ToArray().CopyTo(array, index); }
    }
}
