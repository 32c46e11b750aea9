#pragma warning disable 1591

namespace FenlaLia {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class NutzerBerechtigung {
        
        private bool valteDorField;
        
        private bool dbBackupField;
        
        private int dbBackup_Anzahl_ZugriffeField;
        
        private int dbBackup_Anzahl_Zugriffe_BelegtField;
        
        private bool dbTestField;
        
        private bool dbServiceField;
        
        private bool dbPlaner_MandantenVersionField;
        
        private bool dbPlus_MandantenVersionField;
        
        private bool is_AdminField;
        
        private kbEberDateien kbEberDateiField;
        
        private int max_Anzahl_DatenbeständeField;
        
        private bool drateNor_FEERField;
        
        private bool drateNor_FEER_AdminField;

        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public bool valteDor {
            get {
                return this.valteDorField;
            }
            set {
                this.valteDorField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public bool dbBackup {
            get {
                return this.dbBackupField;
            }
            set {
                this.dbBackupField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public int dbBackup_Anzahl_Zugriffe {
            get {
                return this.dbBackup_Anzahl_ZugriffeField;
            }
            set {
                this.dbBackup_Anzahl_ZugriffeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public int dbBackup_Anzahl_Zugriffe_Belegt {
            get {
                return this.dbBackup_Anzahl_Zugriffe_BelegtField;
            }
            set {
                this.dbBackup_Anzahl_Zugriffe_BelegtField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public bool dbTest {
            get {
                return this.dbTestField;
            }
            set {
                this.dbTestField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public bool dbService {
            get {
                return this.dbServiceField;
            }
            set {
                this.dbServiceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public bool dbPlaner_MandantenVersion {
            get {
                return this.dbPlaner_MandantenVersionField;
            }
            set {
                this.dbPlaner_MandantenVersionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public bool dbPlus_MandantenVersion {
            get {
                return this.dbPlus_MandantenVersionField;
            }
            set {
                this.dbPlus_MandantenVersionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public bool is_Admin {
            get {
                return this.is_AdminField;
            }
            set {
                this.is_AdminField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        public kbEberDateien kbEberDatei {
            get {
                return this.kbEberDateiField;
            }
            set {
                this.kbEberDateiField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
        public int Max_Anzahl_Datenbestände {
            get {
                return this.max_Anzahl_DatenbeständeField;
            }
            set {
                this.max_Anzahl_DatenbeständeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=11)]
        public bool DRATENOR_FEER {
            get {
                return this.drateNor_FEERField;
            }
            set {
                this.drateNor_FEERField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=12)]
        public bool DRATENOR_FEER_Admin {
            get {
                return this.drateNor_FEER_AdminField;
            }
            set {
                this.drateNor_FEER_AdminField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class kbEberDateien {
        
        private bool dratenorField;
        
        private bool ufaField;
        
        private bool gfsField;

        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public bool dratenor {
            get {
                return this.dratenorField;
            }
            set {
                this.dratenorField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public bool ufa {
            get {
                return this.ufaField;
            }
            set {
                this.ufaField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public bool gfs {
            get {
                return this.gfsField;
            }
            set {
                this.gfsField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://tempuri.org/", ConfigurationName="FenlaLia.webServiceSoap")]
    public interface webServiceSoap {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IsUserValid", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.Threading.Tasks.Task<bool> IsUserValidAsync(string UserName, string Password);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IsUserValidWithVersionCheck", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.Threading.Tasks.Task<bool> IsUserValidWithVersionCheckAsync(string UserName, string Password, string ClientVersion, string GeraeteID, string Betriebssystem);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetLizenzNr", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.Threading.Tasks.Task<int> GetLizenzNrAsync(string UserName, string Password);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetLizenzBerechtigung", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.Threading.Tasks.Task<NutzerBerechtigung> GetLizenzBerechtigungAsync(string UserName, string Password);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetLizenzDatum", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.Threading.Tasks.Task<System.DateTime> GetLizenzDatumAsync(string UserName, string Password);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetdbWebtransferDatum", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.Threading.Tasks.Task<System.DateTime> GetdbWebtransferDatumAsync(string UserName, string Password);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetdbWaageDatum", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.Threading.Tasks.Task<System.DateTime> GetdbWaageDatumAsync(string UserName, string Password);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetKBEberDatum", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.Threading.Tasks.Task<System.DateTime> GetKBEberDatumAsync(string UserName, string Password, string Typ);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetdbPlanerUpdateVersion", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.Threading.Tasks.Task<string> GetdbPlanerUpdateVersionAsync(string UserName, string Password);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetdbPlusDatum", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.Threading.Tasks.Task<System.DateTime> GetdbPlusDatumAsync(string UserName, string Password);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetFileList", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.Threading.Tasks.Task<string[]> GetFileListAsync(string UserName, string Password);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/DeleteFile", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.Threading.Tasks.Task DeleteFileAsync(string UserName, string Password, string Filename);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/DatabaseExists", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.Threading.Tasks.Task<bool> DatabaseExistsAsync(string UserName, string Password);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/DeleteDatabase", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.Threading.Tasks.Task DeleteDatabaseAsync(string UserName, string Password);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/getFileMD5Checksum", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.Threading.Tasks.Task<string> getFileMD5ChecksumAsync(string UserName, string Password, string fileName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/getDBMD5Checksum", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        System.Threading.Tasks.Task<string> getDBMD5ChecksumAsync(string UserName, string Password);
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    public interface webServiceSoapChannel : webServiceSoap, System.ServiceModel.IClientChannel {
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    public class webServiceSoapClient : System.ServiceModel.ClientBase<webServiceSoap>, webServiceSoap {

        public webServiceSoapClient(EndpointConfiguration endpointConfiguration) : 
                base(GetBindingForEndpoint(endpointConfiguration), GetEndpointAddress(endpointConfiguration)) {
            this.Endpoint.Name = endpointConfiguration.ToString();
        }
        
        public webServiceSoapClient(EndpointConfiguration endpointConfiguration, string remoteAddress) : 
                base(GetBindingForEndpoint(endpointConfiguration), new System.ServiceModel.EndpointAddress(remoteAddress)) {
            this.Endpoint.Name = endpointConfiguration.ToString();
        }
        
        public webServiceSoapClient(EndpointConfiguration endpointConfiguration, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(GetBindingForEndpoint(endpointConfiguration), remoteAddress) {
            this.Endpoint.Name = endpointConfiguration.ToString();
        }
        
        public webServiceSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public System.Threading.Tasks.Task<bool> IsUserValidAsync(string UserName, string Password) {
            return base.Channel.IsUserValidAsync(UserName, Password);
        }
        
        public System.Threading.Tasks.Task<bool> IsUserValidWithVersionCheckAsync(string UserName, string Password, string ClientVersion, string GeraeteID, string Betriebssystem) {
            return base.Channel.IsUserValidWithVersionCheckAsync(UserName, Password, ClientVersion, GeraeteID, Betriebssystem);
        }
        
        public System.Threading.Tasks.Task<int> GetLizenzNrAsync(string UserName, string Password) {
            return base.Channel.GetLizenzNrAsync(UserName, Password);
        }
        
        public System.Threading.Tasks.Task<NutzerBerechtigung> GetLizenzBerechtigungAsync(string UserName, string Password) {
            return base.Channel.GetLizenzBerechtigungAsync(UserName, Password);
        }
        
        public System.Threading.Tasks.Task<System.DateTime> GetLizenzDatumAsync(string UserName, string Password) {
            return base.Channel.GetLizenzDatumAsync(UserName, Password);
        }
        
        public System.Threading.Tasks.Task<System.DateTime> GetdbWebtransferDatumAsync(string UserName, string Password) {
            return base.Channel.GetdbWebtransferDatumAsync(UserName, Password);
        }
        
        public System.Threading.Tasks.Task<System.DateTime> GetdbWaageDatumAsync(string UserName, string Password) {
            return base.Channel.GetdbWaageDatumAsync(UserName, Password);
        }
        
        public System.Threading.Tasks.Task<System.DateTime> GetKBEberDatumAsync(string UserName, string Password, string Typ) {
            return base.Channel.GetKBEberDatumAsync(UserName, Password, Typ);
        }
        
        public System.Threading.Tasks.Task<string> GetdbPlanerUpdateVersionAsync(string UserName, string Password) {
            return base.Channel.GetdbPlanerUpdateVersionAsync(UserName, Password);
        }
        
        public System.Threading.Tasks.Task<System.DateTime> GetdbPlusDatumAsync(string UserName, string Password) {
            return base.Channel.GetdbPlusDatumAsync(UserName, Password);
        }
        
        public System.Threading.Tasks.Task<string[]> GetFileListAsync(string UserName, string Password) {
            return base.Channel.GetFileListAsync(UserName, Password);
        }
        
        public System.Threading.Tasks.Task DeleteFileAsync(string UserName, string Password, string Filename) {
            return base.Channel.DeleteFileAsync(UserName, Password, Filename);
        }
        
        public System.Threading.Tasks.Task<bool> DatabaseExistsAsync(string UserName, string Password) {
            return base.Channel.DatabaseExistsAsync(UserName, Password);
        }
        
        public System.Threading.Tasks.Task DeleteDatabaseAsync(string UserName, string Password) {
            return base.Channel.DeleteDatabaseAsync(UserName, Password);
        }
        
        public System.Threading.Tasks.Task<string> getFileMD5ChecksumAsync(string UserName, string Password, string fileName) {
            return base.Channel.getFileMD5ChecksumAsync(UserName, Password, fileName);
        }
        
        public System.Threading.Tasks.Task<string> getDBMD5ChecksumAsync(string UserName, string Password) {
            return base.Channel.getDBMD5ChecksumAsync(UserName, Password);
        }
        
        public virtual System.Threading.Tasks.Task OpenAsync() {
            return System.Threading.Tasks.Task.Factory.FromAsync(((System.ServiceModel.ICommunicationObject)(this)).BeginOpen(null, null), new System.Action<System.IAsyncResult>(((System.ServiceModel.ICommunicationObject)(this)).EndOpen));
        }
        
        private static System.ServiceModel.Channels.Binding GetBindingForEndpoint(EndpointConfiguration endpointConfiguration) {
            if ((endpointConfiguration == EndpointConfiguration.webServiceSoap)) {
                System.ServiceModel.BasicHttpBinding result = new System.ServiceModel.BasicHttpBinding();
                result.MaxBufferSize = int.MaxValue;
                result.ReaderQuotas = System.Xml.XmlDictionaryReaderQuotas.Max;
                result.MaxReceivedMessageSize = 2147483647;
                result.AllowCookies = true;
                result.Security.Mode = System.ServiceModel.BasicHttpSecurityMode.Transport;
                return result;
            }
            if ((endpointConfiguration == EndpointConfiguration.webServiceSoap12)) {
                System.ServiceModel.Channels.CustomBinding result = new System.ServiceModel.Channels.CustomBinding();
                System.ServiceModel.Channels.TextMessageEncodingBindingElement textBindingElement = new System.ServiceModel.Channels.TextMessageEncodingBindingElement();
                textBindingElement.MessageVersion = System.ServiceModel.Channels.MessageVersion.CreateVersion(System.ServiceModel.EnvelopeVersion.Soap12, System.ServiceModel.Channels.AddressingVersion.None);
                result.Elements.Add(textBindingElement);
                System.ServiceModel.Channels.HttpsTransportBindingElement httpsBindingElement = new System.ServiceModel.Channels.HttpsTransportBindingElement();
                httpsBindingElement.AllowCookies = true;
                httpsBindingElement.MaxBufferSize = int.MaxValue;
                httpsBindingElement.MaxReceivedMessageSize = 2147483647;
                result.Elements.Add(httpsBindingElement);
                return result;
            }
            throw new System.InvalidOperationException(string.Format("Es wurde kein Endpunkt mit dem Namen \"{0}\" gefunden.", endpointConfiguration));
        }
        
        private static System.ServiceModel.EndpointAddress GetEndpointAddress(EndpointConfiguration endpointConfiguration) {
            if ((endpointConfiguration == EndpointConfiguration.webServiceSoap)) {
                return new System.ServiceModel.EndpointAddress("https://licensing.example/svc/OhneAuth/webService.asmx");
            }
            if ((endpointConfiguration == EndpointConfiguration.webServiceSoap12)) {
                return new System.ServiceModel.EndpointAddress("https://licensing.example/svc/OhneAuth/webService.asmx");
            }
            throw new System.InvalidOperationException(string.Format("Es wurde kein Endpunkt mit dem Namen \"{0}\" gefunden.", endpointConfiguration));
        }
        
        public enum EndpointConfiguration {
            
            webServiceSoap,
            
            webServiceSoap12,
        }
    }
}
#pragma warning restore 1591
