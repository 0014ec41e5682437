/*
 * Deep-copies objects by serializing them into a memory stream and reading them straight back,
 * either with BinaryFormatter or with DataContractSerializer.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace ObriRio.UtilityClasses
{
    public static class ObjectCopier
    {
        public static T Clone<T>(T source)
        {
            // Checks the declared type T, not the runtime type of source; a null source returns
            // default(T) without serializing.
            if (!typeof(T).IsSerializable)
            {
                throw new ArgumentException("The type must be serializable.", "source");
            }

            // Don't serialize a null object, simply return the default for that object
            if (Object.ReferenceEquals(source, null))
            {
                return default(T);
            }

            IFormatter formatter = new BinaryFormatter();
            Stream stream = new MemoryStream();
            using (stream)
            {
                formatter.Serialize(stream, source);
                // Rewinds so that deserialization reads from the start of what was just written.
                stream.Seek(0, SeekOrigin.Begin);
                return (T)formatter.Deserialize(stream);
            }
        }

        public static T DataContractClone<T>(T source)
        {
            using (var ms = new MemoryStream())
            {
                // There is no null check here; the object graph must be readable by a
                // DataContractSerializer built for typeof(T).
                var dcs = new DataContractSerializer(typeof(T));
                dcs.WriteObject(ms, source);
                ms.Position = 0;
                //Return the result
                return (T)dcs.ReadObject(ms);
            }
        }
    }
}
