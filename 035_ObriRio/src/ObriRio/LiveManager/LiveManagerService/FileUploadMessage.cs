namespace ObriRio.LiveManager.LiveManagerService
{
    using System.IO;
    using System.ServiceModel;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="FileUploadMessage", WrapperNamespace="http://www.pelrilin.fi/obririolive/managerservice", IsWrapped=true)]
    public partial class FileUploadMessage
    {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.pelrilin.fi/obririolive/managerservice")]
        public byte[] FileMetaData;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.pelrilin.fi/obririolive/managerservice", Order=0)]
        public System.IO.Stream FileByteStream;
        
        public FileUploadMessage()
        {
        }
        
        public FileUploadMessage(byte[] FileMetaData, System.IO.Stream FileByteStream)
        {
            this.FileMetaData = FileMetaData;
            this.FileByteStream = FileByteStream;
        }
    }
}
