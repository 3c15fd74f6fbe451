using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using SurveysMobileClient.Configuration;

namespace SurveysMobileClient.Synchronize
{
    /// <summary>
    /// Client of the sync service of the PC: it takes the results files listed in a file of the device
    /// </summary>
    [WebServiceBinding(Name = "ServiceSoap", Namespace = "http://tempuri.org/")]
    public class ConnectionPC : SoapHttpClientProtocol
    {
        public ConnectionPC()
        {
            this.Url = Config.url;
        }

        /// <summary>
        /// Hands the path of the file that lists the results files
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/sendResults", RequestNamespace = "http://tempuri.org/",
            ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public void sendResults(string file)
        {
            this.Invoke("sendResults", new object[] { file });
        }
    }
}
