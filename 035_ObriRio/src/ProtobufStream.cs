/*
 * Converts an object of any protobuf-net serializable type to a byte array and back, using a fresh
 * memory stream for each call. The two static methods share no state and can be called in any
 * order. Deserialize expects bytes that were written for the same type T.
 */
using ProtoBuf;
using System.IO;


/// <summary>
/// Serializes data model into binary form and back.
/// </summary>
public class ProtobufStream
{
    /// <summary>
    /// Static method to serialize data
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="data"></param>
    /// <returns></returns>
    public static byte[] Serialize<T>(T data)
    {
        byte[] returnValue = null;
        using (MemoryStream ms = new MemoryStream())
        {
            Serializer.Serialize<T>(ms, data);
            // ToArray copies the written bytes out, so the array is still valid after the stream
            // is disposed.
            returnValue = ms.ToArray();
        }
        return returnValue;
    }

    /// <summary>
    /// Static method to Deserialize an byte array to object type T
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="data"></param>
    /// <returns></returns>
    public static T Deserialize<T>(byte[] data)
    {
        T returnValue = default(T);
        using (MemoryStream ms = new MemoryStream(data))
        {
            returnValue = Serializer.Deserialize<T>(ms);
        }
        return returnValue;

    }
}
