/*
 * Main only creates an AppDBContext and disposes it when Main returns.
 */
using Locker.Tools.Data.Models;

namespace Locker.Tools.Data
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            using var db = new AppDBContext();
        }

    }
}
