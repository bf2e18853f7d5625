// Stand-in for the Unity engine (headless): assets (Sprite, Texture2D, Material, AudioClip, AnimationClip).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public byte[] bytes;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public bool LoadImage(byte[] data)
        {
            if (data == null)
            {
                return false;
            }
            bytes = data;
            // Any non-null bytes are kept and accepted without decoding, where Unity returns false
            // for data that is not a valid image; only a PNG header changes the size, read from
            // its IHDR width and height.
            if (data.Length >= 24 && data[0] == 0x89 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G')
            {
                width = ReadInt(data, 16);
                height = ReadInt(data, 20);
            }
            return true;
        }

        private static int ReadInt(byte[] d, int at) => (d[at] << 24) | (d[at + 1] << 16) | (d[at + 2] << 8) | d[at + 3];
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; set; }
        public Rect rect { get; set; }
        public Vector2 pivot { get; set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            Sprite sprite = new Sprite();
            sprite.texture = texture;
            sprite.rect = rect;
            sprite.pivot = pivot;
            sprite.name = texture != null ? texture.name : "";
            return sprite;
        }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Material() { }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public void SetVector(string name, Vector4 value) { vectors[name] = value; }
        public void SetFloat(string name, float value) { floats[name] = value; }
        public void SetColor(string name, Color value) { colors[name] = value; }
        public Color GetColor(string name) => colors.TryGetValue(name, out var c) ? c : Color.white;
    }

    public class AudioClip : Object
    {
    }

    public class AnimationClip : Object
    {
    }
}
