// ReSharper disable RedundantUsingDirective
using Locker.Tools.Core;
// ReSharper restore RedundantUsingDirective
namespace Locker.Tools.Core
{

	[System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "10.4.5.0 (Newtonsoft.Json v12.0.0.0)")]
	public class GvmDTO2
	{
		[Newtonsoft.Json.JsonProperty("id", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public long Id { get; set; }

		[Newtonsoft.Json.JsonProperty("nome", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public string Nome { get; set; }

		[Newtonsoft.Json.JsonProperty("modelo", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public string Modelo { get; set; }

		[Newtonsoft.Json.JsonProperty("ultimaComunicacao", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public System.DateTimeOffset? UltimaComunicacao { get; set; }

		[Newtonsoft.Json.JsonProperty("refLocal", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public long? RefLocal { get; set; }

		[Newtonsoft.Json.JsonProperty("latitude", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public string Latitude { get; set; }

		[Newtonsoft.Json.JsonProperty("longitude", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public string Longitude { get; set; }

		[Newtonsoft.Json.JsonProperty("produtos", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public System.Collections.Generic.ICollection<ProdutoDTO> Produtos { get; set; }
	}
}
