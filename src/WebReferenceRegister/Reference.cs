/*
 * SOAP client proxy for a registration web service with three operations: RegisterUser and
 * SetRegistration return an int, and GetRegistration returns a TRegisterStructure record. Each
 * operation has a blocking form that calls Invoke and a Begin/End pair that calls BeginInvoke and
 * EndInvoke. Every wrapper sends its arguments as an object array and casts the first element of
 * the reply. TRegisterStructure is the XML-serialized record sent in both directions, carrying
 * contact details, product, key, hardware ID, install counters and dates, and an error code.
 */
namespace RegisterZALVAVIA.WebReferenceRegister {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="TwwWebServiceSoap", Namespace="http://torralor.com/webservices/")]
    public class TwwWebService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <remarks/>
        public TwwWebService() {
            // The endpoint is fixed here; callers that need another server must set Url on the
            // instance before calling any operation.
            this.Url = "http://192.168.0.103/WebServiceTorraLorRegister/RegisterService.asmx";
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://torralor.com/webservices/RegisterUser", RequestNamespace="http://torralor.com/webservices/", ResponseNamespace="http://torralor.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int RegisterUser(string AUserName, string ACompanyName, string APhoneNumber, string AEmailAddress, string AProduct, string AHardwareID, string ARegistrationNumber, string AValidationKey) {
            // The order in this array must match the service's parameter order, since Invoke maps
            // the values by position onto the request message.
            object[] results = this.Invoke("RegisterUser", new object[] {
                        AUserName,
                        ACompanyName,
                        APhoneNumber,
                        AEmailAddress,
                        AProduct,
                        AHardwareID,
                        ARegistrationNumber,
                        AValidationKey});
            // results[0] holds the service's return value; the cast throws if the reply carries
            // anything other than an int.
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginRegisterUser(string AUserName, string ACompanyName, string APhoneNumber, string AEmailAddress, string AProduct, string AHardwareID, string ARegistrationNumber, string AValidationKey, System.AsyncCallback callback, object asyncState) {
            // Starts the call without blocking; callback and asyncState pass through unchanged,
            // and the result must be collected with EndRegisterUser.
            return this.BeginInvoke("RegisterUser", new object[] {
                        AUserName,
                        ACompanyName,
                        APhoneNumber,
                        AEmailAddress,
                        AProduct,
                        AHardwareID,
                        ARegistrationNumber,
                        AValidationKey}, callback, asyncState);
        }
        
        /// <remarks/>
        public int EndRegisterUser(System.IAsyncResult asyncResult) {
            // Blocks until the call started by BeginRegisterUser completes, and throws if the
            // service answered with a SOAP fault.
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://torralor.com/webservices/SetRegistration", RequestNamespace="http://torralor.com/webservices/", ResponseNamespace="http://torralor.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int SetRegistration(TRegisterStructure regstr) {
            // The whole record is serialized as a single parameter, using the XML mapping declared
            // on TRegisterStructure.
            object[] results = this.Invoke("SetRegistration", new object[] {
                        regstr});
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginSetRegistration(TRegisterStructure regstr, System.AsyncCallback callback, object asyncState) {
            // Must be paired with EndSetRegistration, which takes the IAsyncResult returned here.
            return this.BeginInvoke("SetRegistration", new object[] {
                        regstr}, callback, asyncState);
        }
        
        /// <remarks/>
        public int EndSetRegistration(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://torralor.com/webservices/GetRegistration", RequestNamespace="http://torralor.com/webservices/", ResponseNamespace="http://torralor.com/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public TRegisterStructure GetRegistration(string ARegistrationNumber, string AValidationKey) {
            // Looks up a record by registration number and validation key; the returned
            // TRegisterStructure carries ErrCode among its fields.
            object[] results = this.Invoke("GetRegistration", new object[] {
                        ARegistrationNumber,
                        AValidationKey});
            return ((TRegisterStructure)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetRegistration(string ARegistrationNumber, string AValidationKey, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetRegistration", new object[] {
                        ARegistrationNumber,
                        AValidationKey}, callback, asyncState);
        }
        
        /// <remarks/>
        public TRegisterStructure EndGetRegistration(System.IAsyncResult asyncResult) {
            // asyncResult must come from BeginGetRegistration; the reply is cast the same way as
            // in the blocking call.
            object[] results = this.EndInvoke(asyncResult);
            return ((TRegisterStructure)(results[0]));
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://torralor.com/webservices/")]
    public class TRegisterStructure {
        
        /// <remarks/>
        public string RegistrationNumber;
        
        /// <remarks/>
        public string UserName;
        
        /// <remarks/>
        public string CompanyName;
        
        /// <remarks/>
        public string PhoneNumber;
        
        /// <remarks/>
        public string EmailAddress;
        
        /// <remarks/>
        public string Product;
        
        /// <remarks/>
        public string ValidationKey;
        
        /// <remarks/>
        public string HardwareID;
        
        /// <remarks/>
        public int InstallCount;
        
        /// <remarks/>
        public int InstallMaxCount;
        
        /// <remarks/>
        public double InstallDateFirst;
        
        /// <remarks/>
        public double InstallDateLast;
        
        /// <remarks/>
        public int NumberOfDaysToExpire;
        
        /// <remarks/>
        public int ErrCode;
    }
}
