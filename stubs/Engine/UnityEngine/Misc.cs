// Stand-ins for UnityEngine's attributes, JsonUtility (handed on to Newtonsoft.Json) and TouchScreenKeyboard.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DisallowMultipleComponent : Attribute
    {
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json)
        {
            // Unlike Unity's JsonUtility, Newtonsoft.Json also fills public properties and
            // dictionaries.
            return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(json);
        }
    }

    public class TouchScreenKeyboard
    {
    }
}
