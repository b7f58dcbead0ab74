/*
 * Defines the JSON shapes sent to and read from the measurement repository, mapped with Newtonsoft
 * attributes onto camelCase keys. Most classes use opt-in serialization, so only members with a
 * JsonProperty attribute cross the wire. Measurement values and summaries are carried as raw
 * JObject data. BaseMeasurementValue and BaseSummary turn that data into typed objects and back.
 * Attachment travels outside the JSON, as the client switches to a multipart upload when a request
 * has any.
 */
namespace Keysight.N8844A
{
    using System.Collections.Generic;
    using System;
    using Newtonsoft.Json;
	using Newtonsoft.Json.Linq;
	using Newtonsoft.Json.Converters;
    using Keysight.Client;

    /// <summary>
    /// Has no access modifier, so it is internal to the assembly. It has no opt-in attribute, so
    /// every public property binds by its JsonProperty key.
    /// </summary>
    class IdentityConfiguration {
        [JsonProperty("authenticationMode")]
        public string AuthenticationMode { get; set; }

        [JsonProperty("kcsUrl")]
        public string KcsUrl { get; set; }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class Dataset
    {
		/// <summary>
		/// Id is a non-nullable int, and null values are ignored on read. If the server sends a
		/// null id, Id keeps its default of 0.
		/// </summary>
		[JsonProperty("id", Required = Required.AllowNull, NullValueHandling = NullValueHandling.Ignore)]
		public int Id { get; set; }

		[JsonProperty("name", Required = Required.AllowNull, NullValueHandling = NullValueHandling.Ignore)]
		public string Name { get; set; }

		/// <summary>
		/// With null values ignored on read, a JSON null here leaves the initializer's false in
		/// place instead of failing to convert to bool.
		/// </summary>
		[JsonProperty("precomputed", NullValueHandling = NullValueHandling.Ignore)]
		public bool Precomputed { get; set; } = false;
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class DatasetStatistics
    {
		[JsonProperty("measurementCount", Required = Required.AlwaysIncludeOrFail)]
		public int MeasurementCount { get; set; }

		/// <summary>
		/// JSON object keys are always strings. Newtonsoft parses each key into the int dictionary
		/// key, so a non-numeric key makes deserialization throw.
		/// </summary>
		[JsonProperty("measurementDefinitionCounts", Required = Required.AlwaysIncludeOrFail)]
		public Dictionary<int, int> MeasurementDefinitionCounts { get; set; }

		[JsonProperty("samplePropertyValues", Required = Required.AlwaysIncludeOrFail)]
		public Dictionary<int, string[]> SamplePropertyValues { get; set; }
    }

    /// <summary>
    /// Carries no attributes and no opt-in setting, so all six public properties serialize under
    /// their C# names. On read, Newtonsoft matches names without regard to case, so camelCase keys
    /// still bind.
    /// </summary>
    public class Explanation
    {
        public bool  IsRange                    { get; set; }
        public double FitnessScore            { get; set; }
        public int PropertyDefinitionId       { get; set; }
        public string Value                   { get; set; }
        public string MinimumValue            { get; set; }
        public string MaximumValue            { get; set; }  
    }

	[JsonObject(MemberSerialization.OptIn)]
	public class Property
	{
		[JsonProperty("propertyDefinitionName", Required = Required.AllowNull, NullValueHandling = NullValueHandling.Ignore)]
		public string PropertyDefinitionName { get; set; }

		[JsonProperty("propertyDefinitionGroup", Required = Required.AllowNull, NullValueHandling = NullValueHandling.Ignore)]
		public string PropertyDefinitionGroup { get; set; }

		[JsonProperty("value", Required = Required.AllowNull, NullValueHandling = NullValueHandling.Ignore)]
		public string Value { get; set; }
	}

	[JsonObject(MemberSerialization.OptIn)]
    public class AttachmentInfo
    {
  		[JsonProperty("numberOfAttachments", Required = Required.AllowNull, NullValueHandling = NullValueHandling.Ignore)]
		public int NumberOfAttachments { get; set; }

		[JsonProperty("totalNumberOfBytes", Required = Required.AllowNull, NullValueHandling = NullValueHandling.Ignore)]
		public long TotalNumberOfBytes { get; set; }
    }

    [JsonObject(MemberSerialization.OptIn)]
	public class Measurement
	{
		[JsonProperty("measurementDefinitionName", Required = Required.AllowNull, NullValueHandling = NullValueHandling.Ignore)]
		public string MeasurementDefinitionName { get; set; }

		[JsonProperty("measurementDefinitionGroup", Required = Required.AllowNull, NullValueHandling = NullValueHandling.Ignore)]
		public string MeasurementDefinitionGroup { get; set; }

		/// <summary>
		/// Kept as an untyped JObject so one Measurement class can hold any value kind. Callers
		/// convert it with a concrete type's FromJObject, for example
		/// WaveformMeasurement.FromJObject(measurement.Value).
		/// </summary>
		[JsonProperty("value", Required = Required.AllowNull, NullValueHandling = NullValueHandling.Ignore)]
		public JObject Value { get; set; }

		/// <summary>
		/// Serializes the value once, at assignment. Later changes to the original object do not
		/// reach Value unless SetValue is called again.
		/// </summary>
		public void SetValue<T>(T value) where T : IMeasurementValue => Value = value.ToJObject();
	}

	[JsonObject(MemberSerialization.OptIn)]
    public class DatasetUploadResponse
    {
  		[JsonProperty("dataset", Required = Required.AllowNull, NullValueHandling = NullValueHandling.Ignore)]
		public Dataset Dataset { get; set; }

		[JsonProperty("propertyDefinitions", Required = Required.AllowNull, NullValueHandling = NullValueHandling.Ignore)]
		public List<PropertyDefinitionWithId> PropertyDefinitions { get; set; }

		[JsonProperty("measurementDefinitions", Required = Required.AllowNull, NullValueHandling = NullValueHandling.Ignore)]
		public List<MeasurementDefinitionWithId> MeasurementDefinitions { get; set; }
    }

    /// <summary>
    /// Not a JSON type. It pairs an int ReferenceId with a file name and a factory that opens the
    /// content stream on demand, so no stream is held open until the upload body is built.
    /// </summary>
    public class Attachment
    {       
        public Attachment(int referenceId, string filename, Func<System.IO.Stream> streamSupplier)
        {
            ReferenceId = referenceId;
            StreamSupplier = streamSupplier;
            Filename = filename;
        }

        public int ReferenceId { get; } = -1;
        public Func<System.IO.Stream> StreamSupplier { get; }
        public string Filename { get; }
    }

	[JsonObject(MemberSerialization.OptIn)]
	public class DatasetUploadRequest
	{
		[JsonProperty("datasetName", Required = Required.AllowNull, NullValueHandling = NullValueHandling.Ignore)]
		public string DatasetName { get; set; }

		[JsonProperty("propertyDefinitions", Required = Required.AllowNull, NullValueHandling = NullValueHandling.Ignore)]
		public List<PropertyDefinition> PropertyDefinitions { get; set; } = new List<PropertyDefinition>();

		[JsonProperty("measurementDefinitions", Required = Required.AllowNull, NullValueHandling = NullValueHandling.Ignore)]
		public List<MeasurementDefinition> MeasurementDefinitions { get; set; } = new List<MeasurementDefinition>();

		[JsonProperty("measurementEvents", Required = Required.AllowNull, NullValueHandling = NullValueHandling.Ignore)]
		public List<MeasurementEvent> MeasurementEvents { get; set; } = new List<MeasurementEvent>();

		/// <summary>
		/// Has no JsonProperty, so opt-in serialization leaves it out of the JSON body.
		/// CreateUpdateDatasetAsync checks its Count: zero sends a plain PUT, anything else builds
		/// a multipart request.
		/// </summary>
		public List<Attachment> Attachments { get; set; } = new List<Attachment>();
	}
	/// <summary>
	/// Has no opt-in attribute, but every public property carries a JsonProperty, so the JSON keys
	/// are the same either way. Each list starts empty rather than null.
	/// </summary>
	public class MeasurementEvent
	{
		[JsonProperty("measurements", Required = Required.AllowNull, NullValueHandling = NullValueHandling.Ignore)]
		public List<Measurement> Measurements  { get; set; } = new List<Measurement>();

		[JsonProperty("properties", Required = Required.AllowNull, NullValueHandling = NullValueHandling.Ignore)]
		public List<Property> Properties  { get; set; } = new List<Property>();

		[JsonProperty("attachmentReferences", Required = Required.AllowNull, NullValueHandling = NullValueHandling.Ignore)]
		public List<int> AttachmentReferences { get; set; } = new List<int>();
	}

	[JsonObject(MemberSerialization.OptIn)]
	public class User
	{
		[JsonProperty("email", Required = Required.AllowNull, NullValueHandling = NullValueHandling.Ignore)]
		public string Email { get; set; }

		[JsonProperty("fullName", Required = Required.AllowNull, NullValueHandling = NullValueHandling.Ignore)]
		public string FullName { get; set; }

		/// <summary>
		/// Like Dataset.Precomputed, a null from the server is ignored on read and leaves this
		/// false.
		/// </summary>
		[JsonProperty("isSiteAdmin", Required = Required.AllowNull, NullValueHandling = NullValueHandling.Ignore)]
		public bool IsSiteAdmin { get; set; }
	}

	[JsonObject(MemberSerialization.OptIn)]
	public class PropertyDefinition
	{
		[JsonProperty("name", Required = Required.AllowNull, NullValueHandling = NullValueHandling.Ignore)]
		public string Name { get; set; }

		[JsonProperty("group", Required = Required.AllowNull, NullValueHandling = NullValueHandling.Ignore)]
		public string Group { get; set; }

		/// <summary>
		/// StringEnumConverter writes the enum member's name instead of its number. Text is used
		/// whenever the caller does not set another type.
		/// </summary>
		[JsonProperty("propertyType", Required = Required.AllowNull, NullValueHandling = NullValueHandling.Ignore)]
		[JsonConverter(typeof(StringEnumConverter))]
		public PropertyType PropertyType { get; set; } = PropertyType.Text;
	}

    /// <summary>
    /// Adds only the server-assigned id. Name, group and type are inherited with their JSON keys,
    /// so one object can be read from the server and sent back unchanged.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class PropertyDefinitionWithId : PropertyDefinition
    {
		[JsonProperty("id", Required = Required.AllowNull, NullValueHandling = NullValueHandling.Ignore)]
        public int Id { get; set; }
    }

    /// <summary>
    /// The type parameter lets the static FromJObject return the concrete subclass. ToJObject
    /// serializes the runtime object, so a WaveformMeasurement yields xValues and yValues keys.
    /// </summary>
    public abstract class BaseMeasurementValue<T> : IMeasurementValue
    {
        public JObject ToJObject() { return JObject.FromObject(this); }
        /// <summary>
        /// Static, so it is called through the subclass, as WaveformMeasurement.FromJObject(obj).
        /// It does not go through an instance.
        /// </summary>
        public static T FromJObject(JObject jObject) { return jObject.ToObject<T>(); }
    }

    public class WaveformMeasurement : BaseMeasurementValue<WaveformMeasurement>
    {
        [JsonProperty("xValues", Required = Required.AlwaysIncludeOrFail)]
        public List<double> XValues { get; set; }

        [JsonProperty("yValues", Required = Required.AlwaysIncludeOrFail)]
        public List<double> YValues { get; set; }
    }

    /// <summary>
    /// Provides only the static FromJObject conversion. Summary classes are read from JObject data
    /// and, unlike measurement values, have no ToJObject.
    /// </summary>
    public class BaseSummary<T>
    {
        public static T FromJObject(JObject jObject) { return jObject.ToObject<T>(); }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class GlobalEyeSummary : BaseSummary<GlobalEyeSummary>
    {
        [JsonProperty("width", Required = Required.AlwaysIncludeOrFail)]
        public int Width { get; set; }

        [JsonProperty("height", Required = Required.AlwaysIncludeOrFail)]
        public int Height { get; set; }

        [JsonProperty("xMin", Required = Required.AlwaysIncludeOrFail)]
        public int XMin { get; set; }

        [JsonProperty("yMin", Required = Required.AlwaysIncludeOrFail)]
        public int YMin { get; set; }

        [JsonProperty("xRange", Required = Required.AlwaysIncludeOrFail)]
        public int XRange { get; set; }

        [JsonProperty("yRange", Required = Required.AlwaysIncludeOrFail)]
        public int YRange { get; set; }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class EyeSummary : BaseSummary<EyeSummary>
    {
        /// <summary>
        /// Holds histogram values as a flat list of doubles. Its relation to GlobalEyeSummary's
        /// width and height is not fixed by this type.
        /// </summary>
        [JsonProperty("histogram", Required = Required.AlwaysIncludeOrFail)]
        public List<double> Histogram { get; set; }
    }
}
