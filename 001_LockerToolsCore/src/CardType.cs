/*
 * Card kinds with fixed numeric codes, Sale through Transporter, zero to four.
 */
namespace Locker.Tools.Core
{
	public enum CardType
	{
		Sale = 0,
		Card = 1,
		ServiceOrder = 2,
		Maintenance = 3,
		Transporter = 4,
	}
}
