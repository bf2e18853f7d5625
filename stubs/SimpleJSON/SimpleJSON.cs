// Stand-in for SimpleJSON (headless): JSON.Parse and the key lookups GTil makes, parsed by LitJson.
using LitJson;

namespace SimpleJSON
{
    public static class JSON
    {
        // Text that is not JSON gives a node that compares == null, like a missing key.
        public static JSONNode Parse(string aJSON)
        {
            try
            {
                return new JSONNode(JsonMapper.ToObject(aJSON));
            }
            catch (JsonException)
            {
                return new JSONNode(null);
            }
        }
    }

    public class JSONNode
    {
        readonly JsonData data;

        internal JSONNode(JsonData data)
        {
            this.data = data;
        }

        // A missing key (or a JSON null) gives a node that compares == null and yields more such nodes.
        public JSONNode this[string aKey]
        {
            get { return new JSONNode(data != null && data.IsObject && data.ContainsKey(aKey) ? data[aKey] : null); }
        }

        public static explicit operator string(JSONNode d)
        {
            if (d == null) return null;
            return d.data.IsString ? (string)d.data : d.data.ToJson();
        }

        public static bool operator ==(JSONNode a, object b)
        {
            if (b == null) return a is null || a.data == null;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(JSONNode a, object b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return this == obj;
        }

        public override int GetHashCode()
        {
            return data == null ? 0 : data.GetHashCode();
        }
    }
}
