[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[System.ServiceModel.ServiceContractAttribute(ConfigurationName="ISupportUpload")]
public interface ISupportUpload {
    
    // CODEGEN: Generating message contract since the operation IsRefNoValid is neither RPC nor document wrapped.
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISupportUpload/IsRefNoValid", ReplyAction="http://tempuri.org/ISupportUpload/IsRefNoValidResponse")]
    IsRefNoValidResponse IsRefNoValid(IsRefNoValidRequest request);
    
    // CODEGEN: Generating message contract since the operation GetMissingParts is neither RPC nor document wrapped.
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISupportUpload/GetMissingParts", ReplyAction="http://tempuri.org/ISupportUpload/GetMissingPartsResponse")]
    GetMissingPartsResponse GetMissingParts(GetMissingPartsRequest request);
    
    // The service declares ErrorCode as an out parameter; the reply element keeps that name.
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISupportUpload/DoUpload", ReplyAction="http://tempuri.org/ISupportUpload/DoUploadResponse")]
    [return: System.ServiceModel.MessageParameterAttribute(Name="ErrorCode")]
    SupportUploadShared.ServerErrorCode DoUpload(string refNumber, byte[] data, int part, int numberOfParts);
}
