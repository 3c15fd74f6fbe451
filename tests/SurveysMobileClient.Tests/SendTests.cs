/*
 * Sends the results files in Resultados to the surveys server at SURVEYS_URL and checks what
 * arrives in the SURVEYS_RECEIVED folder. Over wireless, the content of each matching file is sent
 * and the file deleted. Over ActiveSync, a list of the files is written for the server to read.
 * The tests also cover the false result when nothing matches or no server answers, and the Enviar
 * button of the send view.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SurveysMobileClient.Configuration;
using SurveysMobileClient.Controllers;
using SurveysMobileClient.Forms;
using Xunit;

namespace SurveysMobileClient.Tests
{
    /// <summary>
    /// Sending results to the stand-in surveys server, started by the test command
    /// (SURVEYS_URL its url, SURVEYS_RECEIVED the folder where it keeps what it gets)
    /// </summary>
    public class SendTests : Screen
    {
        private static readonly string Received = Environment.GetEnvironmentVariable("SURVEYS_RECEIVED");

        public SendTests()
        {
            // Empties the received folder so that each test counts only what it sent.
            foreach (string file in Directory.GetFiles(Received))
                File.Delete(file);
        }

        /// <summary>
        /// Writes a minimal results file whose idsurvey decides which sends pick it up; the name is
        /// stored as date so that received contents can be told apart.
        /// </summary>
        private static string result(string name, int idsurvey)
        {
            string path = Path.Combine(Results, name + ".xml");
            File.WriteAllText(path, "<survey idsurvey=\"" + idsurvey + "\" date=\"" + name + "\"></survey>");
            return path;
        }

        private static string[] received()
        {
            // Contents are sorted because the server names each stored file with a new Guid.
            return Directory.GetFiles(Received).Select(File.ReadAllText).OrderBy(t => t).ToArray();
        }

        private static bool send(string idsurvey)
        {
            return new QuestionnaireController(null).sendResponses(idsurvey);
        }

        [Fact]
        public void WirelessSendsTheFilesOfTheSurveyAndDeletesThem()
        {
            Config.connection = "wireless";
            result("a", 1);
            string second = result("b", 2);
            Assert.True(send("1"));
            Assert.Equal(new[] { "<survey idsurvey=\"1\" date=\"a\"></survey>" }, received());
            Assert.Equal(new[] { second }, Directory.GetFiles(Results));
            result("c", 1);
            // Id 0 sends the files of every survey, here b and c, which brings the received count
            // to three and empties Resultados.
            Assert.True(send("0"));
            Assert.Equal(3, received().Length);
            Assert.Empty(Directory.GetFiles(Results));
        }

        [Fact]
        public void ActiveSyncHandsTheListOfFiles()
        {
            result("a", 1);
            result("b", 2);
            Assert.True(send("1"));
            // The list is written at the root of the file system, one path a line, and holds only
            // the file of survey 1.
            Assert.Equal(new[] { "a.xml" }, File.ReadAllLines("/info_results_surv.txt").Select(l => Path.GetFileName(l.Replace('\\', '/'))));
            Assert.Equal(new[] { "<survey idsurvey=\"1\" date=\"a\"></survey>" }, received());
        }

        [Fact]
        public void NothingToSendOrNoConnectionGivesFalse()
        {
            Config.connection = "wireless";
            using (Answers answers = new Answers())
            {
                Assert.False(send("0"));
                result("b", 2);
                // The only file belongs to survey 2, so a send for survey 1 finds nothing and
                // gives false.
                Assert.False(send("1"));
                // No server listens at this address, so the call fails, an error notice is shown,
                // and the file stays in place.
                Config.url = "http://127.0.0.1:9/Service.asmx";
                Assert.False(send("2"));
                Assert.Equal(new[] { "En este momento no posee nigún fichero de datos que enviar.",
                                     "En este momento no posee nigún fichero de resultados para la encuesta seleccionada.",
                                     "Se ha producido un error." }, answers.Said);
            }
            Assert.Single(Directory.GetFiles(Results));
            Assert.Empty(received());
        }

        [Fact]
        public void SendViewSendsAndStaysOpenWhenThereIsNothing()
        {
            Config.connection = "wireless";
            using (FSend fsend = new FSend())
            using (Answers answers = new Answers())
            {
                fsend.Show();
                // With nothing to send, the view stays open; once a file exists, Enviar sends it
                // and closes the view after a success notice.
                click(fsend, "Enviar");
                Assert.False(fsend.IsDisposed);
                result("a", 1);
                click(fsend, "Enviar");
                Assert.True(fsend.IsDisposed);
                Assert.Single(received());
                Assert.Empty(Directory.GetFiles(Results));
                Assert.Equal("Los datos se han enviado correctamente.", answers.Said.Last());
            }
        }
    }
}
