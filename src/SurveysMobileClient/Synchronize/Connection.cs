using SurveysMobileClient.Configuration;

namespace SurveysMobileClient.Synchronize
{
    /// <summary>
    /// Connection with the surveys web service
    /// </summary>
    public static class Connection
    {
        private static SurveysService m_ws = new SurveysService();

        /// <summary>
        /// The client of the web service, at the url of the configuration
        /// </summary>
        public static SurveysService ws
        {
            get
            {
                m_ws.Url = Config.url;
                return m_ws;
            }
        }
    }
}
