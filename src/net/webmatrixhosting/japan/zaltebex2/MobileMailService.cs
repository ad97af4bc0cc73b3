/*
 * Client proxy for a SOAP web service offering one remote call, getVersionInfo, both as a blocking
 * call and as a Begin/End asynchronous pair. Each form goes through the SoapHttpClientProtocol
 * invoke methods, which send an empty request and deserialize the reply into MmsInfo. MmsInfo is a
 * plain class whose public fields map to XML elements in the service namespace. Async callers pass
 * the IAsyncResult from BegingetVersionInfo to EndgetVersionInfo to obtain the result.
 */
namespace MobileMailService3.net.webmatrixhosting.japan.zaltebex2 {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="MmsContactSoap", Namespace="http://mms.example/wsMMS/")]
    public class MmsContact : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <remarks/>
        public MmsContact() {
            // Default endpoint; Url can be reassigned after construction to reach another server.
            this.Url = "http://mms.example/wsMMS/mms.asmx";
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://mms.example/wsMMS/getVersionInfo", RequestNamespace="http://mms.example/wsMMS/", ResponseNamespace="http://mms.example/wsMMS/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public MmsInfo getVersionInfo() {
            object[] results = this.Invoke("getVersionInfo", new object[0]);
            // The reply's return value arrives as the first element of the results array.
            return ((MmsInfo)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BegingetVersionInfo(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getVersionInfo", new object[0], callback, asyncState);
        }
        
        /// <remarks/>
        public MmsInfo EndgetVersionInfo(System.IAsyncResult asyncResult) {
            // EndInvoke waits for the call to finish if it has not yet completed, and rethrows any
            // error from the call.
            object[] results = this.EndInvoke(asyncResult);
            return ((MmsInfo)(results[0]));
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://mms.example/wsMMS/")]
    public class MmsInfo {
        
        /// <remarks/>
        public string urlNew;
        
        /// <remarks/>
        public string urlUsu;
        
        /// <remarks/>
        public string mesNew;
        
        /// <remarks/>
        public string mesUsu;
        
        /// <remarks/>
        public double newestVer;
    }
}
