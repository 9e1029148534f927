/*
 * Base frame of the local interface protocol: Action names the operation, Response tells a reply
 * from a request, and TOF gives the frame type. ToString lists every public property via GetType,
 * so subclass properties appear too; ConvertJSON serializes any object with Json.NET.
 */
using System;
using System.Text;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using System.Reflection;

namespace Locker.Tools.Core
{
    public class GUIFrame
    {
        public string Action { get; set; }
        public bool Response { get; set; }

        public GUITypeOfFrame TOF { get; set; }

        public override string ToString()
        {
            Type type = GetType();
            PropertyInfo[] properties = type.GetProperties();
            StringBuilder sb = new StringBuilder();
            foreach (var property in properties)
                sb.AppendFormat("{0}={1} ", property.Name, property.GetValue(this));
            return sb.ToString();
        }

        public static string ConvertJSON(object model)
        {
            return JsonConvert.SerializeObject(model);
        }
    }
}
