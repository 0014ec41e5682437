using ProtoBuf;
using System.ServiceModel;
using System.Xml.Serialization;
using System.IO;
using ObriRio.CommunicationClasses;
using System.ComponentModel;
using System.ServiceModel.Channels;
using System.Diagnostics;

namespace ObriRio.LiveManager.LiveManagerService
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0"), MessageContract(WrapperName = "FileUploadMessage", WrapperNamespace = "http://www.vendor.example/obririolive/managerservice", IsWrapped = true), DebuggerStepThrough, EditorBrowsable(EditorBrowsableState.Advanced)]
    public class FileUploadMessage
    {
        public FileUploadMessage()
        {
        }

        public FileUploadMessage(byte[] FileMetaData, Stream FileByteStream)
        {
            this.FileMetaData = FileMetaData;
            this.FileByteStream = FileByteStream;
        }

        [MessageHeader(Namespace = "http://www.vendor.example/obririolive/managerservice")]
        public byte[] FileMetaData;

        [MessageBodyMember(Namespace = "http://www.vendor.example/obririolive/managerservice", Order = 0)]
        public Stream FileByteStream;
    }
}
