[System.Diagnostics.DebuggerStepThrough()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[System.ServiceModel.MessageContractAttribute(WrapperName="IsRefNoValid", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
public partial class IsRefNoValidRequest {
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
    public string refNumber;
    
    public IsRefNoValidRequest() {
    }
    
    public IsRefNoValidRequest(string refNumber) {
        this.refNumber = refNumber;
    }
}

[System.Diagnostics.DebuggerStepThrough()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[System.ServiceModel.MessageContractAttribute(WrapperName="IsRefNoValidResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
public partial class IsRefNoValidResponse {
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
    public bool IsRefNoValidResult;
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
    public SupportUploadShared.ServerErrorCode ErrorCode;
    
    public IsRefNoValidResponse() {
    }
    
    public IsRefNoValidResponse(bool IsRefNoValidResult, SupportUploadShared.ServerErrorCode ErrorCode) {
        this.IsRefNoValidResult = IsRefNoValidResult;
        this.ErrorCode = ErrorCode;
    }
}

[System.Diagnostics.DebuggerStepThrough()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[System.ServiceModel.MessageContractAttribute(WrapperName="GetMissingParts", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
public partial class GetMissingPartsRequest {
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
    public string refNumber;
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
    public int filesize;
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
    public int SectionsCount;
    
    public GetMissingPartsRequest() {
    }
    
    public GetMissingPartsRequest(string refNumber, int filesize, int SectionsCount) {
        this.refNumber = refNumber;
        this.filesize = filesize;
        this.SectionsCount = SectionsCount;
    }
}

[System.Diagnostics.DebuggerStepThrough()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[System.ServiceModel.MessageContractAttribute(WrapperName="GetMissingPartsResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
public partial class GetMissingPartsResponse {
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
    public bool GetMissingPartsResult;
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
    public int[] MissingSections;
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
    public SupportUploadShared.ServerErrorCode ErrorCode;
    
    public GetMissingPartsResponse() {
    }
    
    public GetMissingPartsResponse(bool GetMissingPartsResult, int[] MissingSections, SupportUploadShared.ServerErrorCode ErrorCode) {
        this.GetMissingPartsResult = GetMissingPartsResult;
        this.MissingSections = MissingSections;
        this.ErrorCode = ErrorCode;
    }
}

[System.Diagnostics.DebuggerStepThrough()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
public partial class SupportUploadClient : System.ServiceModel.ClientBase<ISupportUpload>, ISupportUpload {
    
    public SupportUploadClient() {
    }
    
    public SupportUploadClient(string endpointConfigurationName) : 
            base(endpointConfigurationName) {
    }
    
    public SupportUploadClient(string endpointConfigurationName, string remoteAddress) : 
            base(endpointConfigurationName, remoteAddress) {
    }
    
    public SupportUploadClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
            base(endpointConfigurationName, remoteAddress) {
    }
    
    public SupportUploadClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
            base(binding, remoteAddress) {
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    IsRefNoValidResponse ISupportUpload.IsRefNoValid(IsRefNoValidRequest request) {
        return base.Channel.IsRefNoValid(request);
    }
    
    public bool IsRefNoValid(string refNumber, out SupportUploadShared.ServerErrorCode ErrorCode) {
        IsRefNoValidRequest inValue = new IsRefNoValidRequest();
        inValue.refNumber = refNumber;
        IsRefNoValidResponse retVal = ((ISupportUpload)(this)).IsRefNoValid(inValue);
        ErrorCode = retVal.ErrorCode;
        return retVal.IsRefNoValidResult;
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    GetMissingPartsResponse ISupportUpload.GetMissingParts(GetMissingPartsRequest request) {
        return base.Channel.GetMissingParts(request);
    }
    
    public bool GetMissingParts(string refNumber, int filesize, int SectionsCount, out int[] MissingSections, out SupportUploadShared.ServerErrorCode ErrorCode) {
        GetMissingPartsRequest inValue = new GetMissingPartsRequest();
        inValue.refNumber = refNumber;
        inValue.filesize = filesize;
        inValue.SectionsCount = SectionsCount;
        GetMissingPartsResponse retVal = ((ISupportUpload)(this)).GetMissingParts(inValue);
        MissingSections = retVal.MissingSections;
        ErrorCode = retVal.ErrorCode;
        return retVal.GetMissingPartsResult;
    }
    
    public SupportUploadShared.ServerErrorCode DoUpload(string refNumber, byte[] data, int part, int numberOfParts) {
        return base.Channel.DoUpload(refNumber, data, part, numberOfParts);
    }
}
