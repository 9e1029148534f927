namespace Locker.Tools.Core
{
    /// <summary>
    /// Sale data of IHardwareManager.OpenSale, which no hardware here supports; none of its members
    /// is read.
    /// </summary>
    public class CustomVenda
    {
    }
}
