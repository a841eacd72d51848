// Stand-in for Unity's ScriptableObject (data assets) and TextAsset (text files from Resources).
using System;
using System.Text;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            SerializationDefaults.Fill(so);
            so.Awaken();
            return so;
        }

        internal void Awaken()
        {
            Messages.Call(this, "Awake");
            Messages.Call(this, "OnEnable");
        }
    }

    public class TextAsset : Object
    {
        readonly byte[] data;

        public TextAsset() : this("")
        {
        }

        public TextAsset(string text) => data = Encoding.UTF8.GetBytes(text);

        internal TextAsset(byte[] bytes) => data = bytes;

        public string text => Encoding.UTF8.GetString(data).TrimStart('\uFEFF');

        public byte[] bytes => data;

        public override string ToString() => text;
    }
}
