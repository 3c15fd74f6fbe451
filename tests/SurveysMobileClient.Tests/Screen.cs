/*
 * Shared test harness. Answers polls the open forms on a timer to reply to message boxes and to
 * close a modal FSend. Screen resets the settings and the results folder before each test, and
 * offers helpers that find controls by name or text and press buttons. Parallel runs are off
 * because every test shares the static Config values, the results folder and
 * Application.OpenForms.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SurveysMobileClient.Configuration;
using SurveysMobileClient.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SurveysMobileClient.Tests
{
    /// <summary>
    /// Answers in order the questions that the program asks in message boxes (a notice is accepted),
    /// closes the send view that the end of a survey opens, and keeps what was said.
    /// </summary>
    sealed class Answers : IDisposable
    {
        /// <summary>
        /// Texts of the message boxes in the order they were seen, plus FSend for each send view
        /// closed.
        /// </summary>
        public readonly List<string> Said = new List<string>();
        private readonly Queue<DialogResult> replies;
        /// <summary>
        /// A WinForms timer ticks only while a message loop runs, such as the modal loop of a
        /// message box or dialog, so replies happen inside that loop.
        /// </summary>
        private readonly Timer timer = new Timer { Interval = 50 };

        public Answers(params DialogResult[] replies)
        {
            this.replies = new Queue<DialogResult>(replies);
            timer.Tick += answer;
            timer.Start();
        }

        private void answer(object sender, EventArgs e)
        {
            // OpenForms is copied first because closing a form would change the collection while
            // it is being enumerated.
            foreach (Form form in new ArrayList(Application.OpenForms))
            {
                if (form is FSend && form.Modal)
                {
                    Said.Add("FSend");
                    form.Close();
                }
                else if (form.GetType().Name == "MessageBoxForm" && form.Visible)
                {
                    Said.Add((string)field(form, "msgbox_text"));
                    // OK-only boxes count as notices and get OK; any other box takes the next
                    // queued reply, or No once the queue is empty.
                    bool notice = (MessageBoxButtons)field(form, "msgbox_buttons") == MessageBoxButtons.OK;
                    form.DialogResult = notice ? DialogResult.OK : replies.Count > 0 ? replies.Dequeue() : DialogResult.No;
                }
            }
        }

        private static object field(Form form, string name)
        {
            // Reads a private instance field of the message box form by reflection.
            return form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        public void Dispose()
        {
            timer.Dispose();
        }
    }

    /// <summary>
    /// What a pollster does on the screens; every test starts with the settings of a new device and no results.
    /// </summary>
    public abstract class Screen
    {
        /// <summary>
        /// Folder of the program under test; Config.xml and the Encuestas and Resultados folders
        /// are looked up under it.
        /// </summary>
        protected static readonly string Dir = Path.GetDirectoryName(typeof(FQuestionnaire).Assembly.Location);
        protected static readonly string Results = Path.Combine(Dir, "Resultados");

        protected Screen()
        {
            Config.connection = "active_sync";
            // Points the web service clients at the server named by the test environment.
            Config.url = Environment.GetEnvironmentVariable("SURVEYS_URL");
            Config.user = "Ana";
            Config.dni_user = "12345678Z";
            Config.notices = "1";
            Config.simple = "0";
            Directory.CreateDirectory(Results);
            // Empties Resultados so that each test sees only the results files it makes itself.
            foreach (string file in Directory.GetFiles(Results))
                File.Delete(file);
        }

        protected static FQuestionnaire open(int idsurvey)
        {
            FQuestionnaire fques = new FQuestionnaire(idsurvey, "");
            fques.Show();
            return fques;
        }

        protected static IEnumerable<Control> all(Control parent)
        {
            // Walks the whole control tree depth first, each parent before its children, so
            // controls inside nested panels are found too.
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(all(c)));
        }

        protected static T find<T>(Control parent, string name) where T : Control
        {
            // Single throws when no control or more than one control matches.
            return all(parent).OfType<T>().Single(c => c.Name == name);
        }

        protected static void click(Control parent, string text)
        {
            all(parent).OfType<Button>().Single(b => b.Text == text).PerformClick();
        }

        protected static void type(Control parent, string name, string text)
        {
            find<TextBox>(parent, name).Text = text;
        }

        /// <summary>Siguiente as many times, with the notices off</summary>
        protected static void next(FQuestionnaire fques, int times)
        {
            // With notices off, the tests step past unanswered questions without an Answers in
            // place; the setting stays at 0 for the rest of the test.
            Config.notices = "0";
            for (int i = 0; i < times; i++)
                click(fques, "Siguiente");
        }
    }
}
