/*
 * Reads one integer setting from the Settings table by exact key match, and returns defaultValue
 * when no row has that key.
 */
using Locker.Tools.Data;
using Locker.Tools.Data.Models;

namespace Locker.Tools
{
    public class DBSettings
    {      
        public int getIntValue(string key, int defaultValue)
        {
            try
            {
                using (var adb = new AppDBContext())
                {
                    var data = adb.Settings.Where(b => b.Key.Equals(key)).FirstOrDefault();

                    if (data == null) return defaultValue;

                    // A stored value that is not an integer throws FormatException, and the catch
                    // passes it on unchanged.
                    return int.Parse(data.Value);
                }
            }
            catch(Exception)
            {
                throw;
            }            
        }
    }
}
