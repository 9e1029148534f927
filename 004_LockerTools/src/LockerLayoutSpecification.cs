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

                var obj = File.ReadAllText(FileName);

                var jObject = JObject.Parse(obj);

                return true;
            }
            catch(Exception ex)
            {
                return false;
            }
        }

        public LockerLayoutSpec specification()
        {

            try
            {
                var obj = File.ReadAllText(FileName);

                var parsedSpec = JsonConvert.DeserializeObject<LockerLayoutSpec>(obj);

                var lockers = parsedSpec.lockerSpec;
                return parsedSpec;
            }
            catch (Exception ex)
            {                
                return null;
            }
        }



        public string FileName { get; }
    }
}
