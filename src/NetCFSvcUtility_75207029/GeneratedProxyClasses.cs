namespace NetCFSvcUtility_75207029 {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("NetCFSvcUtil", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.talvefen.com/")]
    public partial class NewServiceFileDetails {
        
        private string displayNameField;
        private string folderNameField;
        private string surveyVersionField;
        private System.DateTime DateField;
        private int LengthField;
        private string surveyGuidField;
        [System.Xml.Serialization.XmlElement(Order=0)]
        public string DisplayName {
	        get {
	            return this.displayNameField;
	        }
	        set {
	            this.displayNameField = value;
	        }
        }
        
        [System.Xml.Serialization.XmlElement(Order=1)]
        public string FolderName {
	        get {
	            return this.folderNameField;
	        }
	        set {
	            this.folderNameField = value;
	        }
        }
        
        [System.Xml.Serialization.XmlElement(Order=2)]
        public string SurveyVersion {
	        get {
	            return this.surveyVersionField;
	        }
	        set {
	            this.surveyVersionField = value;
	        }
        }
        
        [System.Xml.Serialization.XmlElement(Order=3)]
        public System.DateTime Date {
	        get {
	            return this.DateField;
	        }
	        set {
	            this.DateField = value;
	        }
        }
        
        [System.Xml.Serialization.XmlElement(Order=4)]
        public int Length {
	        get {
	            return this.LengthField;
	        }
	        set {
	            this.LengthField = value;
	        }
        }
        
        [System.Xml.Serialization.XmlElement(Order=5)]
        public string SurveyGuid {
	        get {
	            return this.surveyGuidField;
	        }
	        set {
	            this.surveyGuidField = value;
	        }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("NetCFSvcUtil", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="IntServiceFileDetails", Namespace="http://www.talvefen.com/")]
    public partial class SurveyInfo {
        
        private string displaynameField;
        private int webhostversionField;
        private string filenameField;
        private string folderField;
        private string versionField;
        private System.DateTime dateField;
        private int lengthField;
        private CyveNex.WebServices.ProjectStatus statusField;
        private string serverPath;
        [System.Xml.Serialization.XmlElement(Order=0)]
        public string DisplayName {
	        get {
	            return this.displaynameField;
	        }
	        set {
	            this.displaynameField = value;
	        }
        }
        
        [System.Xml.Serialization.XmlElement(Order=1)]
        public int WebHostVersion {
	        get {
	            return this.webhostversionField;
	        }
	        set {
	            this.webhostversionField = value;
	        }
        }
        
        [System.Xml.Serialization.XmlElement(ElementName="Filename", Order=2)]
        public string FileName {
	        get {
	            return this.filenameField;
	        }
	        set {
	            this.filenameField = value;
	        }
        }
        
        [System.Xml.Serialization.XmlElement(ElementName="Folder", Order=3)]
        public string Id {
	        get {
	            return this.folderField;
	        }
	        set {
	            this.folderField = value;
	        }
        }
        
        [System.Xml.Serialization.XmlElement(Order=4)]
        public string Version {
	        get {
	            return this.versionField;
	        }
	        set {
	            this.versionField = value;
	        }
        }
        
        [System.Xml.Serialization.XmlElement(Order=5)]
        public System.DateTime Date {
	        get {
	            return this.dateField;
	        }
	        set {
	            this.dateField = value;
	        }
        }
        
        [System.Xml.Serialization.XmlElement(ElementName="Length", Order=6)]
        public int FileLength
        {
	        get {
	            return this.lengthField;
	        }
	        set {
	            this.lengthField = value;
	        }
        }
        
        [System.Xml.Serialization.XmlElement(ElementName="status", Order=7)]
        public CyveNex.WebServices.ProjectStatus Status {
	        get {
	            return this.statusField;
	        }
	        set {
	            this.statusField = value;
	        }
        }
        
        [System.Xml.Serialization.XmlElement(Order=8)]
        public string ServerPath {
	        get {
	            return this.serverPath;
	        }
	        set {
	            this.serverPath = value;
	        }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("NetCFSvcUtil", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.talvefen.com/")]
    public partial class ServiceFileDetails {
        
        private string filenameField;
        private string folderField;
        private string versionField;
        private System.DateTime date;
        private int length;
        [System.Xml.Serialization.XmlElement(Order=0)]
        public string Filename {
	        get {
	            return this.filenameField;
	        }
	        set {
	            this.filenameField = value;
	        }
        }
        
        [System.Xml.Serialization.XmlElement(Order=1)]
        public string Folder {
	        get {
	            return this.folderField;
	        }
	        set {
	            this.folderField = value;
	        }
        }
        
        [System.Xml.Serialization.XmlElement(Order=2)]
        public string Version {
	        get {
	            return this.versionField;
	        }
	        set {
	            this.versionField = value;
	        }
        }
        
        [System.Xml.Serialization.XmlElement(Order=3)]
        public System.DateTime Date {
	        get {
	            return this.date;
	        }
	        set {
	            this.date = value;
	        }
        }
        
        [System.Xml.Serialization.XmlElement(Order=4)]
        public int Length {
	        get {
	            return this.length;
	        }
	        set {
	            this.length = value;
	        }
        }
    }
}
