/*
 * Json.NET converter that hands any JSON value to its target as text and, through CanWrite being
 * false, leaves writing to default serialization.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Solderel.Core
{
	public class StringConverter : JsonConverter
	{
		public override bool CanConvert(Type objectType)
		{
			return true;
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			// Objects come back as indented JSON text, while a string token returns its bare
			// value.
			return JToken.Load(reader).ToString();
		}

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			throw new NotSupportedException();
		}

		public override bool CanWrite
		{
			get
			{
				return false;
			}
		}
	}
}
