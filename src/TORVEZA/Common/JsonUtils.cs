/*
 * Serializes any object to a JSON string with DataContractJsonSerializer, returning an empty
 * string instead of throwing on failure.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Json;

namespace TORVEZA.Common
{
    public static class JsonUtils
    {
        /// <summary>
        /// Serializes by the static type T, not the runtime type; the stream is rewound so the
        /// reader starts at the first byte.
        /// </summary>
        public static string ToJsonString<T>(this T instanse)
        {
            try
            {
                DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(T));
                using (MemoryStream MS = new MemoryStream())
                {
                    serializer.WriteObject(MS, instanse);
                    MS.Flush();
                    MS.Seek(0, SeekOrigin.Begin);
                    return new StreamReader(MS).ReadToEnd();
                }

            }
            catch
            {
                return String.Empty;
            }
        }
    }
}
