/*
 * Writes a BigNumber into JSON as its full precision text and reads it back, so the save keeps
 * numbers of any size.
 */
using System;
using Newtonsoft.Json;

public class BigNumberConverter : JsonConverter<BigNumber>
{
    public override void WriteJson(JsonWriter writer, BigNumber value, JsonSerializer serializer)
    {
        writer.WriteValue(value.ToString());
    }

    public override BigNumber ReadJson(JsonReader reader, Type objectType, BigNumber existingValue, bool hasExistingValue, JsonSerializer serializer)
    {
        return reader.Value == null ? null : new BigNumber(reader.Value.ToString());
    }
}
