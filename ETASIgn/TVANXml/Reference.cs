//------------------------------------------------------------------------------
// Web service proxy for the TVAN XML service (SOAP 1.1, document/literal, namespace http://tempuri.org/),
// written in the form wsdl.exe gives. Only the operations the program calls are here.
//------------------------------------------------------------------------------

#pragma warning disable 1591

namespace ETASIgn.TVANXml {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="TVANServiceSoap", Namespace="http://tempuri.org/")]
    public partial class TVANService : System.Web.Services.Protocols.SoapHttpClientProtocol {

        /// <remarks/>
        public TVANService() {
            this.Url = global::ETASIgn.Properties.Settings.Default.ETAXSign_TVANXml_TVANService;
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/SendMsg", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string SendMsg(string msg, string userName, string pass, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] fileContent, int isCompress) {
            object[] results = this.Invoke("SendMsg", new object[] {
                        msg,
                        userName,
                        pass,
                        fileContent,
                        isCompress});
            return ((string)(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ConfirmMsg", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int ConfirmMsg(string msgId, string userName, string pass) {
            object[] results = this.Invoke("ConfirmMsg", new object[] {
                        msgId,
                        userName,
                        pass});
            return ((int)(results[0]));
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ChangePasswordByCKSCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        internal ChangePasswordByCKSCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ChangePasswordCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        internal ChangePasswordCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ConfirmGotHoSoCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        internal ConfirmGotHoSoCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ConfirmGotMsgByRefCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        internal ConfirmGotMsgByRefCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }
}

#pragma warning restore 1591
