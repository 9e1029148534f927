namespace Locker.Tools.Data.Models
{
    /// <summary>
    /// In the order of the device import's types; the screen hands these as ints.
    /// </summary>
    public enum ProductFamily
    {
        RF,
        RF_SPE,
        PRINTER,
        RF_RETRACTABLE
    }
}
