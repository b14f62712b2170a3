using System;
using System.Windows;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ZenreVex.Replayer
{
    /// <summary>
    /// Writes a point as {"X":..,"Y":..} with both coordinates rounded to the given number of
    /// decimals.
    /// </summary>
    public class RoundedPointJsonConverter : JsonConverter
    {
        private readonly int _digits;

        public RoundedPointJsonConverter(int digits)
        {
            _digits = digits;
        }

        public override bool CanConvert(Type objectType) => objectType == typeof(Point);

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            var point = (Point)value;
            writer.WriteStartObject();
            writer.WritePropertyName(nameof(Point.X));
            writer.WriteValue(Math.Round(point.X, _digits));
            writer.WritePropertyName(nameof(Point.Y));
            writer.WriteValue(Math.Round(point.Y, _digits));
            writer.WriteEndObject();
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
                return default(Point);

            var obj = JObject.Load(reader);
            return new Point((double)obj[nameof(Point.X)], (double)obj[nameof(Point.Y)]);
        }
    }
}
