namespace ObriRio.LiveManager.LiveManagerService
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.livobririo.example/obririolive/managerservice", ConfigurationName="LiveManagerService.ILiveManagerService")]
    public interface ILiveManagerService
    {
        [System.ServiceModel.OperationContractAttribute(Action="http://www.livobririo.example/obririolive/managerservice/ILiveManagerService/CheckVersion", ReplyAction="http://www.livobririo.example/obririolive/managerservice/ILiveManagerService/CheckVersionResponse")]
        bool CheckVersion(byte[] data);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.livobririo.example/obririolive/managerservice/ILiveManagerService/SendLiveServiceRequest", ReplyAction="http://www.livobririo.example/obririolive/managerservice/ILiveManagerService/SendLiveServiceRequ" +
            "estResponse")]
        bool SendLiveServiceRequest(byte[] data);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.livobririo.example/obririolive/managerservice/ILiveManagerService/GetCompetitionOfLiveId", ReplyAction="http://www.livobririo.example/obririolive/managerservice/ILiveManagerService/GetCompetitionOfLiveId" +
            "Response")]
        byte[] GetCompetitionOfLiveId(byte[] data);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.livobririo.example/obririolive/managerservice/ILiveManagerService/SendCompetitionData", ReplyAction="http://www.livobririo.example/obririolive/managerservice/ILiveManagerService/SendCompetitionDataRe" +
            "sponse")]
        bool SendCompetitionData(byte[] data);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.livobririo.example/obririolive/managerservice/ILiveManagerService/SendNewResult", ReplyAction="http://www.livobririo.example/obririolive/managerservice/ILiveManagerService/SendNewResultResponse" +
            "")]
        bool SendNewResult(byte[] data);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.livobririo.example/obririolive/managerservice/ILiveManagerService/SendNewSplitTime", ReplyAction="http://www.livobririo.example/obririolive/managerservice/ILiveManagerService/SendNewSplitTimeRespo" +
            "nse")]
        bool SendNewSplitTime(byte[] data);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.livobririo.example/obririolive/managerservice/ILiveManagerService/SendStartTimeChange", ReplyAction="http://www.livobririo.example/obririolive/managerservice/ILiveManagerService/SendStartTimeChangeRespons" +
            "e")]
        bool SendStartTimeChange(byte[] data);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.livobririo.example/obririolive/managerservice/ILiveManagerService/SendPersonModify", ReplyAction="http://www.livobririo.example/obririolive/managerservice/ILiveManagerService/SendPersonModifyResponse" +
            "")]
        bool SendPersonModify(byte[] data);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.livobririo.example/obririolive/managerservice/ILiveManagerService/SendNewCompetitor", ReplyAction="http://www.livobririo.example/obririolive/managerservice/ILiveManagerService/SendNewCompetitorRespo" +
            "nse")]
        bool SendNewCompetitor(byte[] data);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.livobririo.example/obririolive/managerservice/ILiveManagerService/SendCatOrCourseChange", ReplyAction="http://www.livobririo.example/obririolive/managerservice/ILiveManagerService/SendCatOrCourseChangeRe" +
            "sponse")]
        bool SendCatOrCourseChange(byte[] data);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.livobririo.example/obririolive/managerservice/ILiveManagerService/SendNotificationMessage", ReplyAction="http://www.livobririo.example/obririolive/managerservice/ILiveManagerService/SendNotificationMess" +
            "ageResponse")]
        bool SendNotificationMessage(byte[] data);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://www.livobririo.example/obririolive/managerservice/ILiveManagerService/SendDocumentFile")]
        void SendDocumentFile(FileUploadMessage request);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://www.livobririo.example/obririolive/managerservice/ILiveManagerService/SendMapFile")]
        void SendMapFile(FileUploadMessage request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.livobririo.example/obririolive/managerservice/ILiveManagerService/RemoveFile", ReplyAction="http://www.livobririo.example/obririolive/managerservice/ILiveManagerService/RemoveFileRespons" +
            "e")]
        bool RemoveFile(byte[] data);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.livobririo.example/obririolive/managerservice/ILiveManagerService/UpdateFileShow" +
            "ingTime", ReplyAction="http://www.livobririo.example/obririolive/managerservice/ILiveManagerService/UpdateFileShowingTime" +
            "Response")]
        bool UpdateFileShowingTime(byte[] data);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://www.livobririo.example/obririolive/managerservice/ILiveManagerService/SendImageBannerFile")]
        void SendImageBannerFile(FileUploadMessage request);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://www.livobririo.example/obririolive/managerservice/ILiveManagerService/SendCourseFile")]
        void SendCourseFile(FileUploadMessage request);
    }
    
}
