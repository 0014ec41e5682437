namespace ObriRio.LiveManager.LiveManagerService {
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class LiveManagerServiceClient : System.ServiceModel.ClientBase<ILiveManagerService>, ILiveManagerService {
        
        public LiveManagerServiceClient() {
        }
        
        public LiveManagerServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public LiveManagerServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public LiveManagerServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public LiveManagerServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public bool CheckVersion(byte[] data) {
            return base.Channel.CheckVersion(data);
        }
        
        public bool SendLiveServiceRequest(byte[] data) {
            return base.Channel.SendLiveServiceRequest(data);
        }
        
        public byte[] GetCompetitionOfLiveId(byte[] data) {
            return base.Channel.GetCompetitionOfLiveId(data);
        }
        
        public bool SendCompetitionData(byte[] data) {
            return base.Channel.SendCompetitionData(data);
        }
        
        public bool SendNewResult(byte[] data) {
            return base.Channel.SendNewResult(data);
        }
        
        public bool SendNewSplitTime(byte[] data) {
            return base.Channel.SendNewSplitTime(data);
        }
        
        public bool SendStartTimeChange(byte[] data) {
            return base.Channel.SendStartTimeChange(data);
        }
        
        public bool SendPersonModify(byte[] data) {
            return base.Channel.SendPersonModify(data);
        }
        
        public bool SendNewCompetitor(byte[] data) {
            return base.Channel.SendNewCompetitor(data);
        }
        
        public bool SendCatOrCourseChange(byte[] data) {
            return base.Channel.SendCatOrCourseChange(data);
        }
        
        public bool SendNotificationMessage(byte[] data) {
            return base.Channel.SendNotificationMessage(data);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void ILiveManagerService.SendDocumentFile(FileUploadMessage request) {
            base.Channel.SendDocumentFile(request);
        }
        
        public void SendDocumentFile(byte[] FileMetaData, System.IO.Stream FileByteStream) {
            FileUploadMessage inValue = new FileUploadMessage();
            inValue.FileMetaData = FileMetaData;
            inValue.FileByteStream = FileByteStream;
            ((ILiveManagerService)(this)).SendDocumentFile(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void ILiveManagerService.SendMapFile(FileUploadMessage request) {
            base.Channel.SendMapFile(request);
        }
        
        public void SendMapFile(byte[] FileMetaData, System.IO.Stream FileByteStream) {
            FileUploadMessage inValue = new FileUploadMessage();
            inValue.FileMetaData = FileMetaData;
            inValue.FileByteStream = FileByteStream;
            ((ILiveManagerService)(this)).SendMapFile(inValue);
        }
        
        public bool RemoveFile(byte[] data) {
            return base.Channel.RemoveFile(data);
        }
        
        public bool UpdateFileShowingTime(byte[] data) {
            return base.Channel.UpdateFileShowingTime(data);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void ILiveManagerService.SendImageBannerFile(FileUploadMessage request) {
            base.Channel.SendImageBannerFile(request);
        }
        
        public void SendImageBannerFile(byte[] FileMetaData, System.IO.Stream FileByteStream) {
            FileUploadMessage inValue = new FileUploadMessage();
            inValue.FileMetaData = FileMetaData;
            inValue.FileByteStream = FileByteStream;
            ((ILiveManagerService)(this)).SendImageBannerFile(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void ILiveManagerService.SendCourseFile(FileUploadMessage request) {
            base.Channel.SendCourseFile(request);
        }
        
        public void SendCourseFile(byte[] FileMetaData, System.IO.Stream FileByteStream) {
            FileUploadMessage inValue = new FileUploadMessage();
            inValue.FileMetaData = FileMetaData;
            inValue.FileByteStream = FileByteStream;
            ((ILiveManagerService)(this)).SendCourseFile(inValue);
        }
    }
}
