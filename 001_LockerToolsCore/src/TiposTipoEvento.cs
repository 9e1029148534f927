// ReSharper disable RedundantUsingDirective
using Locker.Tools.Core;
// ReSharper restore RedundantUsingDirective
namespace Locker.Tools.Core
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "10.4.5.0 (Newtonsoft.Json v12.0.0.0)")]
	public enum TiposTipoEvento
	{
		_0 = 0,

		_1 = 1,

		_2 = 2,

		_3 = 3,

		_4 = 4,

		_5 = 5,

		_6 = 6,

		_7 = 7,

		_8 = 8,

		_9 = 9,

	}
}
