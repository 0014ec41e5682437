namespace ObriRio.LiveManager.LiveManagerService
{
    using System;
    using System.ServiceModel;
    
    
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.competitionservice.example/live/managerservice", ConfigurationName="LiveManagerService.ILiveManagerService")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface ILiveManagerService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.competitionservice.example/live/managerservice/ILiveManagerService/CheckVersion" +
            "", ReplyAction="http://www.competitionservice.example/live/managerservice/ILiveManagerService/CheckVersionRespon" +
            "se")]
        bool CheckVersion(byte[] data);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.competitionservice.example/live/managerservice/ILiveManagerService/SendLiveServ" +
            "iceRequest", ReplyAction="http://www.competitionservice.example/live/managerservice/ILiveManagerService/SendLiveServ" +
            "iceRequestResponse")]
        bool SendLiveServiceRequest(byte[] data);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.competitionservice.example/live/managerservice/ILiveManagerService/GetCompetit" +
            "ionOfLiveId", ReplyAction="http://www.competitionservice.example/live/managerservice/ILiveManagerService/GetCompetit" +
            "ionOfLiveIdResponse")]
        byte[] GetCompetitionOfLiveId(byte[] data);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.competitionservice.example/live/managerservice/ILiveManagerService/SendCompeti" +
            "tionData", ReplyAction="http://www.competitionservice.example/live/managerservice/ILiveManagerService/SendCompeti" +
            "tionDataResponse")]
        bool SendCompetitionData(byte[] data);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.competitionservice.example/live/managerservice/ILiveManagerService/SendNewRes" +
            "ult", ReplyAction="http://www.competitionservice.example/live/managerservice/ILiveManagerService/SendNewRes" +
            "ultResponse")]
        bool SendNewResult(byte[] data);

        [System.ServiceModel.OperationContractAttribute(Action="http://www.competitionservice.example/live/managerservice/ILiveManagerService/SendNewSpli" +
            "tTime", ReplyAction="http://www.competitionservice.example/live/managerservice/ILiveManagerService/SendNewSpli" +
            "tTimeResponse")]
        bool SendNewSplitTime(byte[] data);

        [System.ServiceModel.OperationContractAttribute(Action="http://www.competitionservice.example/live/managerservice/ILiveManagerService/SendStartTim" +
            "eChange", ReplyAction="http://www.competitionservice.example/live/managerservice/ILiveManagerService/SendStartTim" +
            "eChangeResponse")]
        bool SendStartTimeChange(byte[] data);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.competitionservice.example/live/managerservice/ILiveManagerService/SendPerso" +
            "nModify", ReplyAction="http://www.competitionservice.example/live/managerservice/ILiveManagerService/SendPerso" +
            "nModifyResponse")]
        bool SendPersonModify(byte[] data);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.competitionservice.example/live/managerservice/ILiveManagerService/SendNewCom" +
            "petitor", ReplyAction="http://www.competitionservice.example/live/managerservice/ILiveManagerService/SendNewCom" +
            "petitorResponse")]
        bool SendNewCompetitor(byte[] data);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.competitionservice.example/live/managerservice/ILiveManagerService/SendCatOrCo" +
            "urseChange", ReplyAction="http://www.competitionservice.example/live/managerservice/ILiveManagerService/SendCatOrCo" +
            "urseChangeResponse")]
        bool SendCatOrCourseChange(byte[] data);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.competitionservice.example/live/managerservice/ILiveManagerService/SendNotifi" +
            "cationMessage", ReplyAction="http://www.competitionservice.example/live/managerservice/ILiveManagerService/SendNotifi" +
            "cationMessageResponse")]
        bool SendNotificationMessage(byte[] data);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://www.competitionservice.example/live/managerservice/ILiveManagerService/Sen" +
            "dDocumentFile")]
        void SendDocumentFile(FileUploadMessage request);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://www.competitionservice.example/live/managerservice/ILiveManagerService/Sen" +
            "dMapFile")]
        void SendMapFile(FileUploadMessage request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.competitionservice.example/live/managerservice/ILiveManagerService/RemoveFile" +
            "", ReplyAction="http://www.competitionservice.example/live/managerservice/ILiveManagerService/RemoveFile" +
            "Response")]
        bool RemoveFile(byte[] data);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.competitionservice.example/live/managerservice/ILiveManagerService/UpdateFile" +
            "ShowingTime", ReplyAction="http://www.competitionservice.example/live/managerservice/ILiveManagerService/UpdateFile" +
            "ShowingTimeResponse")]
        bool UpdateFileShowingTime(byte[] data);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://www.competitionservice.example/live/managerservice/ILiveManagerService/Sen" +
            "dImageBannerFile")]
        void SendImageBannerFile(FileUploadMessage request);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://www.competitionservice.example/live/managerservice/ILiveManagerService/Sen" +
            "dCourseFile")]
        void SendCourseFile(FileUploadMessage request);
    }
}
