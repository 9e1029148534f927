// ReSharper disable RedundantUsingDirective
using Locker.Tools.Core;
// ReSharper restore RedundantUsingDirective
namespace Locker.Tools.Core
{

	[System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "10.4.5.0 (Newtonsoft.Json v12.0.0.0)")]
	public enum TipoUtilizador
	{
		_0 = 0,

		_1 = 1,

		_2 = 2,

		_3 = 3,

	}
}
