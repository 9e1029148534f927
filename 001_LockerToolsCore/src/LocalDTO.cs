// ReSharper disable RedundantUsingDirective
using Locker.Tools.Core;
// ReSharper restore RedundantUsingDirective
namespace Locker.Tools.Core
{

	[System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "10.4.5.0 (Newtonsoft.Json v12.0.0.0)")]
	public class LocalDTO
	{
		[Newtonsoft.Json.JsonProperty("id", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public long Id { get; set; }

		[Newtonsoft.Json.JsonProperty("nome", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public string Nome { get; set; }

		[Newtonsoft.Json.JsonProperty("morada", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public string Morada { get; set; }

		[Newtonsoft.Json.JsonProperty("codigoPostal", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public string CodigoPostal { get; set; }

		[Newtonsoft.Json.JsonProperty("localidade", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public string Localidade { get; set; }

		[Newtonsoft.Json.JsonProperty("latitude", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public string Latitude { get; set; }

		[Newtonsoft.Json.JsonProperty("longitude", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public string Longitude { get; set; }
	}
}
