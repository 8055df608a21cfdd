/*
 * Wraps a KeyCode so Json.NET writes it through EnumSerializer as the enum's name rather than its
 * number. ReadJson parses the text back, accepting a name or a numeric string; a null or
 * unparsable value becomes the enum's zero value instead of throwing. Equals and GetHashCode
 * compare only key, so two wrappers of one key match as dictionary keys.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;

namespace NorroVik.JsonExtensions
{
	public class SerializedKeyCode
	{
		[JsonConverter(typeof(EnumSerializer<KeyCode>))]
		public KeyCode key;

        public SerializedKeyCode(KeyCode key)
        {
            this.key = key;
        }

		override public bool Equals(object obj)
		{
			return obj is SerializedKeyCode && key == ((SerializedKeyCode)obj).key;
		}
		override public int GetHashCode()
		{
			return key.GetHashCode();
		}
	}

	/// <summary>
	/// Is used for serializing Enums.
	/// </summary>
	/// <typeparam name="T"></typeparam>
	public class EnumSerializer<T> : JsonConverter<T> where T : struct, System.Enum
	{
        // Converts JSON to enum
        public override T ReadJson(JsonReader reader, Type objectType, T existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
			if (reader.Value == null) { return new T(); }
			if (!System.Enum.TryParse(reader.Value.ToString(),out T value)) { return new T(); }
            return value;
        }

		// Converts enum to JSON
		public override void WriteJson(JsonWriter writer, T value, JsonSerializer serializer)
		{
			writer.WriteValue(value.ToString());
		}
	}
}
