/*
 * Turns a JSON string into an object of type T with DataContractJsonSerializer, reading the string
 * as UTF-8 bytes; malformed JSON makes ReadObject throw.
 */
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;

namespace IXVEZO_Library.Server
{
    public static class JsonHelper
    {
        public static T JsonDeserialize<T>(string json)
        {
            var serializer = new DataContractJsonSerializer(typeof(T));
            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(json)))
            {
                return (T)serializer.ReadObject(stream);
            }
        }
    }
}
