using System;
using System.Collections.Generic;
using System.Text;

using System.Windows.Forms;
using System.Xml;

using SurveysMobileClient.Forms;
using SurveysMobileClient.Utils;
using SurveysMobileClient.Configuration;
using SurveysMobileClient.Synchronize;
using System.IO;
using System.Reflection;
using System.Collections;

namespace SurveysMobileClient.Controllers
{
    /*
     * Clase controlador que comunica la vista con el modelo que implementamos
     * (XML) 
     */
    public class QuestionnaireController
    {
        //Parámetros
        private FQuestionnaire fques;
        /// <summary>
        /// xdoc is loaded once per controller and holds the survey that createQuestion,
        /// checkResponse and saveData index by the form's block, question and subquestion
        /// positions. hresults collects answers keyed by control id (with the "others_" prefix for
        /// extra answers) until finalizeQuestionnaire writes them.
        /// </summary>
        private XmlDocument xdoc;

        //Hastable de resultados para mandar al fichero de resultados
        private Hashtable hresults = new Hashtable();

        public QuestionnaireController(FQuestionnaire fques)
        {
            this.fques = fques;

            // Survey definitions are read from "Encuestas\survey_<id>.xml" next to the running
            // assembly.
            string xmlfile = Path.GetDirectoryName(
                               Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName);

            // With a null form no file is loaded and xdoc stays null.
            if (fques != null)
            {
              //Comprobamos que existe el fichero de la encuesta
                if (File.Exists(xmlfile + "\\Encuestas\\survey_" + fques.MyIdSurvey.ToString() + ".xml"))
                {
                    xdoc = new XmlDocument();
                    xdoc.Load(xmlfile + "\\Encuestas\\survey_" + fques.MyIdSurvey.ToString() + ".xml");
                }
                else
                {
                    MessageBox.Show("No existe el fichero asociado a la encuesta");
                    // The form is closed when the file is missing. xdoc stays null, so a later
                    // createQuestion shows its own error and closes again.
                    fques.Close();
                }
            }

        }

        //Muestra la pregunta de acuerdo a las posiciones del menú en el xml

        //Habilitar una vista x cada pregunta
        public void createQuestion()
        {
            // Any failure while building the question closes the form without a message.
            try
            {
                if (xdoc != null)
                {
                    //NOS CREAMOS EL OBJETO SURVEY
                    XmlNodeList listsurvey = this.xdoc.GetElementsByTagName("survey");

                    //en el caso en el que no tengamos preguntas porque el XML este
                    //mal formado no se muestra el cuestionario
                    if (fques.MyPblock == 0 && fques.MyPquestion == 0 && fques.MyPsubquestion == 0
                        && listsurvey[0].SelectNodes("block").Count <= 0)
                    {
                        // This check runs only at the very first position (0, 0, 0), when the
                        // survey has no block at all.
                        MessageBox.Show("La encuesta no tiene preguntas", "Aviso",
                                                    MessageBoxButtons.OK,
                                                    MessageBoxIcon.Exclamation,
                                                    MessageBoxDefaultButton.Button1);
                        fques.Close();
                        return;
                    }


                    // Blocks without question elements are skipped forward from MyPblock.
                    XmlNode block = listsurvey[0].SelectNodes("block")[fques.MyPblock];
                    //Buscamos el siguiente bloque con alguna pregunta
                    while (true)
                    {
                        if (block.SelectNodes("question").Count > 0)
                            break;

                        fques.MyPblock++;

                        // The loop ends once MyPblock reaches the number of blocks. For example,
                        // with 3 blocks, index 3 gives 3 + 1 > 3. This exit closes the form
                        // without calling finalizeQuestionnaire, so no results file is written on
                        // this path.
                        if (fques.MyPblock + 1 > listsurvey[0].SelectNodes("block").Count)
                        {
                             MessageBox.Show("Ha finalizado de cubrir la encuesta");
                             fques.Close();
                             return;
                        }

                        block = listsurvey[0].SelectNodes("block")[fques.MyPblock];
                    }

                    //ponemos el título del bloque
                    this.fques.labelBlock.Text = block.SelectSingleNode("title").InnerText;

                    ///NOS CREAMOS EL OBJETO PREGUNTA
                    XmlNode question = block.SelectNodes("question")[fques.MyPquestion];

                    ///NOS CREAMOS EL OBJETO RESPUESTA
                    //solo en caso de ser numerica o fecha, porque su formato se debe capturar antes de establecer
                    //la pregunta en pantalla
                    XmlNode response;

                    string formatnum = "";
                    if(question.SelectSingleNode("type").InnerText.Equals("numerical"))
                    {
                        response = question.SelectSingleNode("response");
                        formatnum = Utils.Utils.formatNumerical(response.SelectSingleNode("pinteger").InnerText,
                                       response.SelectSingleNode("pdecimal").InnerText);
                    }

                    //VISUALIZAMOS LA PREGUNta
                    string strquestion = "";
                    // With Config.simple set to "1", the simplified text is used whenever it is
                    // not empty. Otherwise the full question text is shown.
                    if (Config.simple.Equals("1") && !question.SelectSingleNode("qsimple").InnerText.Equals(""))
                        strquestion = question.SelectSingleNode("qsimple").InnerText;
                    else
                        strquestion = question.SelectSingleNode("question").InnerText;

                    // The multiresponse suffix is shown only for categorical questions and for
                    // ordinal questions that are not Likert.
                    if ((question.SelectSingleNode("type").InnerText.Equals("categorical")) ||
                             (question.SelectSingleNode("type").InnerText.Equals("ordinal") &&
                               !question.SelectSingleNode("subtype").InnerText.Equals("likert")))
                    {
                        if (question.SelectSingleNode("multiresponse").InnerText.Equals("1"))
                        {
                            strquestion += " (Multirespuesta)";
                        }                        
                    }

                    //visualizamos la pregunta finalmente
                    this.fques.textBoxQuestion.Text = question.SelectSingleNode("posques").InnerText
                                                + ". " + strquestion;

                    ///CONTROLES
                    createResponse(question, block.Attributes["idblock"].InnerText);
                }
                else
                {
                    MessageBox.Show("No existe el fichero con esta encuesta", "Error",
                                                    MessageBoxButtons.OK,
                                                    MessageBoxIcon.Hand,
                                                    MessageBoxDefaultButton.Button1);
                    fques.Close();
                }
            }
            catch (XmlException)
            {
                fques.Close();
            }
            catch (ArgumentException)
            {
                fques.Close();
            }
            catch (Exception)
            {
                fques.Close();
            }


        }

        //Crea los Datetimepicker o las listas de seleccion para cada pregunta
        private void createResponse(XmlNode question, String idblock)
        {
            // Any failure while building the controls closes the form without a message.
            try
            {
                //NOS CREAMOS LAS RESPUESTAS
                XmlNodeList response = question.SelectNodes("response");

                int maxlen = 0;
                //Comprobamos los datos de la pregunta. En caso de ser numérica o texto calcula la longitud máxima de los datos
                if (question.SelectSingleNode("type").InnerText.Equals("numerical"))
                {
                    // The field width allows for all digits, the sign and the separator. For
                    // example, pinteger 5, pdecimal 2 and negative "1" give 5 + 2 + 1 + 1 = 9,
                    // enough for "-12345,67". With pdecimal 0, no separator is counted.
                    maxlen = int.Parse(response[0].SelectSingleNode("pinteger").InnerText) +
                                           int.Parse(response[0].SelectSingleNode("pdecimal").InnerText);

                    //si es negativo, le sumamos uno para que pueda poner el menos
                    if (response[0].SelectSingleNode("negative").InnerText.Equals("1"))
                        maxlen++;

                    //sumamos uno más por la coma
                    if (int.Parse(response[0].SelectSingleNode("pdecimal").InnerText) > 0)
                        maxlen++;
                }

                //En el caso de ser fecha, comprueba el formato
                string format = "";
                if (question.SelectSingleNode("type").InnerText.Equals("date"))
                {
                    string separator = response[0].SelectSingleNode("separate").InnerText;
                    // Format "2" is year-first and "1" is day-first, each joined with the XML
                    // separator. For example, "-" with "1" gives "dd-MM-yyyy". Any other value
                    // passes an empty format.
                    if (response[0].SelectSingleNode("format").InnerText == "2")
                        format = "yyyy" + separator + "MM" + separator + "dd";
                    else if (response[0].SelectSingleNode("format").InnerText == "1")
                        format = "dd" + separator + "MM" + separator + "yyyy";
                    else
                        format = "";
                }
                else if ((question.SelectSingleNode("type").InnerText.Equals("categorical") &&
                            question.SelectSingleNode("subtype").InnerText.Equals("null")) ||
                         (question.SelectSingleNode("type").InnerText.Equals("ordinal") &&
                            question.SelectSingleNode("subtype").InnerText.Equals("categorical")) ||
                         (question.SelectSingleNode("type").InnerText.Equals("ordinal") &&
                            question.SelectSingleNode("subtype").InnerText.Equals("interval")))
                {
                    // Likert is not in this condition, so for Likert questions format stays empty.
                    // The control loop below chooses radio buttons for Likert from the subtype
                    // instead.
                    if (question.SelectSingleNode("multiresponse").InnerText.Equals("0"))
                        format = "radio";
                    else if (question.SelectSingleNode("multiresponse").InnerText.Equals("1"))
                        format = "checkbox";
                }


                //Obtenemos la subpregunta y creamos el identificador de pregunta
                XmlNode subquestion = question.SelectNodes("subquestion")[fques.MyPsubquestion];
                // checkResponse and saveData rebuild this identifier in the same way to find the
                // controls again, so all three must agree. For example, subquestion 0, question 4
                // and block 2 give "response_0_4_2".
                String idResponse = "response_" + subquestion.Attributes["idsubquestion"].InnerText + "_" +
                                question.Attributes["idquestion"].InnerText + "_" +
                                idblock;

                //Si esta subpregunta tiene físicamente en el cuestionario una pregunta se visualiza, si no no
                if (subquestion.Attributes["idsubquestion"].InnerText != "0")
                {
                    // idsubquestion "0" marks a question with no subquestion text of its own, so
                    // no label is shown.
                    string strsubquestion = subquestion.SelectSingleNode("possubq").InnerText + ". " +
                                            subquestion.SelectSingleNode("question").InnerText;
                    //visualizar label de la subpregunta
                    this.fques.createTextBox("subquestion", strsubquestion, true, 40, "0", 0, true, false, null);
                }


                ///TIPO DE PREGUNTA
                if (question.SelectSingleNode("type").InnerText.Equals("text"))
                {
                    this.fques.createTextBox(idResponse, "", false, 100,
                                response[0].SelectSingleNode("maxchars").InnerText, 0, true, true, null);
                    // Text, numerical and date questions return early. They never reach the shared
                    // "others" section at the end, and only numerical questions build their own
                    // "others" controls.
                    return;
                }
                //NUMÉRICA
                else if (question.SelectSingleNode("type").InnerText.Equals("numerical"))
                {
                    //Creamos un array de objetos que enviamos al control del textbox
                    String[] dataresponse = new String[3];
                    dataresponse[0] = response[0].SelectSingleNode("pinteger").InnerText;
                    dataresponse[1] = response[0].SelectSingleNode("pdecimal").InnerText;
                    dataresponse[2] = response[0].SelectSingleNode("negative").InnerText;

                    // The three-string array becomes the text box data. checkResponse reads it
                    // back as [pinteger, pdecimal, negative] to validate the number.
                    this.fques.createTextBox(idResponse, "", false, 20, maxlen.ToString(), 150, true, true,
                                                                        dataresponse);

                    //Si existe la posibilidad de introducir más de una respuesta
                    if (question.SelectSingleNode("others").InnerText.Equals("1"))
                    {
                        fques.createLabelOthers("Si desea introducir otras respuestas:");

                        fques.createTextBox("respoth_" + idResponse, "", false, 20, maxlen.ToString(), 140,
                                                                     false, true, null);

                        // The "Añadir" button carries the same numeric limits so that extra values
                        // can be checked like the main answer.
                        fques.createButton("both_" + idResponse, "Añadir", 150, true,
                                                                dataresponse);

                        fques.createTextBox("others_" + idResponse, "", true, 20, "200", 140,
                                                                     false, true, null);
                        
                        fques.createButton("bquitoth_" + idResponse, "Eliminar", 150, true,
                                                                null);
                    }
                    return;
                }
                //FECHA
                else if (question.SelectSingleNode("type").InnerText.Equals("date"))
                {
                    this.fques.createDateTimePicker(idResponse, format);
                    return;
                }
                //CATEGORICA ABIERTA, ORDINAL CATEGORICAL Y ORDENAL INTERVALO
                else if ((question.SelectSingleNode("type").InnerText.Equals("categorical") &&
                            question.SelectSingleNode("subtype").InnerText.Equals("null")) ||
                         (question.SelectSingleNode("type").InnerText.Equals("ordinal") &&
                            question.SelectSingleNode("subtype").InnerText.Equals("categorical")) ||
                         (question.SelectSingleNode("type").InnerText.Equals("ordinal") &&
                            question.SelectSingleNode("subtype").InnerText.Equals("interval")) ||
                         (question.SelectSingleNode("type").InnerText.Equals("ordinal") &&
                            question.SelectSingleNode("subtype").InnerText.Equals("likert")))
                {
                    //Creamos el control CheckBox o el RadioButton
                    int assign = 1;
                    // Option controls are numbered from 1 and the number is appended directly to
                    // idResponse. For example, "response_0_4_2" gives "response_0_4_21",
                    // "response_0_4_22", and so on.
                    foreach (XmlNode node in response)
                    {
                        // Ordinal options use order_value as their value and categorical options
                        // use position. saveData matches the selected value against the same field
                        // to find a jump.
                        if (question.SelectSingleNode("type").InnerText.Equals("ordinal"))
                        {
                            if (question.SelectSingleNode("subtype").InnerText.Equals("likert") ||
                                format.Equals("radio"))
                                fques.createRadioButton(idResponse + assign.ToString(),
                                    node.SelectSingleNode("response").InnerText,
                                    node.SelectSingleNode("order_value").InnerText);
                            else
                                fques.createCheckBox(idResponse + assign.ToString(),
                                    node.SelectSingleNode("response").InnerText,
                                    node.SelectSingleNode("order_value").InnerText);
                        }
                        else
                        {
                            if (format.Equals("radio"))
                                fques.createRadioButton(idResponse + assign.ToString(),
                                    node.SelectSingleNode("response").InnerText,
                                    node.SelectSingleNode("position").InnerText);
                            else
                                fques.createCheckBox(idResponse + assign.ToString(),
                                    node.SelectSingleNode("response").InnerText,
                                    node.SelectSingleNode("position").InnerText);
                        }

                        assign++;
                    }
                }
                //CATEGORICO LISTA Y ORDINAL LISTA
                else if ((question.SelectSingleNode("type").InnerText.Equals("categorical") &&
                            question.SelectSingleNode("subtype").InnerText.Equals("list")) ||
                         (question.SelectSingleNode("type").InnerText.Equals("ordinal") &&
                            question.SelectSingleNode("subtype").InnerText.Equals("categoricalList")))
                {
                    //creamos la lista
                    Hashtable hashb = new Hashtable();

                    int select = -1;

                    int i = 0;
                    //si no es multirespuesta
                    String[] listb;
                    // A single-answer list gets an extra blank first entry, with the key
                    // "No_responde_pregunta" mapped to "". Three responses therefore give four
                    // items, and option indexes are shifted by one.
                    if (question.SelectSingleNode("multiresponse").InnerText.Equals("0"))
                    {
                        listb = new String[response.Count + 1];
                        hashb.Add("No_responde_pregunta", "");
                        listb[i++] = "";
                    } else
                        listb = new String[response.Count];

                    //sino es multirespuesta siempre
                    foreach (XmlNode node in response)
                    {
                        // Hashtable.Add throws ArgumentException if two responses have the same
                        // text. The handler below then closes the form.
                        if (question.SelectSingleNode("type").InnerText.Equals("ordinal"))
                            hashb.Add(node.SelectSingleNode("response").InnerText,
                                node.SelectSingleNode("order_value").InnerText);
                        else
                            hashb.Add(node.SelectSingleNode("response").InnerText,
                                node.SelectSingleNode("position").InnerText);
                        
                        // i already includes the blank entry when there is one, so select points
                        // at the same item the combo box will show.
                        listb[i] = node.SelectSingleNode("response").InnerText;

                        //Marcamos el valor por defecto
                        if(node.SelectSingleNode("default_resp").InnerText.Equals("1"))
                            select = i;

                        // If several responses are marked as default, the last one wins. select
                        // stays -1 when none is marked.
                        i++;
                    }

                    //multirespuesta, null o Ordinal Lista
                    if (question.SelectSingleNode("multiresponse").InnerText.Equals("0"))
                    {
                        this.fques.createComboBox(idResponse, listb, hashb, select);
                    }
                    else
                    {
                        this.fques.createListBox(idResponse, listb, null, select);

                        //Controles para añadir, quitar respuestas
                        String[] idboth = new String[2];
                        // The add button carries [options list, chosen list] and the remove button
                        // carries the same pair reversed, so each moves items from its first id to
                        // its second.
                        idboth[0] = idResponse;
                        idboth[1] = "res_" + idResponse;
                        this.fques.createButton("bnew" + idResponse, "Añadir", 60, false, idboth);

                        String[] idbquit = new String[2];
                        idbquit[0] = "res_" + idResponse;
                        idbquit[1] = idResponse;
                        this.fques.createButton("bquit" + idResponse, "Quitar", 130, true, idbquit);

                        //CREABLE LISTA RESPUESTAS  
                        this.fques.createListBox("res_" + idResponse, null, hashb, -1);
                    }
                }

                //OTHERS
                if (question.SelectSingleNode("others").InnerText.Equals("1"))
                {
                    fques.createLabelOthers("Si desea introducir otra respuesta:");

                    //Si es multirespuesta crea una lista si no un textbox
                    if (question.SelectSingleNode("multiresponse").InnerText.Equals("0"))
                    {
                        // Single-answer questions take one free-text "other". Multi-answer
                        // questions collect several of them in the "oth_multi_" list below.
                        fques.createTextBox("others_" + idResponse, "", false, 20, "250", -1, true, true, null);
                    }
                    else
                    {
                        fques.createTextBox("others_" + idResponse, "", false, 20, "100", 220, true, true, null);

                        fques.createButton("bloth_" + idResponse, "Añadir", 60, false, null);
                        fques.createButton("blquitoth_" + idResponse, "Quitar", 130, true, null);

                        //Creamos la lista de others
                        fques.createListBox("oth_multi_" + idResponse, null, null, -1);
                    }
                }

            }
            catch (XmlException)
            {
                fques.Close();
            }
            catch (ArgumentException)
            {
                fques.Close();
            }
            catch (Exception)
            {
                fques.Close();
            }


        }

        //Muestra la siguiente, anterior o el final del cuestionario
        public void newQuestion(bool back)
        {
            // Every exception closes the form. saveData may already have closed it and returned -1
            // before this point.
            try
            {
                //Si no es un retorno, chequea los datos
                if (!back)
                {
                    //Comprobamos la respuesta
                    if (!checkResponse())
                        return;
                }

                //Salva los datos
                int jump;
                // Going back skips both checkResponse and saveData. Whatever is on the current
                // screen is not stored, but answers saved earlier stay in hresults.
                if (!back)
                    jump = saveData(); //captura de datos
                else //vuelve
                    jump = -1;

                //Obtenemos la ruta para el fichero
                string xmlfile = Path.GetDirectoryName(
                                 Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName);

                //Comprueba que existe el fichero y la encuesta
                if (File.Exists(xmlfile + "\\Encuestas\\survey_" + fques.MyIdSurvey.ToString() + ".xml"))
                {
                    // The survey is reloaded from disk here, separately from xdoc. Both documents
                    // must come from the same file, because positions taken from one are used to
                    // index the other.
                    XmlDocument surveydoc = new XmlDocument();
                    surveydoc.Load(xmlfile + "\\Encuestas\\survey_" + fques.MyIdSurvey.ToString() + ".xml");

                    //Recuperamos el nodo del bloque
                    XmlNode blocknode = surveydoc.GetElementsByTagName("survey")[0].SelectNodes("block")[fques.MyPblock];

                    //Recuperamos el nodo de la pregunta
                    XmlNode questionnode = blocknode.SelectNodes("question")[fques.MyPquestion];

                    //Recuperamos el número de subpreguntas, pues nos puede interesar obviar una pregunta y salir
                    XmlNodeList subquestion = questionnode.SelectNodes("subquestion");

                    //Salta directamente a una pregunta concreta
                    if (jump != -1)
                    {
                        // Jump 0 goes to the first question of the next block, or finishes the
                        // questionnaire when this is the last block.
                        if (jump == 0) //si es final de bloque, pasa al siguiente bloque o finaliza
                        {
                            if (surveydoc.GetElementsByTagName("survey")[0].SelectNodes("block").Count > fques.MyPblock + 1)
                            {
                                fques.MyPsubquestion = 0;
                                fques.MyPquestion = 0;
                                fques.MyPblock++;
                            }
                            else
                            {
                                finalizeQuestionnaire();
                                return;
                            }

                        }
                        else
                            //Comprobamos que el salto es correcto
                            if (blocknode.SelectNodes("question").Count >= jump)
                            {
                                // The target is a zero-based index into the current block. If it
                                // lies beyond the block, no position changes and the same question
                                // is rebuilt.
                                fques.MyPsubquestion = 0;
                                fques.MyPquestion = jump;
                            }
                    }
                    else
                    {
                        //Vuelta hacia adelante
                     if (!back)
                     {
                        //Si hay alguna subpregunta, la mostramos. Si no mostramos la siguiente pregunta
                        if (subquestion.Count > fques.MyPsubquestion + 1)
                        {
                            // Forward order is next subquestion, then next question, then next
                            // block. Every step that moves to a new question resets the
                            // subquestion index to 0.
                            fques.MyPsubquestion++;
                        }
                        else //Si no hay más subpreguntas, muestra la siguiente pregunta
                        {
                            fques.MyPsubquestion = 0;

                            //Comprueba el número de preguntas del bloque
                            if (blocknode.SelectNodes("question").Count > fques.MyPquestion + 1)
                            {
                                fques.MyPquestion++;
                            }
                            else //pregunta del siguiente bloque
                            {
                                fques.MyPquestion = 0;

                                //Comprueba los bloques que tiene la encuesta
                                if (surveydoc.GetElementsByTagName("survey")[0].SelectNodes("block").Count > fques.MyPblock + 1)
                                {
                                    fques.MyPblock++;
                                }
                                else //no existen bloques, finaliza
                                {
                                    finalizeQuestionnaire();
                                    return;
                                }

                            }//sino, se sigue en la misma pregunta
                        }
                     }
                    else //Vuelta hacia atrás
                    {
                        //Si tiene alguna subpregunta hacia atrás, cambiamos ésta. Si no, vamos a la pregunta
                        if ((fques.MyPsubquestion - 1) >= 0)
                        {
                            fques.MyPsubquestion--;
                        }
                        else //si no, comprobamos que existe alguna pregunta hacia atrás
                        {
                            if ((fques.MyPquestion - 1) >= 0) //seguimos en el bloque
                            {
                                fques.MyPquestion--;
                                //comprobamos el número de preguntas que tiene la anterior subpregunta
                                int cselect = blocknode.SelectNodes("question")[fques.MyPquestion].SelectNodes("subquestion").Count;
                                // Stepping back to an earlier question lands on its last
                                // subquestion, not its first.
                                fques.MyPsubquestion = cselect - 1;

                            }
                            else //si no, hacia atrás del bloque
                            {
                                if ((fques.MyPblock - 1) >= 0)
                                {
                                    // Remembered so the position can be restored if no earlier
                                    // block contains any question.
                                    int startblock = fques.MyPblock;

                                    //Retrocedemos de bloque, mientras no haya ninguna pregunta
                                    do
                                    {
                                        fques.MyPblock--;
                                        int count = 0;
                                        // A block index that cannot be read counts as a block with
                                        // no questions.
                                        try
                                        {
                                            count = surveydoc.GetElementsByTagName("survey")[0].SelectNodes("block")[fques.MyPblock].SelectNodes("question").Count;
                                        }
                                        catch (Exception)
                                        {
                                            count = 0;
                                        }

                                        // Empty blocks are skipped going backwards. The loop
                                        // always stops at block 0 at the latest.
                                        if (count == 0)
                                        {
                                            //No quedan bloques anteriores con preguntas
                                            if (fques.MyPblock <= 0)
                                            {
                                                // The question and subquestion indexes are already 0
                                                // here, so restoring the block leaves the user on
                                                // the current question.
                                                fques.MyPblock = startblock;
                                                MessageBox.Show("Ya se encuentra en la primera pregunta", "Aviso",
                                                                MessageBoxButtons.OK,
                                                                MessageBoxIcon.Exclamation,
                                                                MessageBoxDefaultButton.Button1);
                                                break;
                                            }
                                            continue;
                                        }
                                        else
                                        {
                                            fques.MyPquestion =
                                                    count - 1;
                                            //Comprobamos cuantas subpreguntas tiene esa pregunta
                                            int cselect = surveydoc.GetElementsByTagName("survey")[0]
                                                          .SelectNodes("block")[fques.MyPblock].
                                                          SelectNodes("question")[fques.MyPquestion].SelectNodes("subquestion").Count;
                                            fques.MyPsubquestion = cselect - 1;

                                            break;
                                        }

                                    } while (true);
                                }
                                else
                                {
                                    MessageBox.Show("Ya se encuentra en la primera pregunta", "Aviso",
                                                    MessageBoxButtons.OK,
                                                    MessageBoxIcon.Exclamation,
                                                    MessageBoxDefaultButton.Button1);
                                }

                            }//if else pregunta
                        }//if else subpregunta
                    } //ifelse back question
                 }//ifelse jump

                    //Eliminamos los controles y creamos la pregunta
                    foreach (Control c in new ArrayList(fques.panelQuestion.Controls))
                    {
                        // Controls are copied into an ArrayList first, because removing them while
                        // enumerating the live Controls collection would change the collection
                        // being walked.
                        fques.panelQuestion.Controls.Remove(c);
                    }

                    // Both are reset before createQuestion builds the controls for the new
                    // position.
                    fques.initList();
                    fques.MyPosy = 0;

                    createQuestion();

                }
            }
            catch (XmlException)
            {
                fques.Close();
            }
            catch (ArgumentException)
            {
                fques.Close();
            }
            catch (Exception)
            {
                fques.Close();
            }
        }

        //Comprueba que los datos resultan correctos
        private bool checkResponse()
        {
            try
            {
                //NOS CREAMOS LAS RESPUESTAS
                XmlNodeList listsurvey = this.xdoc.GetElementsByTagName("survey");
                //Recuperamos el nodo del bloque
                XmlNode blocknode = listsurvey[0].SelectNodes("block")[fques.MyPblock];

                //Recuperamos el nodo de la pregunta
                XmlNode questionnode = blocknode.SelectNodes("question")[fques.MyPquestion];

                //Recuperamos el nodo de la sub pregunta
                XmlNode subquestion = questionnode.SelectNodes("subquestion")[fques.MyPsubquestion];


                //Obtenemos la subpregunta y creamos el identificador de pregunta
                String idResponse = "response_" + subquestion.Attributes["idsubquestion"].InnerText + "_" +
                                questionnode.Attributes["idquestion"].InnerText + "_" +
                                blocknode.Attributes["idblock"].InnerText;

                //chequeamos para texto y numerica
                if (questionnode.SelectSingleNode("type").InnerText.Equals("text") ||
                    questionnode.SelectSingleNode("type").InnerText.Equals("numerical"))
                {



                    int selected = fques.getTextBox(idResponse);

                    // An empty answer asks the user whether to go back and fill it in. Yes keeps
                    // the user on the question (false). No, or notices switched off with
                    // Config.notices "0", lets the empty answer through (true).
                    if (fques.MyLtextbox[selected].Text.Equals(""))
                    {
                        // The default is No, so when no dialog is shown the answer counts as
                        // declined and navigation continues.
                        DialogResult res = DialogResult.No;
                        if (!Config.notices.Equals("0"))
                        {
                            res = MessageBox.Show("No ha introducido un valor para la pregunta. " +
                            "¿Desea introducir una respuesta a la pregunta?", "Aviso",
                                                        MessageBoxButtons.YesNo,
                                                        MessageBoxIcon.Exclamation,
                                                        MessageBoxDefaultButton.Button2);
                        }

                        //Si no desgea pasar a la siguiente pregunta
                        if (res != DialogResult.Yes)
                            return true;
                        else
                            return false;
                    }
                    else //si no está vacío, comprobamos
                    {
                        if (questionnode.SelectSingleNode("type").InnerText.Equals("numerical") && !fques.MyLtextbox[selected].Text.Equals(""))
                        {
                            // The Tag is the array given to createTextBox: integer digits, decimal
                            // digits and the negative flag, in that order.
                            String[] arrparameters = (String[])fques.MyLtextbox[selected].Tag;

                            ///VALIDAMOS que el número es correcto
                            if (!Utils.Utils.validateNumerical(fques.MyLtextbox[selected].Text,
                                int.Parse(arrparameters[0]), int.Parse(arrparameters[1]), arrparameters[2]))
                            {
                                MessageBox.Show("El valor introducido no es correcto. La parte entera debe ser como máximo de " +
                                                arrparameters[0] + " dígitos y la parte decimal de " +
                                                arrparameters[1] + " dígitos.", "Error",
                                                                            MessageBoxButtons.OK,
                                                                            MessageBoxIcon.Hand,
                                                                            MessageBoxDefaultButton.Button1);
                                return false;
                            }
                        }
                    }

                }//fin num y text
                else if ((questionnode.SelectSingleNode("type").InnerText.Equals("ordinal") &&
                            questionnode.SelectSingleNode("subtype").InnerText.Equals("likert")) ||
                         (questionnode.SelectSingleNode("type").InnerText.Equals("categorical") &&
                            questionnode.SelectSingleNode("subtype").InnerText.Equals("null")) ||
                         (questionnode.SelectSingleNode("type").InnerText.Equals("ordinal") &&
                            questionnode.SelectSingleNode("subtype").InnerText.Equals("categorical")) ||
                         (questionnode.SelectSingleNode("type").InnerText.Equals("ordinal") &&
                            questionnode.SelectSingleNode("subtype").InnerText.Equals("interval")))
                {
                    //Si no es multirespuesta y no ha marcado
                    if ((questionnode.SelectSingleNode("multiresponse").InnerText.Equals("0") &&
                        !fques.isRadioChecked()) ||
                        //Si es multirespuesta y no ha marcado alguna
                        (questionnode.SelectSingleNode("multiresponse").InnerText.Equals("1") &&
                         !fques.isCheckChecked()))
                    {
                        //si no depende de si ha seleccionado otras, ponemos un aviso
                        DialogResult res = DialogResult.No;
                        // The same rule applies to option questions: with notices off, an unmarked
                        // question passes silently.
                        if (!Config.notices.Equals("0"))
                        {

                            res = MessageBox.Show("No ha marcado ningún valor de los que existen para la pregunta. " +
                            "¿Desea marcar alguna de las opciones?", "Aviso",
                                                        MessageBoxButtons.YesNo,
                                                        MessageBoxIcon.Exclamation,
                                                        MessageBoxDefaultButton.Button2);
                        }

                        //Si no desea pasar a la siguiente pregunta
                        if (res != DialogResult.Yes)
                            return true;
                        else
                            return false;
                    }
                }
                else if ((questionnode.SelectSingleNode("type").InnerText.Equals("categorical") &&
                            questionnode.SelectSingleNode("subtype").InnerText.Equals("list")) ||
                         (questionnode.SelectSingleNode("type").InnerText.Equals("ordinal") &&
                            questionnode.SelectSingleNode("subtype").InnerText.Equals("categoricalList")))
                {
                    //Categorico lista o Ordinal multilista multirespuesta
                    if (questionnode.SelectSingleNode("multiresponse").InnerText.Equals("1"))
                    {
                        // Only multi-answer lists are checked. A single-answer combo box may stay
                        // on its blank first entry.
                        int lst = fques.getListBox("res_" + idResponse);

                        //Miramos si no ha añadido nada en la lista
                        if (fques.MyLlistbox[lst].Items.Count == 0)
                        {
                            DialogResult res = DialogResult.No;
                            if (!Config.notices.Equals("0"))
                            {
                                res = MessageBox.Show("No ha añadido ningúna opción a la lista. " +
                                                                "¿Desea añadir alguna opción de las existentes?", "Aviso",
                                                                            MessageBoxButtons.YesNo,
                                                                            MessageBoxIcon.Exclamation,
                                                                            MessageBoxDefaultButton.Button2);
                            }

                            //Si desea añadir alguna opción, no pasa a la siguiente pregunta
                            if (res == DialogResult.Yes)
                                return false;
                        }
                    }
                }

                return true;

            }
            catch (Exception)
            {
                // Any failure while checking keeps the user on the current question.
                return false;
            }

        }

        //Recuperamos los datos y los guardamos en una Hashtable
        private int saveData()
        {
            try
            {
                //NOS CREAMOS LAS RESPUESTAS
                XmlNodeList listsurvey = this.xdoc.GetElementsByTagName("survey");
                //Recuperamos el nodo del bloque
                XmlNode blocknode = listsurvey[0].SelectNodes("block")[fques.MyPblock];

                //Recuperamos el nodo de la pregunta
                XmlNode questionnode = blocknode.SelectNodes("question")[fques.MyPquestion];

                //Creamos variable de los nodos de respuesta. Se utiliza en el caso de existir saltos
                XmlNodeList responselst = questionnode.SelectNodes("response");

                //Recuperamos el nodo de la sub pregunta
                XmlNode subquestion = questionnode.SelectNodes("subquestion")[fques.MyPsubquestion];

                //Obtenemos la subpregunta y creamos el identificador de pregunta
                String idResponse = "response_" + subquestion.Attributes["idsubquestion"].InnerText + "_" +
                                questionnode.Attributes["idquestion"].InnerText + "_" +
                                blocknode.Attributes["idblock"].InnerText;

                int jump = -1;

                //Mete los valores en memoria quitando primero las respuestas que pudieran existir y 
                //devuelve un entero que indica si debe saltar a otra pregunta
                if (hresults.Contains(idResponse))
                    hresults.Remove(idResponse);

                // Hashtable.Add throws ArgumentException on an existing key, and the handlers
                // below would then close the form. Removing both keys first lets a question that
                // is answered again, after going back, replace its earlier answer instead.
                if (hresults.Contains("others_" + idResponse))
                    hresults.Remove("others_" + idResponse);

                //chequeamos para texto y numerica
                if (questionnode.SelectSingleNode("type").InnerText.Equals("text") ||
                    questionnode.SelectSingleNode("type").InnerText.Equals("numerical"))
                {

                    int selected = fques.getTextBox(idResponse);

                    if (questionnode.SelectSingleNode("type").InnerText.Equals("numerical"))
                    {
                        // Commas are stored as dots, so the saved number uses a dot as decimal
                        // separator whatever was typed.
                        hresults.Add(idResponse, fques.MyLtextbox[selected].Text.Replace(",", "."));

                        XmlNode node = questionnode.SelectNodes("response")[0];

                        //comprobamos el salto de la pregunta numérica
                        if (!fques.MyLtextbox[selected].Text.Equals("") &&
                            node.SelectSingleNode("jump").InnerText != "-1")
                        {
                            try
                            {
                                // The answer and the bounds are parsed with decimal.Parse, and the
                                // range is inclusive. Text that does not parse leaves jump at -1,
                                // so the questionnaire moves on normally. The XML jump is a
                                // one-based question position: "3" becomes MyPquestion 2, the
                                // third question of the current block. "0" means end of block.
                                if ((decimal.Parse(fques.MyLtextbox[selected].Text) >= decimal.Parse(node.SelectSingleNode("lower").InnerText)) &&
                                    (decimal.Parse(fques.MyLtextbox[selected].Text) <= decimal.Parse(node.SelectSingleNode("upper").InnerText)))
                                {
                                    //si es un 0 significa que es final
                                    if (node.SelectSingleNode("jump").InnerText.Equals("0"))
                                        jump = 0;
                                    else
                                        jump = int.Parse(node.SelectSingleNode("jump").InnerText) - 1;

                                }
                            }
                            catch (FormatException)
                            {
                                jump = -1;
                            }
                        }

                        //si hay others, también capturamos esos datos
                        if (questionnode.SelectSingleNode("others").InnerText.Equals("1"))
                        {
                            // The "others" values of a numerical question are read from the
                            // "others_" text box filled by the "Añadir" button.
                            selected = fques.getTextBox("others_" + idResponse);
                            hresults.Add("others_" + idResponse, fques.MyLtextbox[selected].Text);
                        }
                    }
                    else
                    {
                        hresults.Add(idResponse, fques.MyLtextbox[selected].Text);
                    }

                    return jump;

                }
                else if (questionnode.SelectSingleNode("type").InnerText.Equals("date")) //FECHA
                {
                    int selected = fques.getDateTimePicker(idResponse);

                    String strdate = fques.MyLdate[selected].Text;
                    // Only the date is kept. The time part is always written as 00:00:00, and the
                    // picker text is parsed with the current culture.
                    hresults.Add(idResponse, DateTime.Parse(strdate).ToString("yyyy-MM-dd 00:00:00"));

                    return jump;
                }
                else if ((questionnode.SelectSingleNode("type").InnerText.Equals("categorical") &&
                            questionnode.SelectSingleNode("subtype").InnerText.Equals("null")) ||
                         (questionnode.SelectSingleNode("type").InnerText.Equals("ordinal") &&
                            questionnode.SelectSingleNode("subtype").InnerText.Equals("categorical")) ||
                         (questionnode.SelectSingleNode("type").InnerText.Equals("ordinal") &&
                            questionnode.SelectSingleNode("subtype").InnerText.Equals("interval")) ||
                         (questionnode.SelectSingleNode("type").InnerText.Equals("ordinal") &&
                            questionnode.SelectSingleNode("subtype").InnerText.Equals("likert")))
                {
                    ///LIKERT O RADIO
                    if (questionnode.SelectSingleNode("subtype").InnerText.Equals("likert") ||
                        questionnode.SelectSingleNode("multiresponse").InnerText.Equals("0"))
                    {
                        string lvalues = fques.getValuesRadio();

                        // The stored value is the selected option's order_value or position, the
                        // same string compared with the response nodes below.
                        hresults.Add(idResponse, lvalues);

                        //Comprueba que no dependa de ningún tipo en ordinal, por lo tanto
                        //es en las categóricas.
                        if (!questionnode.SelectSingleNode("subtype").InnerText.Equals("likert"))
                        {
                            //Comprueba los saltos en base al valor de selección
                            foreach (XmlNode node in responselst)
                            {
                                if ((questionnode.SelectSingleNode("type").InnerText.Equals("ordinal") &&
                                    node.SelectSingleNode("order_value").InnerText.Equals(lvalues))
                                    ||
                                     (questionnode.SelectSingleNode("type").InnerText.Equals("categorical") &&
                                        node.SelectSingleNode("position").InnerText.Equals(lvalues)))
                                {
                                    // "-1" means the option has no jump. If several nodes match,
                                    // the last one determines the jump.
                                    if (node.SelectSingleNode("jump").InnerText != "-1")
                                    {
                                        if (node.SelectSingleNode("jump").InnerText.Equals("0"))
                                            jump = 0;
                                        else
                                        {
                                            try
                                            {
                                                // Converts the one-based XML position to the
                                                // zero-based question index. A value that does not
                                                // parse leaves no jump.
                                                jump = int.Parse(node.SelectSingleNode("jump").InnerText) - 1;
                                            }
                                            catch (FormatException)
                                            {
                                                jump = -1;
                                            }
                                        }

                                    }
                                }
                            }
                        }


                    }
                    else
                    {
                        //CHECK
                        hresults.Add(idResponse, fques.getValuesCheck());
                    }
                }
                else if ((questionnode.SelectSingleNode("type").InnerText.Equals("categorical") &&
                            questionnode.SelectSingleNode("subtype").InnerText.Equals("list")) ||
                         (questionnode.SelectSingleNode("type").InnerText.Equals("ordinal") &&
                            questionnode.SelectSingleNode("subtype").InnerText.Equals("categoricalList")))
                {
                    // A multi-answer list saves the items moved into the "res_" list, not the
                    // selection in the options list.
                    if (questionnode.SelectSingleNode("multiresponse").InnerText.Equals("1"))
                    {
                        int selected = fques.getListBox("res_" + idResponse);

                        hresults.Add(idResponse, fques.getValuesList(selected));
                    }
                    else
                    {
                        hresults.Add(idResponse, fques.getValuesCombo());
                    }
                }

                //OTHERS
                if (questionnode.SelectSingleNode("others").InnerText.Equals("1"))
                {

                    if (questionnode.SelectSingleNode("multiresponse").InnerText.Equals("1"))
                    {
                        int selected = fques.getListBox("oth_multi_" + idResponse);
                        hresults.Add("others_" + idResponse, fques.getElementsList(selected));
                    }
                    else
                    {
                        int selected = fques.getTextBox("others_" + idResponse);
                        hresults.Add("others_" + idResponse, fques.MyLtextbox[selected].Text);
                    }
                }

                // Option and list questions can only jump through the radio branch above. Every
                // other path returns -1.
                return jump;

            }
            catch (XmlException)
            {
                fques.Close();
                // The form is already closed when -1 is returned here, and newQuestion treats -1
                // from this method as an ordinary move forward.
                return -1;
            }
            catch (ArgumentException)
            {
                fques.Close();
                return -1;
            }
            catch (Exception)
            {
                fques.Close();
                return -1;
            }



        }

        //Salva los datos respondidos del cuestionario y muestra un aviso
        private void finalizeQuestionnaire()
        {
            //Creamos el fichero de resultados
            createFileResults();

            // The results file is always written before the prompt. With Config.notices "0", the
            // user is never offered to send the data.
            if (!Config.notices.Equals("0"))
            {
                DialogResult res = MessageBox.Show("Ha finalizado de cubrir el cuestionario. ¿Desea " +
                    "realizar en este momento el envío de datos?", "Encuesta",
                                                MessageBoxButtons.YesNo,
                                                MessageBoxIcon.Question,
                                                MessageBoxDefaultButton.Button1);

                if (res == DialogResult.Yes)
                {
                    //Pasa a la vista de envío de datos
                    FSend fsend = new FSend();
                    fsend.ShowDialog();
                }
            }

            // The form is closed after the optional send dialog has been dismissed.
            if (fques != null)
                fques.Close();
        }

        //crea el fichero de resultados
        private void createFileResults()
        {
            // Any failure shows one generic message and closes the form. finalizeQuestionnaire
            // then continues with its prompt.
            try
            {
                //Comprobamos si existe el fichero de resultados, sino lo creamos
                String xmlpath = Path.GetDirectoryName(
                         Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName);

                // The file name is the current local time rendered with the current culture, with
                // '/', ' ' and ':' replaced so it contains no path separators or colons. It
                // therefore has one-second resolution, and its shape depends on the device's
                // regional settings.
                String fileName = xmlpath + "\\Resultados\\" + DateTime.Now.ToString().Replace('/', '-').Replace(' ', '_').Replace(':', '.') 
                        + ".xml";

                // Each completed questionnaire produces one new file in "Resultados".
                // sendResponses later reads every .xml file found there.
                XmlTextWriter writer = new XmlTextWriter(fileName, Encoding.UTF8);

                //aplicamos propiedades al documento 
                writer.Formatting = Formatting.Indented;
                writer.WriteStartDocument();

                //nodo principal
                writer.WriteStartElement("survey");

                // Escribir nodos hijos        
                writer.WriteAttributeString("idsurvey", fques.MyIdSurvey.ToString());

                // The date attribute uses a fixed pattern, unlike the file name, which follows the
                // current culture.
                writer.WriteAttributeString("date", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));

                //Escribimos las respuestas
                if (hresults != null)
                {
                    // Hashtable enumeration order is unspecified, so question elements do not
                    // follow the order of the survey.
                    foreach (string key in hresults.Keys)
                    {
                        writer.WriteStartElement("question");
                        writer.WriteElementString("name", key);
                        writer.WriteElementString("response", hresults[key].ToString());
                        writer.WriteEndElement();
                    }
                }

                //Escribimos los datos del encuestador
                writer.WriteStartElement("question");
                // The pollster entries are written after all answers and before the final empty
                // entry.
                writer.WriteElementString("name", "pollster");                        
                writer.WriteElementString("response", Config.user);
                writer.WriteEndElement();

                writer.WriteStartElement("question");
                writer.WriteElementString("name", "dni_pollster");                        
                writer.WriteElementString("response", Config.dni_user);
                writer.WriteEndElement();

                //Se escribe un último fantasma
                writer.WriteStartElement("question");
                // Every results file ends with this entry, with an empty name and response "0". It
                // is written even when no answers were stored.
                writer.WriteElementString("name", "");                        
                writer.WriteElementString("response", "0");
                writer.WriteEndElement();


                //cierre del nodo raiz  
                writer.WriteEndElement();

                //Cerramos el documento
                writer.Flush();
                writer.Close();
            }
            catch (XmlException)
            {
                MessageBox.Show("Se ha producido un error al crear el fichero", "Error",
                                                    MessageBoxButtons.OK,
                                                    MessageBoxIcon.Hand,
                                                    MessageBoxDefaultButton.Button1);
                fques.Close();
            }
            catch (ArgumentException)
            {
                MessageBox.Show("Se ha producido un error al crear el fichero", "Error",
                                                    MessageBoxButtons.OK,
                                                    MessageBoxIcon.Hand,
                                                    MessageBoxDefaultButton.Button1);
                fques.Close();
            }
            catch (Exception)
            {
                MessageBox.Show("Se ha producido un error al crear el fichero", "Error",
                                                    MessageBoxButtons.OK,
                                                    MessageBoxIcon.Hand,
                                                    MessageBoxDefaultButton.Button1);
                fques.Close();
            }

        }

        //Procesa los ficheros de resultados y, o los manda por web o por lote
        public bool sendResponses(String idsurvey)
        {
            //Try exterior general de la función que gestiona perdida de conexión con el ws
            try
            {
                //Comprobamos si existe el fichero de resultados
                String xmlpath = Path.GetDirectoryName(
                         Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName) + "\\Resultados\\";

                // If the "Resultados" directory does not exist, nothing is sent and the method
                // still returns true.
                if (Directory.Exists(xmlpath))
                {
                    //Comprobamos que existen ficheros XML
                    string[] lfiles = Directory.GetFiles(xmlpath);

                    // This counts every file in the directory. A directory containing only non-XML
                    // files passes here but sends nothing.
                    if (lfiles == null || lfiles.Length == 0)
                    {
                        MessageBox.Show("En este momento no posee nigún fichero de datos que enviar.", "Aviso",
                                                                MessageBoxButtons.OK,
                                                                MessageBoxIcon.Asterisk,
                                                                MessageBoxDefaultButton.Button1);

                        return false;
                    }

                    //Comprueba que el id de encuesta a mandar exista en los ficheros, solo si
                    //el identificador de encuesta no es 0, en este caso se mandarán todos los ficheros
                    if (idsurvey != "0")
                    {
                        // idsurvey "0" means all result files. Any other value first scans the
                        // files, only to warn when none belong to that survey.
                        bool find = false;

                        XmlDocument fxml;

                        foreach (String fdoc in lfiles)
                        {
                            // Only names ending in ".xml" (case-sensitive) are treated as result
                            // files.
                            if (!fdoc.EndsWith(".xml"))
                                continue;

                            fxml = new XmlDocument();
                            fxml.Load(fdoc);
                            //NOS CREAMOS LAS RESPUESTAS
                            XmlNodeList listsurvey = fxml.GetElementsByTagName("survey");

                            //Compara los identificadores de encuesta, de los resultados a mandar,
                            //con los recibidos por parámetro
                            if (idsurvey.Equals(listsurvey[0].Attributes["idsurvey"].InnerText))
                            {
                                find = true;
                                break;
                            }
                        }

                        //Si no se ha encontrado ningún fichero de resultados, devuelve false
                        if (!find)
                        {
                            MessageBox.Show("En este momento no posee nigún fichero de " + 
                                            "resultados para la encuesta seleccionada.", "Aviso",
                                                                    MessageBoxButtons.OK,
                                                                    MessageBoxIcon.Asterisk,
                                                                    MessageBoxDefaultButton.Button1);
                            return false;
                        }

                    }


                    //Comprueba que tipo de conexión posee: inalambrica o basica
                    //En el caso de ser wireless los manda directamente con el Web Service
                    if (Config.connection.Equals("wireless"))
                    {
                        //Por cada fichero
                        foreach (String fname in lfiles)
                        {
                            if (!fname.EndsWith(".xml"))
                                continue;

                            //Comprueba que el id de encuesta a mandar exista en los ficheros, solo si
                            //el identificador de encuesta no es 0, en este caso se mandarán todos los ficheros
                            if (idsurvey != "0")
                            {
                                XmlDocument fxml = new XmlDocument();
                                fxml.Load(fname);
                                //NOS CREAMOS LAS RESPUESTAS
                                XmlNodeList listsurvey = fxml.GetElementsByTagName("survey");

                                //Compara los identificadores de encuesta, de los resultados a mandar,
                                //con los recibidos por parámetro
                                if (!idsurvey.Equals(listsurvey[0].Attributes["idsurvey"].InnerText))
                                    continue;
                            }

                            //Lee el fichero y lo pasa a un array de bytes
                            FileStream fs = new FileStream(fname, FileMode.Open);

                            // The whole file is read in one buffer before sending.
                            byte[] filecontent = new byte[fs.Length];

                            //Lee todo el fichero a un buffer   
                            fs.Read(filecontent, 0, (int)fs.Length);
                            fs.Close();

                            ///Mandamos el contenido
                            Connection.ws.fillQuestionnaireFile(filecontent);
                            // A file is deleted only after fillQuestionnaireFile returns. If a
                            // later file fails, files already sent are gone and the rest remain
                            // for the next attempt.
                            File.Delete(fname);
                        }
                    }
                    else //Si no manda solo la informacion de ficheros para responder en lote
                    {
                        //Comprobamos que existe el fichero que contiene los datos, si existe se borra
                        if (File.Exists("\\info_results_surv.txt"))
                            File.Delete("\\info_results_surv.txt");

                        //Creamos el fichero
                        using (StreamWriter sw = File.CreateText("\\info_results_surv.txt"))
                        {
                            //Escribimos linea a linea el nombre del archivo del fichero

                            foreach (String fname in lfiles)
                            {
                                // In this branch the result files are only listed, one full path
                                // per line, and none are deleted.
                                if (!fname.EndsWith(".xml"))
                                    continue;

                                //Comprueba que el id de encuesta a mandar exista en los ficheros, solo si
                                //el identificador de encuesta no es 0, en este caso se mandarán todos los ficheros
                                if (idsurvey != "0")
                                {
                                    XmlDocument fxml = new XmlDocument();
                                    fxml.Load(fname);
                                    //NOS CREAMOS LAS RESPUESTAS
                                    XmlNodeList listsurvey = fxml.GetElementsByTagName("survey");

                                    //Compara los identificadores de encuesta, de los resultados a mandar,
                                    //con los recibidos por parámetro
                                    if (!idsurvey.Equals(listsurvey[0].Attributes["idsurvey"].InnerText))
                                        continue;
                                }

                                sw.WriteLine(fname);

                            }
                            sw.Close();
                        }

                        //Mandar por fichero
                        ConnectionPC ws2 = new ConnectionPC();
                        // The list file is recreated from scratch on every call, so it names only
                        // the files selected this time.
                        ws2.sendResults("\\info_results_surv.txt");
                    }

                }

                return true;
            }
            catch (System.Web.Services.Protocols.SoapException)
            {
                MessageBox.Show("Se ha producido un error en la conexión con el servicio web.", "Error",
                                                                MessageBoxButtons.OK,
                                                                MessageBoxIcon.Hand,
                                                                MessageBoxDefaultButton.Button1);
                if (fques != null)
                    fques.Close();

                return false;
            }
            catch (IOException)
            {
                MessageBox.Show("Se ha producido un error al acceder al fichero de resultados.", "Error",
                                                                MessageBoxButtons.OK,
                                                                MessageBoxIcon.Hand,
                                                                MessageBoxDefaultButton.Button1);
                if (fques != null)
                    fques.Close();

                return false;
            }
            catch (Exception)
            {
                MessageBox.Show("Se ha producido un error.", "Error",
                                                                MessageBoxButtons.OK,
                                                                MessageBoxIcon.Hand,
                                                                MessageBoxDefaultButton.Button1);
                if (fques != null)
                    fques.Close();

                return false;
            }
        }



    }
}
