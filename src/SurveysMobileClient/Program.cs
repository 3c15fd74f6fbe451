using System;
using System.Windows.Forms;
using SurveysMobileClient.Forms;

namespace SurveysMobileClient
{
    static class Program
    {
        /// <summary>
        /// Opens the survey given by its id (and its title, if any): SurveysMobileClient.exe idsurvey [title]
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            FQuestionnaire fques = new FQuestionnaire(int.Parse(args[0]), args.Length > 1 ? args[1] : "");

            //Si la encuesta no existe o no tiene preguntas, el formulario ya se ha cerrado
            if (!fques.IsDisposed)
                Application.Run(fques);
        }
    }
}
