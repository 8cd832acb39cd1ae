// Stand-in for the Unity engine's UnityEngine.JsonUtility: JSON of an object's public fields
// (properties are not written, as in Unity), through System.Text.Json.
using System.Reflection;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's JsonUtility, field types here need no [Serializable] attribute, and
    /// dictionaries pass through.
    /// </summary>
    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions Options = CreateOptions();

        private static JsonSerializerOptions CreateOptions()
        {
            DefaultJsonTypeInfoResolver resolver = new DefaultJsonTypeInfoResolver();
            resolver.Modifiers.Add(info =>
            {
                if (info.Kind != JsonTypeInfoKind.Object)
                {
                    return;
                }
                for (int i = info.Properties.Count - 1; i >= 0; i--)
                {
                    if (!(info.Properties[i].AttributeProvider is FieldInfo))
                    {
                        info.Properties.RemoveAt(i);
                    }
                }
            });
            return new JsonSerializerOptions
            {
                IncludeFields = true,
                TypeInfoResolver = resolver,
                Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
            };
        }

        public static string ToJson(object obj)
        {
            return JsonSerializer.Serialize(obj, obj.GetType(), Options);
        }

        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, Options);
        }
    }
}
