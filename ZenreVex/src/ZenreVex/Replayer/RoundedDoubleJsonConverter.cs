using System;
using Newtonsoft.Json;

namespace ZenreVex.Replayer
{
    /// <summary>
    /// Writes a double rounded to the given number of decimals, so theme files stay readable.
    /// </summary>
    public class RoundedDoubleJsonConverter : JsonConverter
    {
        private readonly int _digits;

        public RoundedDoubleJsonConverter(int digits)
        {
            _digits = digits;
        }

        public override bool CanConvert(Type objectType) => objectType == typeof(double);

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            writer.WriteValue(Math.Round((double)value, _digits));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            return reader.TokenType == JsonToken.Null ? 0d : Convert.ToDouble(reader.Value, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
