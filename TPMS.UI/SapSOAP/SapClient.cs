/*
 * Calls the ERP web service for one vehicle code and returns the answer as a one-row table whose
 * columns the import reads by name.
 */
using System.Configuration;
using System.Data;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Configuration;
using TPMS.UI.SapTPMS;

namespace TPMS.UI.SapSOAP
{
    public class SapClient
    {
        private readonly string _endpointConfigurationName;

        public SapClient(string endpointConfigurationName)
        {
            _endpointConfigurationName = endpointConfigurationName;
        }

        public DataTable getVehicleInfosSAP(string codeVehicule)
        {
            string matnr = null, sernr = null, vehtype = null, land1 = null, dkauf = null, aufnr = null, kunnr = null, nrmit = null, tpmstext = null;
            bool tpms = false;
            int bdmng = 0, spare = 0, error = 0;

            // The named endpoint's address comes from App.config and the client is built over
            // basicHttpBinding: Mono's own endpoint lookup loads every type of this program,
            // which fails on its WPF types.
            var endpoint = ((ClientSection)ConfigurationManager.GetSection("system.serviceModel/client")).Endpoints
                .Cast<ChannelEndpointElement>().Single(e => e.Name == _endpointConfigurationName);
            var client = new SapTPMSSoapClient(new BasicHttpBinding(), new EndpointAddress(endpoint.Address));
            try
            {
                client.getTPMSInfo(codeVehicule, ref matnr, ref sernr, ref vehtype, ref land1, ref tpms, ref dkauf, ref aufnr, ref kunnr, ref bdmng, ref nrmit, ref tpmstext, ref spare, ref error);
                client.Close();
            }
            catch
            {
                client.Abort();
                throw;
            }

            var table = new DataTable("SAP");
            foreach (var column in new[] { "CODE_VEHICULE", "VIN", "CODE_MODELE", "PAYS_CLIENT", "OPTION_TPMS", "CODE_COMMAND_ORDER", "CODE_PRODUCTION_ORDER", "CODE_CLIENT", "NB_PNEU", "CODE_PRESSION", "SPARE", "TPMSTEXT", "ERROR" })
                table.Columns.Add(column);
            table.Rows.Add(codeVehicule, sernr, matnr, land1, tpms.ToString(), dkauf, aufnr, kunnr, bdmng, nrmit, spare, tpmstext, error);
            return table;
        }
    }
}
