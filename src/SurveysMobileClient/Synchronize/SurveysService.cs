using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using SurveysMobileClient.Configuration;

namespace SurveysMobileClient.Synchronize
{
    /// <summary>
    /// Client of the surveys web service, at the url of the configuration
    /// </summary>
    [WebServiceBinding(Name = "ServiceSoap", Namespace = "http://tempuri.org/")]
    public class SurveysService : SoapHttpClientProtocol
    {
        public SurveysService()
        {
            this.Url = Config.url;
        }

        /// <summary>
        /// Sends the content of a results file
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/fillQuestionnaireFile", RequestNamespace = "http://tempuri.org/",
            ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public void fillQuestionnaireFile(byte[] file)
        {
            this.Invoke("fillQuestionnaireFile", new object[] { file });
        }
    }
}
