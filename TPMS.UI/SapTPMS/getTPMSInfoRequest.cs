namespace TPMS.UI.SapTPMS {
    using System.Xml.Serialization;
    using System.Diagnostics;
    using System.ServiceModel;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getTPMSInfo", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class getTPMSInfoRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string posex;
        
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
        
        public getTPMSInfoRequest() {
        }
        
        public getTPMSInfoRequest(string posex, string matnr, string sernr, string vehtype, string land1, bool tpms, string dkauf, string aufnr, string kunnr, int bdmng, string nrmit, string tpmstext, int spare, int error) {
            this.posex = posex;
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
}
