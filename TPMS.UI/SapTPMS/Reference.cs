namespace TPMS.UI.SapTPMS {
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getTPMSInfoResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class getTPMSInfoResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public int getTPMSInfoResult;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string matnr;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public string sernr;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public string vehtype;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=4)]
        public string land1;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=5)]
        public bool tpms;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=6)]
        public string dkauf;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=7)]
        public string aufnr;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=8)]
        public string kunnr;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=9)]
        public int bdmng;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=10)]
        public string nrmit;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=11)]
        public string tpmstext;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=12)]
        public int spare;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=13)]
        public int error;
        
        public getTPMSInfoResponse() {
        }
        
        public getTPMSInfoResponse(int getTPMSInfoResult, string matnr, string sernr, string vehtype, string land1, bool tpms, string dkauf, string aufnr, string kunnr, int bdmng, string nrmit, string tpmstext, int spare, int error) {
            this.getTPMSInfoResult = getTPMSInfoResult;
            this.matnr = matnr;
            this.sernr = sernr;
            this.vehtype = vehtype;
            this.land1 = land1;
            this.tpms = tpms;
            this.dkauf = dkauf;
            this.aufnr = aufnr;
            this.kunnr = kunnr;
            this.bdmng = bdmng;
            this.nrmit = nrmit;
            this.tpmstext = tpmstext;
            this.spare = spare;
            this.error = error;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="SapTPMS.SapTPMSSoap")]
    public interface SapTPMSSoap {
        
        // CODEGEN: Generating message contract since the wrapper name (getTPMSInfoResponse) of message getTPMSInfoResponse does not match the default value (getTPMSInfo)
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/getTPMSInfo", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        getTPMSInfoResponse getTPMSInfo(getTPMSInfoRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/getTPMSInfo", ReplyAction="*")]
        System.Threading.Tasks.Task<getTPMSInfoResponse> getTPMSInfoAsync(getTPMSInfoRequest request);
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class SapTPMSSoapClient : System.ServiceModel.ClientBase<SapTPMSSoap>, SapTPMSSoap {
        
        public SapTPMSSoapClient() {
        }
        
        public SapTPMSSoapClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public SapTPMSSoapClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public SapTPMSSoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public SapTPMSSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        getTPMSInfoResponse SapTPMSSoap.getTPMSInfo(getTPMSInfoRequest request) {
            return base.Channel.getTPMSInfo(request);
        }
        
        public int getTPMSInfo(string posex, ref string matnr, ref string sernr, ref string vehtype, ref string land1, ref bool tpms, ref string dkauf, ref string aufnr, ref string kunnr, ref int bdmng, ref string nrmit, ref string tpmstext, ref int spare, ref int error) {
            getTPMSInfoRequest inValue = new getTPMSInfoRequest();
            inValue.posex = posex;
            inValue.matnr = matnr;
            inValue.sernr = sernr;
            inValue.vehtype = vehtype;
            inValue.land1 = land1;
            inValue.tpms = tpms;
            inValue.dkauf = dkauf;
            inValue.aufnr = aufnr;
            inValue.kunnr = kunnr;
            inValue.bdmng = bdmng;
            inValue.nrmit = nrmit;
            inValue.tpmstext = tpmstext;
            inValue.spare = spare;
            inValue.error = error;
            getTPMSInfoResponse retVal = ((SapTPMSSoap)(this)).getTPMSInfo(inValue);
            matnr = retVal.matnr;
            sernr = retVal.sernr;
            vehtype = retVal.vehtype;
            land1 = retVal.land1;
            tpms = retVal.tpms;
            dkauf = retVal.dkauf;
            aufnr = retVal.aufnr;
            kunnr = retVal.kunnr;
            bdmng = retVal.bdmng;
            nrmit = retVal.nrmit;
            tpmstext = retVal.tpmstext;
            spare = retVal.spare;
            error = retVal.error;
            return retVal.getTPMSInfoResult;
        }
        
        public System.Threading.Tasks.Task<getTPMSInfoResponse> getTPMSInfoAsync(getTPMSInfoRequest request) {
            return base.Channel.getTPMSInfoAsync(request);
        }
    }
}
