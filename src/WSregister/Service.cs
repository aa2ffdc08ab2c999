/*
 * Calls a remote SOAP web service over HTTP to log payments, register purchases, list transactions
 * and download files. Each operation has a blocking method that packs its arguments into an object
 * array in parameter order, passes that array to Invoke with the operation name, and casts element
 * 0 of the reply to the return type. The Begin/End pair of each operation does the same work
 * asynchronously: Begin returns an IAsyncResult at once, and only the matching End call, given
 * that same result, yields the value or throws the failure. All calls on one instance share its
 * Url and other protocol settings.
 */
namespace AutoTest.WSregister {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;
    using System.Web.Services.Protocols;
    using System.Web.Services;
    
    
    /// <summary>
    /// The binding name and namespace must match those the service publishes; DebuggerStepThrough
    /// makes the debugger step over these methods instead of into them.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="ServiceSoap", Namespace="http://www.velsanex.example/webservices/")]
    public class Service : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <summary>
        /// Every new instance starts at the same fixed endpoint; assign Url on an instance before
        /// calling it to reach another host.
        /// </summary>
        public Service() {
            this.Url = "http://www.velsanex.example/Service.asmx";
        }
        
        /// <summary>
        /// With document/literal wrapped style, the request is one element named after the
        /// operation, with one child element per parameter named after that parameter, so renaming
        /// a parameter or changing its order or type changes the message the server receives.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.velsanex.example/webservices/LogPayment", RequestNamespace="http://www.velsanex.example/webservices/", ResponseNamespace="http://www.velsanex.example/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string LogPayment(string sAccessKey, string TransId, string Name, string PartNo, string Price) {
            // Invoke blocks until the reply arrives; a SOAP fault surfaces as SoapException and a
            // network failure as WebException, and neither is caught here. Price travels as text,
            // so number formatting is up to the caller.
            object[] results = this.Invoke("LogPayment", new object[] {
                        sAccessKey,
                        TransId,
                        Name,
                        PartNo,
                        Price});
            // Element 0 holds the operation's return value; a null reply passes through the cast,
            // while a value of another type throws InvalidCastException.
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Returns without waiting; the callback, if given, runs when the reply or failure is
        /// ready, and asyncState comes back through the IAsyncResult.
        /// </summary>
        public System.IAsyncResult BeginLogPayment(string sAccessKey, string TransId, string Name, string PartNo, string Price, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("LogPayment", new object[] {
                        sAccessKey,
                        TransId,
                        Name,
                        PartNo,
                        Price}, callback, asyncState);
        }
        
        public string EndLogPayment(System.IAsyncResult asyncResult) {
            // EndInvoke waits if the call has not finished and rethrows here, not in Begin, any
            // failure from the request.
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.velsanex.example/webservices/Register", RequestNamespace="http://www.velsanex.example/webservices/", ResponseNamespace="http://www.velsanex.example/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string Register(string sTransId) {
            object[] results = this.Invoke("Register", new object[] {
                        sTransId});
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BeginRegister(string sTransId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Register", new object[] {
                        sTransId}, callback, asyncState);
        }
        
        public string EndRegister(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.velsanex.example/webservices/EnumerateFilesForDownload", RequestNamespace="http://www.velsanex.example/webservices/", ResponseNamespace="http://www.velsanex.example/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string[] EnumerateFilesForDownload(string sTransId, string sFolder, string sPartNo) {
            // The file names come back as a string array, passed on exactly as received, whether
            // empty or null.
            object[] results = this.Invoke("EnumerateFilesForDownload", new object[] {
                        sTransId,
                        sFolder,
                        sPartNo});
            return ((string[])(results[0]));
        }
        
        public System.IAsyncResult BeginEnumerateFilesForDownload(string sTransId, string sFolder, string sPartNo, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("EnumerateFilesForDownload", new object[] {
                        sTransId,
                        sFolder,
                        sPartNo}, callback, asyncState);
        }
        
        public string[] EndEnumerateFilesForDownload(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string[])(results[0]));
        }
        
        /// <summary>
        /// The return attribute tells the serializer that the reply element is base64 text, which
        /// it decodes into the byte array.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.velsanex.example/webservices/GetFileSlice", RequestNamespace="http://www.velsanex.example/webservices/", ResponseNamespace="http://www.velsanex.example/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] GetFileSlice(string sTransId, string sFolder, string sPartNo, string sFile, int iOffset) {
            // The offset is sent as a 32-bit int, so a caller can only address positions up to
            // int.MaxValue; the reply is whatever block the server returns from that position.
            object[] results = this.Invoke("GetFileSlice", new object[] {
                        sTransId,
                        sFolder,
                        sPartNo,
                        sFile,
                        iOffset});
            return ((byte[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetFileSlice(string sTransId, string sFolder, string sPartNo, string sFile, int iOffset, System.AsyncCallback callback, object asyncState) {
            // BeginInvoke looks up the operation by name, so the async pair uses the serialization
            // settings declared on GetFileSlice, including its base64 return.
            return this.BeginInvoke("GetFileSlice", new object[] {
                        sTransId,
                        sFolder,
                        sPartNo,
                        sFile,
                        iOffset}, callback, asyncState);
        }
        
        public byte[] EndGetFileSlice(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((byte[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.velsanex.example/webservices/DownloadTransactionDetails", RequestNamespace="http://www.velsanex.example/webservices/", ResponseNamespace="http://www.velsanex.example/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string[] DownloadTransactionDetails(string sTransId) {
            object[] results = this.Invoke("DownloadTransactionDetails", new object[] {
                        sTransId});
            return ((string[])(results[0]));
        }
        
        public System.IAsyncResult BeginDownloadTransactionDetails(string sTransId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DownloadTransactionDetails", new object[] {
                        sTransId}, callback, asyncState);
        }
        
        public string[] EndDownloadTransactionDetails(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.velsanex.example/webservices/EnumerateTransactions", RequestNamespace="http://www.velsanex.example/webservices/", ResponseNamespace="http://www.velsanex.example/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string EnumerateTransactions(string sAccessKey) {
            // Returns one string rather than an array, so the caller must parse any list of
            // transactions from the text the server sends.
            object[] results = this.Invoke("EnumerateTransactions", new object[] {
                        sAccessKey});
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BeginEnumerateTransactions(string sAccessKey, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("EnumerateTransactions", new object[] {
                        sAccessKey}, callback, asyncState);
        }
        
        public string EndEnumerateTransactions(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Sends the access key as well as the transaction id, whereas Register sends only the id.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.velsanex.example/webservices/ResetRegisterCount", RequestNamespace="http://www.velsanex.example/webservices/", ResponseNamespace="http://www.velsanex.example/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string ResetRegisterCount(string sAccessKey, string sTransId) {
            object[] results = this.Invoke("ResetRegisterCount", new object[] {
                        sAccessKey,
                        sTransId});
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BeginResetRegisterCount(string sAccessKey, string sTransId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ResetRegisterCount", new object[] {
                        sAccessKey,
                        sTransId}, callback, asyncState);
        }
        
        public string EndResetRegisterCount(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
    }
}
