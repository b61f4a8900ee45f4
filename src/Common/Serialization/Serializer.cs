/*
 * Writes an object graph to a file with BinaryFormatter and reads one back, checking that the
 * result has the expected type.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace Dordetro.Common.Serialization
{
    public class Serializer
    {
        public static void SerializeToBinary(object obj, string path)
        {
            // FileMode.Create replaces and truncates any existing file at the path.
            using (FileStream stream = new FileStream(path, FileMode.Create))
                new BinaryFormatter().Serialize(stream, obj);
        }

        /// <summary>
        /// Throws a SerializationException when the file holds an object of another type.
        /// </summary>
        public static object DeserializeFromBinary(Type type, string path)
        {
            using (FileStream stream = File.OpenRead(path))
            {
                object obj = new BinaryFormatter().Deserialize(stream);
                // IsInstanceOfType also accepts subclasses and implementers of an interface type,
                // so asking for a base type passes a derived object.
                if (!type.IsInstanceOfType(obj))
                    throw new SerializationException(string.Format("{0} does not hold a {1}", path, type.FullName));
                return obj;
            }
        }
    }
}
