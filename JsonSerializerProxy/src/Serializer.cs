/*
 * Wraps Newtonsoft.Json behind IJsonSerializer; Serialize applies the shared settings built once
 * in the constructor, while both Deserialize overloads parse with library defaults.
 */
using System;
using Newtonsoft.Json;
using AlneDor.Framework.Services;

namespace JsonSerializerProxy
{
    public class Serializer
        : IJsonSerializer
    {
        private JsonConverter[] JavaScriptConverters;
        private readonly JsonSerializerSettings settings;

        public Serializer()
        {
            JavaScriptConverters = new JsonConverter[] { new DateTimeConverter() };
            // Ignore skips a property that points back to an object already being written, so
            // cyclic graphs serialize instead of throwing.
            settings = new JsonSerializerSettings()
            {
                Converters = JavaScriptConverters,
                ReferenceLoopHandling = ReferenceLoopHandling.Ignore
            };
        }

        public string Serialize(object data)
        {
            return JsonConvert.SerializeObject(data, settings);
        }

        public T Deserialize<T>(string json)
        {
            // Null or whitespace input yields default(T), such as null or 0, without parsing.
            return string.IsNullOrWhiteSpace(json) ? default(T) : JsonConvert.DeserializeObject<T>(json);
        }

        public object Deserialize(string json, Type targetType)
        {
            return JsonConvert.DeserializeObject(json, targetType);
        }
    }
}
