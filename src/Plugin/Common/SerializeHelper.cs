/*
 * Converts between strings and bytes, and between objects and BinaryFormatter bytes. Serializing
 * accepts any serializable object graph. Deserializing goes through StartUpDataBinder, which lets
 * only the start-up data types be created and throws SerializationException for any other type
 * named in the stream. Data from SerializeToBinary therefore reads back only when its graph uses
 * those types alone.
 */
using Lorvolin.Bus.AdminConsole.AcWpfControl;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;

namespace Plugin.Common
{
    public static class SerializeHelper
    {
        /// <summary>
        /// binary to string(utf-8)
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static string ConvertToString(byte[] data)
        {
            // UTF-8 decoding replaces invalid byte sequences with U+FFFD instead of throwing; a
            // null array throws.
            return Encoding.UTF8.GetString(data, 0, data.Length);
        }

        /// <summary>
        /// binary to string with encoding
        /// </summary>
        /// <param name="data"></param>
        /// <param name="encoding"></param>
        /// <returns></returns>
        public static string ConvertToString(byte[] data, Encoding encoding)
        {
            return encoding.GetString(data, 0, data.Length);
        }

        /// <summary>
        /// string to binary(utf-8)
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static byte[] ConvertToByte(string str)
        {
            return Encoding.UTF8.GetBytes(str);
        }

        /// <summary>
        /// string to binary with encoding
        /// </summary>
        /// <param name="str"></param>
        /// <param name="encoding"></param>
        /// <returns></returns>
        public static byte[] ConvertToByte(string str, Encoding encoding)
        {
            return encoding.GetBytes(str);
        }

        /// <summary>
        /// serialize to binary
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static byte[] SerializeToBinary(object obj)
        {
            MemoryStream memoryStream = new MemoryStream();
            BinaryFormatter formatter = new BinaryFormatter();

            // Throws SerializationException if any object in the graph is not marked serializable.
            formatter.Serialize(memoryStream, obj);

            byte[] result = memoryStream.ToArray();
            memoryStream.Close();

            return result;
        }

        /// <summary>
        /// deserialize with binary: only the types of what this program serializes, the settings
        /// tool's start-up data; any other type throws SerializationException
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static object DeserializeWithBinary(byte[] data)
        {
            MemoryStream memoryStream = new MemoryStream();
            memoryStream.Write(data, 0, data.Length);
            // Write leaves the position at the end, so without this reset Deserialize would find
            // no data and throw.
            memoryStream.Position = 0;
            BinaryFormatter formatter = new BinaryFormatter();
            // Every type the stream names passes through this binder, so the allow-list applies to
            // nested members and element types too.
            formatter.Binder = new StartUpDataBinder();

            object result = formatter.Deserialize(memoryStream);

            memoryStream.Close();

            return result;
        }

        /// <summary>
        /// deserialize with binary 
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="data"></param>
        /// <returns></returns>
        public static T DeserializeWithBinary<T>(byte[] data)
        {
            // The cast throws InvalidCastException when the root object is not a T.
            return (T)DeserializeWithBinary(data);
        }

        /// <summary>
        /// binds only the types of GarsaVikConfigurationToolStartUpClass and its OptionDataClass
        /// </summary>
        private sealed class StartUpDataBinder : SerializationBinder
        {
            /// <summary>
            /// A List&lt;MenuUsedOneData&gt; is serialized together with its internal
            /// MenuUsedOneData[] array, which is why the array type is listed as well.
            /// </summary>
            private static readonly Type[] StartUpDataTypes = { typeof(GarsaVikConfigurationToolStartUpClass), typeof(OptionDataClass), typeof(List<MenuUsedOneData>), typeof(MenuUsedOneData), typeof(MenuUsedOneData[]) };

            public override Type BindToType(string assemblyName, string typeName)
            {
                // Both the full type name and the full assembly name, version included, must match
                // exactly. Data written while the assembly carried a different version is
                // therefore refused.
                Type type = Array.Find(StartUpDataTypes, t => t.FullName == typeName && t.Assembly.FullName == assemblyName);
                if (type == null)
                {
                    throw new SerializationException("type not allowed: " + typeName);
                }
                return type;
            }
        }
    }
}
