// ReSharper disable RedundantUsingDirective
using Locker.Tools.Core;
// ReSharper restore RedundantUsingDirective
namespace Locker.Tools.Core
{

	[System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "10.4.5.0 (Newtonsoft.Json v12.0.0.0)")]
	public class VendaDTO
	{
		[Newtonsoft.Json.JsonProperty("id", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public long Id { get; set; }

		[Newtonsoft.Json.JsonProperty("refGvm", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public long? RefGvm { get; set; }

		[Newtonsoft.Json.JsonProperty("refProduto", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public long? RefProduto { get; set; }

		[Newtonsoft.Json.JsonProperty("vasilhame", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public bool Vasilhame { get; set; }

		[Newtonsoft.Json.JsonProperty("guid", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public string Guid { get; set; }

		[Newtonsoft.Json.JsonProperty("origem", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public Locker.Tools.Core.TipoOrigem Origem { get; set; }
	}
}
