namespace SymeMex.RalteRix {
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    /// <summary>
    /// Client of the subscription directory, which tells each user which sync server holds them.
    /// Its address is Settings.SubsServerUrl.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1087.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="RalteRixSoap", Namespace="http://www.talvefen.com/")]
    public partial class RalteRix : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <remarks/>
        public RalteRix() {
            this.Url = Settings.Instance.SubsServerUrl;
        }
        
        /// <summary>
        /// Returns the sync service URL for the user and application code, or an empty string
        /// when the directory does not know the user.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.talvefen.com/GetSyncServicePath", RequestNamespace="http://www.talvefen.com/", ResponseNamespace="http://www.talvefen.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetSyncServicePath(string userName, string applicationCode) {
            object[] results = this.Invoke("GetSyncServicePath", new object[] {
                        userName,
                        applicationCode});
            return ((string)(results[0]));
        }
    }
}
