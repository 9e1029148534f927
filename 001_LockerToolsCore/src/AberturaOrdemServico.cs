namespace Locker.Tools.Core
{
    /// <summary>
    /// Service order data of IHardwareManager.OpenServiceOrder, which no hardware here supports; none
    /// of its members is read.
    /// </summary>
    public class AberturaOrdemServico
    {
    }
}
