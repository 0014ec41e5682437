/*
 * Converts objects to and from protobuf-net byte arrays through a MemoryStream.
 * LiveCommunicationThread uses it for every request and reply it exchanges with the service.
 */
using System.Linq;
using ProtoBuf;
using System.IO;

public class ProtobufStream {
    public static byte[] Serialize<T>(T data) {
        byte[] dataOut = null;

        using (MemoryStream ms = new MemoryStream()) {
            ProtoBuf.Serializer.Serialize<T>(ms, data);
            dataOut = ms.ToArray();
        }
        return dataOut;
    }

    public static T Deserialize<T>(byte[] data) {
        T obj = default(T) ;
        // A null array makes the MemoryStream constructor throw ArgumentNullException.
        using (MemoryStream ms = new MemoryStream(data)) {
             obj = ProtoBuf.Serializer.Deserialize<T>(ms);
        }
        return obj;
    }

 }
