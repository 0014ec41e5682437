namespace ObriRio.LiveManager.LiveManagerService
{
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.pelrilin.fi/obririo/system", ConfigurationName="LiveManagerService.ILiveManagerService")]
    public partial interface ILiveManagerService
    {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.pelrilin.fi/obririo/system/ILiveManagerService/CheckVersion", ReplyAction="http://www.pelrilin.fi/obririo/system/ILiveManagerService/CheckVersionResponse")]
        bool CheckVersion(byte[] data);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.pelrilin.fi/obririo/system/ILiveManagerService/SendLiveServiceRequest", ReplyAction="http://www.pelrilin.fi/obririo/system/ILiveManagerService/SendLiveServiceRequestRespon" +
            "se")]
        bool SendLiveServiceRequest(byte[] data);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.pelrilin.fi/obririo/system/ILiveManagerService/GetCompetitionOfLiveId", ReplyAction="http://www.pelrilin.fi/obririo/system/ILiveManagerService/GetCompetitionOfLiveIdResponse" +
            "")]
        byte[] GetCompetitionOfLiveId(byte[] data);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.pelrilin.fi/obririo/system/ILiveManagerService/SendCompetitionData", ReplyAction="http://www.pelrilin.fi/obririo/system/ILiveManagerService/SendCompetitionDataResponse")]
        bool SendCompetitionData(byte[] data);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.pelrilin.fi/obririo/system/ILiveManagerService/SendNewResult", ReplyAction="http://www.pelrilin.fi/obririo/system/ILiveManagerService/SendNewResultResponse")]
        bool SendNewResult(byte[] data);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.pelrilin.fi/obririo/system/ILiveManagerService/SendNewSplitTime", ReplyAction="http://www.pelrilin.fi/obririo/system/ILiveManagerService/SendNewSplitTimeResponse" +
            "")]
        bool SendNewSplitTime(byte[] data);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.pelrilin.fi/obririo/system/ILiveManagerService/SendStartTimeChange", ReplyAction="http://www.pelrilin.fi/obririo/system/ILiveManagerService/SendStartTimeChangeResp" +
            "onse")]
        bool SendStartTimeChange(byte[] data);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.pelrilin.fi/obririo/system/ILiveManagerService/SendPersonModify", ReplyAction="http://www.pelrilin.fi/obririo/system/ILiveManagerService/SendPersonModifyResponse" +
            "")]
        bool SendPersonModify(byte[] data);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.pelrilin.fi/obririo/system/ILiveManagerService/SendNewCompetitor", ReplyAction="http://www.pelrilin.fi/obririo/system/ILiveManagerService/SendNewCompetitorResponse" +
            "")]
        bool SendNewCompetitor(byte[] data);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.pelrilin.fi/obririo/system/ILiveManagerService/SendCatOrCourseChange", ReplyAction="http://www.pelrilin.fi/obririo/system/ILiveManagerService/SendCatOrCourseChangeRe" +
            "sponse")]
        bool SendCatOrCourseChange(byte[] data);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.pelrilin.fi/obririo/system/ILiveManagerService/SendNotificationMessage", ReplyAction="http://www.pelrilin.fi/obririo/system/ILiveManagerService/SendNotificationMe" +
            "ssageResponse")]
        bool SendNotificationMessage(byte[] data);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.pelrilin.fi/obririolive/managerservice/ILiveManagerService/SendDocumentFile", ReplyAction="http://www.pelrilin.fi/obririolive/managerservice/ILiveManagerService/SendDocumen" +
            "tFileResponse")]
        void SendDocumentFile(ObriRio.LiveManager.LiveManagerService.FileUploadMessage request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.pelrilin.fi/obririolive/managerservice/ILiveManagerService/SendMapFile", ReplyAction="http://www.pelrilin.fi/obririolive/managerservice/ILiveManagerService/SendMapFileResp" +
            "onse")]
        void SendMapFile(ObriRio.LiveManager.LiveManagerService.FileUploadMessage request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.pelrilin.fi/obririo/system/ILiveManagerService/RemoveFile", ReplyAction="http://www.pelrilin.fi/obririo/system/ILiveManagerService/RemoveFileResponse")]
        bool RemoveFile(byte[] data);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.pelrilin.fi/obririo/system/ILiveManagerService/UpdateFileShowingTime", ReplyAction="http://www.pelrilin.fi/obririo/system/ILiveManagerService/UpdateFileShowingTimeRe" +
            "sponse")]
        bool UpdateFileShowingTime(byte[] data);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.pelrilin.fi/obririolive/managerservice/ILiveManagerService/SendImageBannerFile", ReplyAction="http://www.pelrilin.fi/obririolive/managerservice/ILiveManagerService/SendImage" +
            "BannerFileResponse")]
        void SendImageBannerFile(ObriRio.LiveManager.LiveManagerService.FileUploadMessage request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.pelrilin.fi/obririolive/managerservice/ILiveManagerService/SendCourseFile", ReplyAction="http://www.pelrilin.fi/obririolive/managerservice/ILiveManagerService/SendCourseFileRe" +
            "sponse")]
        void SendCourseFile(ObriRio.LiveManager.LiveManagerService.FileUploadMessage request);
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class LiveManagerServiceClient : System.ServiceModel.ClientBase<ILiveManagerService>, ILiveManagerService
    {
        
        public LiveManagerServiceClient()
        {
        }
        
        public LiveManagerServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName)
        {
        }
        
        public LiveManagerServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
        }
        
        public LiveManagerServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
        }
        
        public LiveManagerServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress)
        {
        }
        
        public bool CheckVersion(byte[] data)
        {
            return base.Channel.CheckVersion(data);
        }
        
        public bool SendLiveServiceRequest(byte[] data)
        {
            return base.Channel.SendLiveServiceRequest(data);
        }
        
        public byte[] GetCompetitionOfLiveId(byte[] data)
        {
            return base.Channel.GetCompetitionOfLiveId(data);
        }
        
        public bool SendCompetitionData(byte[] data)
        {
            return base.Channel.SendCompetitionData(data);
        }
        
        public bool SendNewResult(byte[] data)
        {
            return base.Channel.SendNewResult(data);
        }
        
        public bool SendNewSplitTime(byte[] data)
        {
            return base.Channel.SendNewSplitTime(data);
        }
        
        public bool SendStartTimeChange(byte[] data)
        {
            return base.Channel.SendStartTimeChange(data);
        }
        
        public bool SendPersonModify(byte[] data)
        {
            return base.Channel.SendPersonModify(data);
        }
        
        public bool SendNewCompetitor(byte[] data)
        {
            return base.Channel.SendNewCompetitor(data);
        }
        
        public bool SendCatOrCourseChange(byte[] data)
        {
            return base.Channel.SendCatOrCourseChange(data);
        }
        
        public bool SendNotificationMessage(byte[] data)
        {
            return base.Channel.SendNotificationMessage(data);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void ObriRio.LiveManager.LiveManagerService.ILiveManagerService.SendDocumentFile(ObriRio.LiveManager.LiveManagerService.FileUploadMessage request)
        {
            base.Channel.SendDocumentFile(request);
        }
        
        public void SendDocumentFile(byte[] FileMetaData, System.IO.Stream FileByteStream)
        {
            ObriRio.LiveManager.LiveManagerService.FileUploadMessage inValue = new ObriRio.LiveManager.LiveManagerService.FileUploadMessage();
            inValue.FileMetaData = FileMetaData;
            inValue.FileByteStream = FileByteStream;
            ((ObriRio.LiveManager.LiveManagerService.ILiveManagerService)(this)).SendDocumentFile(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void ObriRio.LiveManager.LiveManagerService.ILiveManagerService.SendMapFile(ObriRio.LiveManager.LiveManagerService.FileUploadMessage request)
        {
            base.Channel.SendMapFile(request);
        }
        
        public void SendMapFile(byte[] FileMetaData, System.IO.Stream FileByteStream)
        {
            ObriRio.LiveManager.LiveManagerService.FileUploadMessage inValue = new ObriRio.LiveManager.LiveManagerService.FileUploadMessage();
            inValue.FileMetaData = FileMetaData;
            inValue.FileByteStream = FileByteStream;
            ((ObriRio.LiveManager.LiveManagerService.ILiveManagerService)(this)).SendMapFile(inValue);
        }
        
        public bool RemoveFile(byte[] data)
        {
            return base.Channel.RemoveFile(data);
        }
        
        public bool UpdateFileShowingTime(byte[] data)
        {
            return base.Channel.UpdateFileShowingTime(data);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void ObriRio.LiveManager.LiveManagerService.ILiveManagerService.SendImageBannerFile(ObriRio.LiveManager.LiveManagerService.FileUploadMessage request)
        {
            base.Channel.SendImageBannerFile(request);
        }
        
        public void SendImageBannerFile(byte[] FileMetaData, System.IO.Stream FileByteStream)
        {
            ObriRio.LiveManager.LiveManagerService.FileUploadMessage inValue = new ObriRio.LiveManager.LiveManagerService.FileUploadMessage();
            inValue.FileMetaData = FileMetaData;
            inValue.FileByteStream = FileByteStream;
            ((ObriRio.LiveManager.LiveManagerService.ILiveManagerService)(this)).SendImageBannerFile(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void ObriRio.LiveManager.LiveManagerService.ILiveManagerService.SendCourseFile(ObriRio.LiveManager.LiveManagerService.FileUploadMessage request)
        {
            base.Channel.SendCourseFile(request);
        }
        
        public void SendCourseFile(byte[] FileMetaData, System.IO.Stream FileByteStream)
        {
            ObriRio.LiveManager.LiveManagerService.FileUploadMessage inValue = new ObriRio.LiveManager.LiveManagerService.FileUploadMessage();
            inValue.FileMetaData = FileMetaData;
            inValue.FileByteStream = FileByteStream;
            ((ObriRio.LiveManager.LiveManagerService.ILiveManagerService)(this)).SendCourseFile(inValue);
        }
    }
}
