namespace SupportUploadShared
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name = "ServerErrorCode", Namespace = "http://schemas.datacontract.org/2004/07/SupportUploadShared")]
    public enum ServerErrorCode
    {
        [System.Runtime.Serialization.EnumMemberAttribute()]
        NoError = 0,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        RefNoValid = 1,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        RefNoInvalid = 2,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        RefNoUsed = 3,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        DecryptError = 4,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        IsDuplicate = 5,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        FileWriteError = 6,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        FileUploadError = 7,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        PartialSuccess = 8,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        Success = 9,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        UnknownError = 10,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        ConnectionError = 11,
    }
}
