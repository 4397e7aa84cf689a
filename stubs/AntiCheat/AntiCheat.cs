// Stand-in for the Anti-Cheat Toolkit's obscured types (CodeStage.AntiCheat.ObscuredTypes):
// ObscuredFloat, ObscuredInt and ObscuredLong hold their value as it is (the library's memory
// masking is not reproduced), convert to and from the plain type, and are saved in JSON as the
// plain number.
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace CodeStage.AntiCheat.ObscuredTypes {

[JsonConverter(typeof(ObscuredFloatJsonConverter))]
public struct ObscuredFloat {
	float value;

	public ObscuredFloat(float value) {
		this.value = value;
	}
	public static implicit operator ObscuredFloat(float value) { return new ObscuredFloat(value); }
	public static implicit operator float(ObscuredFloat value) { return value.value; }
	public override string ToString() { return value.ToString(); }
}

[JsonConverter(typeof(ObscuredIntJsonConverter))]
public struct ObscuredInt {
	int value;

	public ObscuredInt(int value) {
		this.value = value;
	}
	public static implicit operator ObscuredInt(int value) { return new ObscuredInt(value); }
	public static implicit operator int(ObscuredInt value) { return value.value; }
	public static ObscuredInt operator ++(ObscuredInt input) { return new ObscuredInt(input.value + 1); }
	public override string ToString() { return value.ToString(); }
}

[JsonConverter(typeof(ObscuredLongJsonConverter))]
public struct ObscuredLong {
	long value;

	public ObscuredLong(long value) {
		this.value = value;
	}
	public static implicit operator ObscuredLong(long value) { return new ObscuredLong(value); }
	public static implicit operator long(ObscuredLong value) { return value.value; }
	public override string ToString() { return value.ToString(); }
}

// The JSON form of each is its plain number.
public class ObscuredFloatJsonConverter : JsonConverter<ObscuredFloat> {
	public override ObscuredFloat Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) {
		return new ObscuredFloat(reader.GetSingle());
	}
	public override void Write(Utf8JsonWriter writer, ObscuredFloat value, JsonSerializerOptions options) {
		writer.WriteNumberValue((float)value);
	}
}

public class ObscuredIntJsonConverter : JsonConverter<ObscuredInt> {
	public override ObscuredInt Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) {
		return new ObscuredInt(reader.GetInt32());
	}
	public override void Write(Utf8JsonWriter writer, ObscuredInt value, JsonSerializerOptions options) {
		writer.WriteNumberValue((int)value);
	}
}

public class ObscuredLongJsonConverter : JsonConverter<ObscuredLong> {
	public override ObscuredLong Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) {
		return new ObscuredLong(reader.GetInt64());
	}
	public override void Write(Utf8JsonWriter writer, ObscuredLong value, JsonSerializerOptions options) {
		writer.WriteNumberValue((long)value);
	}
}

}
