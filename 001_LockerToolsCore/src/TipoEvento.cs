/*
 * Event kinds with fixed numeric codes zero through seven, in declared order.
 */
namespace Locker.Tools.Core
{
	public enum TipoEvento
	{
		MaquinaLiga = 0,
		MaquinaDesliga = 1,
		FalhaEneregia = 2,
		BateriaFraca = 3,
		PortaEncravada = 4,
		GarrafaRemovida = 5,
		PortaAberta = 6,
		PortaFechada = 7,
	}
}
