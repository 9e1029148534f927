// ReSharper disable RedundantUsingDirective
using Locker.Tools.Core;
// ReSharper restore RedundantUsingDirective
namespace Locker.Tools.Core
{

	[System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "10.4.5.0 (Newtonsoft.Json v12.0.0.0)")]
	public class Resultado_1OfOfList_1OfOfLocalDTOAndPetroliferaAnd_0AndCulture_neutralAndPublicKeyToken_nullAndCoreLibAnd_0AndCulture_neutralAndPublicKeyToken_7cec85d7bea7798e
	{
		[Newtonsoft.Json.JsonProperty("ok", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public bool Ok { get; set; }

		[Newtonsoft.Json.JsonProperty("message", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public string Message { get; set; }

		[Newtonsoft.Json.JsonProperty("value", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public System.Collections.Generic.ICollection<LocalDTO> Value { get; set; }

	}
}
