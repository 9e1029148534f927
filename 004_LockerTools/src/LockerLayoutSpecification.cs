/*
 * Loads the locker layout from a JSON file named at construction, by default layout-spec.json
 * resolved against the working directory. valid and specification each read the file afresh and
 * turn any failure into false or null.
 */
using Locker.Tools.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;

namespace Locker.Tools
{
    public class LockerLayoutSpecification
    {
        public LockerLayoutSpecification()
        {
            FileName = "layout-spec.json";
        }

        public LockerLayoutSpecification(string file)
        {
            FileName = file;
        }

        public bool valid()
        {
            try
            {

                var json = File.ReadAllText(FileName);

                // JObject.Parse also rejects JSON whose root is not an object, such as an array,
                // so valid then returns false.
                JObject.Parse(json);

                return true;
            }
            catch(Exception)
            {
                return false;
            }
        }

        public LockerLayoutSpec specification()
        {

            try
            {
                var json = File.ReadAllText(FileName);

                return JsonConvert.DeserializeObject<LockerLayoutSpec>(json);
            }
            catch (Exception)
            {                
                return null;
            }
        }



        public string FileName { get; }
    }
}
