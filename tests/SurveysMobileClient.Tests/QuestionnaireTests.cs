/*
 * Drives the questionnaire form the way a pollster would, on survey 1 from the Encuestas folder.
 * The tests start it through the program entry point, move with Siguiente and Anterior, answer
 * each kind of control, and check numeric answers, jumps, the simple question text, cancelling and
 * the room made for the keyboard. Answers replies to the message boxes that these steps raise. The
 * end-to-end test reads back the results file that the form writes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using SurveysMobileClient.Configuration;
using SurveysMobileClient.Forms;
using Xunit;

namespace SurveysMobileClient.Tests
{
    public class QuestionnaireTests : Screen
    {
        /// <summary>
        /// Calls Main through reflection with the given arguments, so the test passes through the
        /// same IsDisposed check and Application.Run as a real start.
        /// </summary>
        private static void start(params string[] args)
        {
            typeof(FQuestionnaire).Assembly.EntryPoint.Invoke(null, new object[] { args });
        }

        /// <summary>
        /// Names of the controls placed directly on the question panel, in panel order and without
        /// their children.
        /// </summary>
        private static string[] names(FQuestionnaire fques)
        {
            return fques.panelQuestion.Controls.Cast<Control>().Select(c => c.Name).ToArray();
        }

        [Fact]
        public void StartOpensTheSurveyOnItsFirstQuestion()
        {
            // Main blocks inside Application.Run, so the open form is read from a timer tick
            // inside that loop and then closed, which lets Run return.
            string[] seen = null;
            using (Timer timer = new Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    // The timer is stopped first so that no second tick fires while the form is
                    // closing.
                    timer.Stop();
                    FQuestionnaire fques = Application.OpenForms.OfType<FQuestionnaire>().Single();
                    seen = new[] { fques.labelBlock.Text, fques.textBoxQuestion.Text }.Concat(names(fques)).ToArray();
                    fques.Close();
                };
                timer.Start();
                start("1");
            }
            // Question 1 of the first block shows exactly one answer control.
            Assert.Equal(new[] { "Datos personales", "1. ¿Cuál es su nombre completo?", "response_0_1_1" }, seen);
        }

        [Fact]
        public void MissingOrEmptySurveyClosesTheForm()
        {
            // Survey 2 has a file but no question elements, and survey 99 has no file, so each
            // start should show one notice and close the form before Application.Run.
            File.WriteAllText(Path.Combine(Dir, "Encuestas", "survey_2.xml"), "<survey idsurvey=\"2\"></survey>");
            using (Answers answers = new Answers())
            {
                start("99");
                start("2", "Sin preguntas");
                Assert.Contains("No existe el fichero asociado a la encuesta", answers.Said);
                Assert.Contains("La encuesta no tiene preguntas", answers.Said);
            }
        }

        [Fact]
        public void AnsweringToTheEndWritesEveryAnswer()
        {
            // The form is not disposed with using, because the last Siguiente closes it.
            FQuestionnaire fques = open(1);
            // The only Yes/No question on this path comes at the end, and Yes opens the send view,
            // which Answers closes and records as FSend.
            using (Answers answers = new Answers(DialogResult.Yes))
            {
                type(fques, "response_0_1_1", "Ana Pérez");
                click(fques, "Siguiente");
                // The answer is typed with a decimal comma, and the results expect it saved with a
                // point as 12.5.
                type(fques, "response_0_2_1", "12,5");
                type(fques, "respoth_response_0_2_1", "7");
                // Adds 7 to the list of other numbers kept for question 2, which is saved under
                // others_response_0_2_1.
                click(fques, "Añadir");
                click(fques, "Siguiente");
                find<DateTimePicker>(fques, "response_0_3_1").Value = new DateTime(1980, 5, 17);
                click(fques, "Siguiente");
                // Each option control is named by its question name plus the option number, so
                // response_0_4_11 saves 1 under response_0_4_1.
                find<RadioButton>(fques, "response_0_4_11").Checked = true;
                click(fques, "Siguiente");
                // Both ticked check boxes of question 5 are saved together as 1,3.
                find<CheckBox>(fques, "response_0_5_11").Checked = true;
                find<CheckBox>(fques, "response_0_5_13").Checked = true;
                click(fques, "Siguiente");
                // Question 6 is asked once for each subquestion, under response_1 and response_2
                // names, and each keeps its own answer (4, then 2).
                find<RadioButton>(fques, "response_1_6_14").Checked = true;
                click(fques, "Siguiente");
                find<RadioButton>(fques, "response_2_6_12").Checked = true;
                click(fques, "Siguiente");
                find<ComboBox>(fques, "response_0_7_3").SelectedIndex = 3;
                click(fques, "Siguiente");
                // The item at list index 1 is moved to the chosen list and saved as 2, and the
                // typed other value is kept under others_response_0_8_3.
                find<ListBox>(fques, "response_0_8_3").SelectedIndex = 1;
                find<Button>(fques, "bnewresponse_0_8_3").PerformClick();
                type(fques, "others_response_0_8_3", "Taxi");
                find<Button>(fques, "bloth_response_0_8_3").PerformClick();
                click(fques, "Siguiente");
                Assert.Equal(new[] { "Ha finalizado de cubrir el cuestionario. ¿Desea realizar en este momento el envío de datos?",
                                     "FSend" }, answers.Said);
            }
            Assert.True(fques.IsDisposed);

            XmlDocument results = new XmlDocument();
            results.Load(Directory.GetFiles(Results).Single());
            // Besides the answers, the pollster and dni_pollster settings from Screen are written,
            // along with one question element that has an empty name and the response 0.
            Assert.Equal(new Dictionary<string, string>
            {
                { "response_0_1_1", "Ana Pérez" }, { "response_0_2_1", "12.5" }, { "others_response_0_2_1", "7" },
                { "response_0_3_1", "1980-05-17 00:00:00" }, { "response_0_4_1", "1" }, { "response_0_5_1", "1,3" },
                { "response_1_6_1", "4" }, { "response_2_6_1", "2" }, { "response_0_7_3", "3" },
                { "response_0_8_3", "2" }, { "others_response_0_8_3", "Taxi" },
                { "pollster", "Ana" }, { "dni_pollster", "12345678Z" }, { "", "0" }
            }, results.SelectNodes("/survey/question").Cast<XmlNode>()
                      .ToDictionary(q => q["name"].InnerText, q => q["response"].InnerText));
            Assert.Equal("1", results.DocumentElement.GetAttribute("idsurvey"));
        }

        [Fact]
        public void AnswerIsCheckedBeforeGoingOn()
        {
            using (FQuestionnaire fques = open(1))
            {
                // On an empty answer, Yes to the first message keeps the form on question 1, and
                // No to the second lets it move on to question 2.
                using (Answers answers = new Answers(DialogResult.Yes, DialogResult.No))
                {
                    click(fques, "Siguiente");
                    Assert.StartsWith("1. ", fques.textBoxQuestion.Text);
                    click(fques, "Siguiente");
                    Assert.StartsWith("2. ", fques.textBoxQuestion.Text);
                    Assert.Equal(2, answers.Said.Count(s => s.StartsWith("No ha introducido un valor para la pregunta.")));
                }
                using (Answers answers = new Answers())
                {
                    // Three decimal digits exceed the two allowed for question 2, so the form
                    // stays put after a single notice.
                    type(fques, "response_0_2_1", "12,345");
                    click(fques, "Siguiente");
                    Assert.StartsWith("2. ", fques.textBoxQuestion.Text);
                    Assert.Equal(new[] { "El valor introducido no es correcto. La parte entera debe ser como máximo de 3 " +
                                         "dígitos y la parte decimal de 2 dígitos." }, answers.Said);
                }
                type(fques, "response_0_2_1", "12,34");
                click(fques, "Siguiente");
                Assert.StartsWith("3. ", fques.textBoxQuestion.Text);
            }
        }

        [Fact]
        public void NumericalOthersTakesNewValidNumbersAndEmpties()
        {
            using (FQuestionnaire fques = open(1))
            {
                next(fques, 1);
                TextBox others = find<TextBox>(fques, "others_response_0_2_1");
                using (Answers answers = new Answers())
                {
                    // 12 and 7,5 are taken; 12,0 equals 12 and is refused as a duplicate; 1a fails
                    // the number format. The list keeps the taken values joined with #.
                    foreach (string value in new[] { "12", "7,5", "12,0", "1a" })
                    {
                        type(fques, "respoth_response_0_2_1", value);
                        click(fques, "Añadir");
                    }
                    Assert.Equal("12#7,5", others.Text);
                    Assert.Equal(new[] { "El valor que pretende añadir ya existe", "El valor introducido no es correcto. La parte " +
                                         "entera debe ser como máximo de 3 dígitos y la parte decimal de 2 dígitos." }, answers.Said);
                }
                // Eliminar clears the whole list of others.
                click(fques, "Eliminar");
                Assert.Equal("", others.Text);
            }
        }

        [Fact]
        public void ListsMoveTheOptionsAndKeepTheOthers()
        {
            using (FQuestionnaire fques = open(1))
            {
                next(fques, 8);
                ListBox options = find<ListBox>(fques, "response_0_8_3");
                ListBox chosen = find<ListBox>(fques, "res_response_0_8_3");
                ListBox others = find<ListBox>(fques, "oth_multi_response_0_8_3");
                // Two options are moved to the chosen list and the first chosen one is sent back,
                // which leaves the lists asserted below.
                options.SelectedIndex = 2;
                find<Button>(fques, "bnewresponse_0_8_3").PerformClick();
                options.SelectedIndex = 0;
                find<Button>(fques, "bnewresponse_0_8_3").PerformClick();
                chosen.SelectedIndex = 0;
                find<Button>(fques, "bquitresponse_0_8_3").PerformClick();
                Assert.Equal(new[] { "Tren", "Metro" }, options.Items.Cast<string>());
                Assert.Equal(new[] { "Autobús" }, chosen.Items.Cast<string>());

                // Two others are added and the first is then removed, so only the second remains.
                foreach (string other in new[] { "Taxi", "Barco" })
                {
                    type(fques, "others_response_0_8_3", other);
                    find<Button>(fques, "bloth_response_0_8_3").PerformClick();
                }
                others.SelectedIndex = 0;
                find<Button>(fques, "blquitoth_response_0_8_3").PerformClick();
                Assert.Equal(new[] { "Barco" }, others.Items.Cast<string>());
            }
        }

        [Fact]
        public void JumpsGoToTheirQuestionOrTheEndOfTheBlock()
        {
            using (FQuestionnaire fques = open(1))
            {
                next(fques, 1);
                // 600 as the answer to question 2 jumps straight to the first question of the next
                // block.
                type(fques, "response_0_2_1", "600");
                click(fques, "Siguiente");
                Assert.Equal("Hábitos de transporte", fques.labelBlock.Text);
                Assert.StartsWith("1. ", fques.textBoxQuestion.Text);
            }
            using (FQuestionnaire fques = open(1))
            {
                next(fques, 3);
                // Option 2 of question 4 jumps to question 6 of the same block, and the panel is
                // rebuilt with only that question's controls.
                find<RadioButton>(fques, "response_0_4_12").Checked = true;
                click(fques, "Siguiente");
                Assert.StartsWith("6. ", fques.textBoxQuestion.Text);
                //Only the controls of the new question stay
                Assert.Equal(new[] { "subquestion", "response_1_6_11", "response_1_6_12", "response_1_6_13", "response_1_6_14",
                                     "response_1_6_15" }, names(fques));
            }
        }

        [Fact]
        public void BackGoesToThePreviousQuestionAcrossBlocks()
        {
            using (FQuestionnaire fques = open(1))
            {
                using (Answers answers = new Answers())
                {
                    click(fques, "Anterior");
                    Assert.Equal(new[] { "Ya se encuentra en la primera pregunta" }, answers.Said);
                }
                Assert.StartsWith("1. ", fques.textBoxQuestion.Text);
                // Seven steps reach the first question of the second block. Anterior then returns
                // to the last question shown in the first block, the second pass of question 6.
                next(fques, 7);
                Assert.Equal("Hábitos de transporte", fques.labelBlock.Text);
                click(fques, "Anterior");
                Assert.Equal("Datos personales", fques.labelBlock.Text);
                Assert.Equal("b. Tren", find<TextBox>(fques, "subquestion").Text);
            }
        }

        [Fact]
        public void SimpleModeShowsTheSimpleQuestion()
        {
            // Simple mode replaces the full question text with a shorter one, also on later
            // questions.
            Config.simple = "1";
            using (FQuestionnaire fques = open(1))
            {
                Assert.Equal("1. Nombre", fques.textBoxQuestion.Text);
                next(fques, 4);
                Assert.Equal("5. ¿Qué vehículos tiene? (Multirespuesta)", fques.textBoxQuestion.Text);
            }
        }

        [Fact]
        public void CancelAsksAndClosesOnYes()
        {
            // Not disposed with using, because Yes closes and disposes the form.
            FQuestionnaire fques = open(1);
            using (new Answers(DialogResult.No))
                click(fques, "Cancelar");
            Assert.False(fques.IsDisposed);
            using (new Answers(DialogResult.Yes))
                click(fques, "Cancelar");
            Assert.True(fques.IsDisposed);
        }

        [Fact]
        public void TextBoxFocusMakesRoomForTheKeyboard()
        {
            using (FQuestionnaire fques = open(1))
            {
                // Focusing an answer text box lifts the panel to the top, and focusing the
                // question box returns it to its usual place at 72.
                find<TextBox>(fques, "response_0_1_1").Focus();
                Assert.Equal(new Point(4, 0), fques.panelQuestion.Location);
                fques.textBoxQuestion.Focus();
                Assert.Equal(new Point(4, 72), fques.panelQuestion.Location);
            }
        }
    }
}
