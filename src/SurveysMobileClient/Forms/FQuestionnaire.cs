using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SurveysMobileClient.Controllers;
using System.Collections;
using Microsoft.WindowsCE.Forms;
using SurveysMobileClient.Utils;

namespace SurveysMobileClient.Forms
{
    /// <summary>
    /// Class for surveys execution
    /// </summary>
    public class FQuestionnaire : Form
    {
        #region VARS
        private IContainer components = null;
        private MainMenu mainMenu1;
        public Label labelBlock;
        private Button button1;
        private Button button2;
        private Button button3;
        public TextBox textBoxQuestion;
        private Panel panel1;
        public Panel panelQuestion;
        private InputPanel inputPanel1;
        private List<TextBox> ltextbox;
        private List<Button> lbuttons;
        private List<DateTimePicker> ldate;
        private List<RadioButton> lradio;
        private List<CheckBox> lcheck;
        private ComboBox combobox;
        private List<ListBox> llistbox;
        private Label labelOthers;

        /// <summary>
        /// yout id in current survey
        /// </summary>
        private int idsurvey;

        /// <summary>
        /// survey title
        /// </summary>
        private string title;

        /// <summary>
        /// block posistion
        /// </summary>
        private int pblock;

        /// <summary>
        /// question posistion
        /// </summary>
        private int pquestion;

        /// <summary>
        /// subquestion posistion
        /// </summary>
        private int psubquestion;

        /// <summary>
        /// y axis vertical void space
        /// </summary>
        private int posy;

        /// <summary>
        /// <list type="bullet">
        /// <item>
        /// <description>Controller for surveys execution</description>
        /// </item>
        /// </list>
        /// </summary>
        private QuestionnaireController cques;
        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the fixed frame: the header panel with the block label and question text, the
        /// scrolling question area at y=72, and the three navigation buttons at y=245. Per-question
        /// controls are added later by the create methods.
        /// </summary>
        private void InitializeComponent()
        {
            this.mainMenu1 = new MainMenu();
            this.labelBlock = new Label();
            this.button1 = new Button();
            this.button2 = new Button();
            this.button3 = new Button();
            this.textBoxQuestion = new TextBox();
            this.panel1 = new Panel();
            this.panelQuestion = new Panel();
            this.inputPanel1 = new InputPanel();
            this.ltextbox = new List<TextBox>();
            this.lbuttons = new List<Button>();
            this.ldate = new List<DateTimePicker>();
            this.lradio = new List<RadioButton>();
            this.lcheck = new List<CheckBox>();
            this.combobox = new ComboBox();
            this.llistbox = new List<ListBox>();
            this.labelOthers = new Label();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelBlock
            // 
            this.labelBlock.Font = new Font("Tahoma", 8F, FontStyle.Underline);
            this.labelBlock.ForeColor = SystemColors.MenuText;
            this.labelBlock.Location = new Point(0, 1);
            this.labelBlock.Name = "labelBlock";
            this.labelBlock.Size = new Size(240, 18);
            this.labelBlock.Text = "Bloque";
            // 
            // button1
            // 
            this.button1.Location = new Point(165, 245);
            this.button1.Name = "button1";
            this.button1.Size = new Size(72, 20);
            this.button1.TabIndex = 11;
            this.button1.Text = "Siguiente";
            this.button1.Click += new EventHandler(this.buttonContinue_Click);
            // 
            // button2
            // 
            this.button2.Location = new Point(4, 245);
            this.button2.BackColor = Color.Tomato;
            this.button2.Name = "button2";
            this.button2.Size = new Size(72, 20);
            this.button2.TabIndex = 12;
            this.button2.Text = "Cancelar";
            this.button2.Click += new EventHandler(this.buttonCancel_Click);
            // 
            // button3
            // 
            this.button3.Location = new Point(88, 245);
            this.button3.BackColor = Color.LightGreen;
            this.button3.Name = "button3";
            this.button3.Size = new Size(72, 20);
            this.button3.TabIndex = 13;
            this.button3.Text = "Anterior";
            this.button3.Click += new EventHandler(this.buttonBack_Click);
            // 
            // textBoxQuestion
            // 
            this.textBoxQuestion.BackColor = Color.Lavender;
            this.textBoxQuestion.BorderStyle = BorderStyle.None;
            this.textBoxQuestion.Font = new Font("Tahoma", 8F, FontStyle.Regular);
            this.textBoxQuestion.Location = new Point(0, 26);
            this.textBoxQuestion.Multiline = true;
            this.textBoxQuestion.Name = "textBoxQuestion";
            this.textBoxQuestion.ReadOnly = true;
            this.textBoxQuestion.ScrollBars = ScrollBars.Vertical;
            this.textBoxQuestion.Size = new Size(238, 40);
            this.textBoxQuestion.TabIndex = 0;
            this.textBoxQuestion.Text = "Pregunta 1";
            // 
            // panel1
            // 
            this.panel1.BackColor = Color.Lavender;
            this.panel1.Controls.Add(this.panelQuestion);
            this.panel1.Controls.Add(this.labelBlock);
            this.panel1.Controls.Add(this.textBoxQuestion);
            this.panel1.Location = new Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(240, 69);
            // 
            // panelQuestion
            // 
            this.panelQuestion.BackColor = Color.Lavender;
            this.panelQuestion.Location = new Point(4, 72);
            this.panelQuestion.Name = "panelQuestion";
            this.panelQuestion.Size = new Size(236, 166);
            this.panelQuestion.AutoScroll = true;
            // 
            // FQuestionnaire
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = Color.Lavender;
            this.ClientSize = new Size(240, 268);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panelQuestion);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button3);
            this.Menu = this.mainMenu1;
            this.Name = "FQuestionnaire";
            this.Text = "Encuesta";
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        public FQuestionnaire(int idsurvey, string title)
        {
            InitializeComponent();

            this.idsurvey = idsurvey;
            this.title = title;
            pblock = 0;
            pquestion = 0;
            psubquestion = 0;
            posy = 0;
            // The position counters are reset before the controller receives this form and builds
            // the first question.
            cques = new QuestionnaireController(this);
            cques.createQuestion();
        }

        #region PROPS
        public int MyIdSurvey
        {
            get
            {
                return idsurvey;
            }
            set
            {
                idsurvey = value;
            }
        }

        public string MyTitle
        {
            get
            {
                return title;
            }
            set
            {
                title = value;
            }
        }

        public int MyPblock
        {
            get
            {
                return pblock;
            }
            set
            {
                pblock = value;
            }
        }

        public int MyPquestion
        {
            get
            {
                return pquestion;
            }
            set
            {
                pquestion = value;
            }
        }

        public int MyPsubquestion
        {
            get
            {
                return psubquestion;
            }
            set
            {
                psubquestion = value;
            }
        }

        public int MyPosy
        {
            get
            {
                return posy;
            }
            set
            {
                posy = value;
            }
        }

        public List<TextBox> MyLtextbox
        {
            get
            {
                return ltextbox;
            }
            set
            {
                ltextbox = value;
            }
        }

        public List<ListBox> MyLlistbox
        {
            get
            {
                return llistbox;
            }
            set
            {
                llistbox = value;
            }
        }

        public List<DateTimePicker> MyLdate
        {
            get
            {
                return ldate;
            }
            set
            {
                ldate = value;
            }
        }

        public List<RadioButton> MyLradio
        {
            get
            {
                return lradio;
            }
            set
            {
                lradio = value;
            }
        }

        public List<CheckBox> MyLcheckbox
        {
            get
            {
                return lcheck;
            }
            set
            {
                lcheck = value;
            }
        }
        #endregion

        #region DIAL CREATION
        /// <summary>
        /// Create a textbox given by parameters
        /// </summary>
        /// <param name="name">Name of textbox</param>
        /// <param name="text">Text of the textbox</param>
        /// <param name="read">Enable or disable the edition</param>
        /// <param name="height">The height of the textbox</param>
        /// <param name="maxchars">The max length in characters</param>
        /// <param name="width">The width of the textbox</param>
        /// <param name="newline">If it is necessary to make a line jump</param>
        /// <param name="border">If it is necessary to make a limit</param>
        public void createTextBox(string name, string text, bool read, int height, string maxchars,
            int width, bool newline, bool border, object data)
        {
            // A width of zero or less gives a full-width (234 px) multiline box with a vertical
            // scroll bar. The cursor moves only when newline is set, by height plus a 5 px gap,
            // e.g. height 20 moves posy by 25. Any exception is swallowed.
            try
            {
                ltextbox.Add(new TextBox());
                int last = ltextbox.Count - 1;

                panelQuestion.Controls.Add(ltextbox[last]);
                ltextbox[last].ReadOnly = read;
                ltextbox[last].Font = new Font("Tahoma", 8F, FontStyle.Regular);
                ltextbox[last].Location = new Point(0, posy);
                ltextbox[last].Name = name;

                if (width > 0)
                {
                    ltextbox[last].Size = new Size(width, height);
                }
                else
                {
                    ltextbox[last].Multiline = true;
                    ltextbox[last].ScrollBars = ScrollBars.Vertical;
                    ltextbox[last].Size = new Size(234, height);
                }
                ltextbox[last].Text = text;

                if (newline)
                {
                    posy = posy + height + 5;
                }
                if (border)
                {
                    ltextbox[last].BorderStyle = BorderStyle.FixedSingle;
                }
                else
                {
                    ltextbox[last].BorderStyle = BorderStyle.None;
                }
                if (data != null)
                {
                    ltextbox[last].Tag = data;
                }
                // Only editable boxes bring up the soft keyboard on focus and get a length limit.
                if (!read)
                {
                    ltextbox[last].LostFocus += desactivarTeclado;
                    ltextbox[last].GotFocus += activarTeclado;
                    try
                    {
                        // A maxchars that is not an integer keeps the default MaxLength.
                        ltextbox[last].MaxLength = int.Parse(maxchars);
                    }
                    catch (FormatException)
                    {
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Create a Button given by parameters
        /// </summary>
        /// <param name="name">Name of button</param>
        /// <param name="text">Text of the button</param> 
        /// <param name="posx">Horizontal position of the button</param> 
        /// <param name="newline">If it is necessary to make a line jump</param> 
        public void createButton(string name, string text, int posx, bool newline, object data)
        {
            // Buttons are a fixed 50x20 px at posx. Because posy moves by 25 only when newline is
            // set, several buttons can share a row.
            lbuttons.Add(new Button());
            int last = lbuttons.Count - 1;

            panelQuestion.Controls.Add(lbuttons[last]);
            lbuttons[last].Font = new Font("Tahoma", 8F, FontStyle.Regular);
            lbuttons[last].Location = new Point(posx, posy);
            lbuttons[last].Name = name;
            lbuttons[last].Tag = data;
            lbuttons[last].Size = new Size(50, 20);
            lbuttons[last].Text = text;

            // The name prefix picks the click handler, and each handler strips its prefix plus one
            // separator character to get the question id. bquitoth is tested before bquit, which
            // it also starts with, so it is not wired to the list-move handler. A name with none
            // of these prefixes gets no click handler.
            if (name.StartsWith("both"))
            {//Si es numerico
                lbuttons[last].Click += buttonOthersNumerical_Click;
            }
            else if (name.StartsWith("bquitoth"))
            {
                lbuttons[last].Click += buttonQuitOthersNumerical_Click;
            }
            else if (name.StartsWith("bnew") ||
                name.StartsWith("bquit"))
            {//Si es del multi o multi con otros
                lbuttons[last].Click += buttonMoveElementList_Click;
            }
            else if (name.StartsWith("bloth"))
            {//Si es multi con otros
                lbuttons[last].Click += buttonAddOthersList_Click;
            }
            else if (name.StartsWith("blquitoth"))
            {//Si es multi con otros
                lbuttons[last].Click += buttonQuitOthersList_Click;
            }

            if (newline)
            {
                posy = posy + 25;
            }
        }

        /// <summary>
        /// Create a TimePicker given by parameters
        /// </summary>
        /// <param name="name">Name of the DateTimePicker</param>
        /// <param name="format">Format of the DateTimePicker</param>
        public void createDateTimePicker(string name, string format)
        {
            // An empty format gives the long date layout; any other string is used as a custom
            // pattern. Each picker takes 22 px plus a 5 px gap, so posy moves by 27.
            try
            {
                ldate.Add(new DateTimePicker());
                int last = ldate.Count - 1;

                panelQuestion.Controls.Add(ldate[last]);

                if (format.Equals(""))
                {
                    ldate[last].Format = DateTimePickerFormat.Long;
                }
                else
                {
                    ldate[last].Format = DateTimePickerFormat.Custom;
                    ldate[last].CustomFormat = format;
                }

                ldate[last].Location = new Point(0, posy);
                ldate[last].Name = name;
                ldate[last].Size = new Size(200, 22);

                posy = posy + 27;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Create a RadioButton given by parameters
        /// </summary>
        /// <param name="name">Name of the RadioButton</param>
        /// <param name="text">Text of the RadioButton</param>
        /// <param name="value">Value of the RadioButton</param>
        public void createRadioButton(string name, string text, string value)
        {
            try
            {
                lradio.Add(new RadioButton());
                int last = lradio.Count - 1;

                panelQuestion.Controls.Add(lradio[last]);
                lradio[last].Font = new Font("Tahoma", 8F, FontStyle.Regular);
                lradio[last].Location = new Point(0, posy);
                lradio[last].Name = name;
                // Width grows with the caption at 6 px per character plus 20 px, e.g. 10
                // characters give 80 px. Rows are 17 px high and 20 px apart.
                lradio[last].Size = new Size(((text.Length) * 6) + 20, 17);
                lradio[last].TabStop = true;
                lradio[last].BackColor = Color.Lavender;
                lradio[last].Text = text;
                lradio[last].Tag = value;

                posy = posy + 20;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Create a CheckBox given by parameters
        /// </summary>
        /// <param name="name">Name of CheckBox</param>
        /// <param name="text">Text of CheckBox</param>
        /// <param name="value">Value of CheckBox</param>
        public void createCheckBox(string name, string text, string value)
        {
            try
            {
                lcheck.Add(new CheckBox());
                int last = lcheck.Count - 1;

                panelQuestion.Controls.Add(lcheck[last]);
                lcheck[last].Font = new Font("Tahoma", 8F, FontStyle.Regular);
                lcheck[last].Location = new Point(0, posy);
                lcheck[last].Name = name;
                // Sized like the radio buttons: 6 px per character plus 20, with rows 20 px apart.
                lcheck[last].Size = new Size(((text.Length) * 6) + 20, 17);
                lcheck[last].TabStop = true;
                lcheck[last].BackColor = Color.Lavender;
                lcheck[last].Text = text;
                lcheck[last].Tag = value;

                posy = posy + 20;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Create a ComboBox given by parameters
        /// </summary>
        /// <param name="name">Name of ComboBox</param>
        /// <param name="options">Options of ComboBox</param>
        /// <param name="values">Values of Options</param>
        /// <param name="valuedef">Value by default</param>
        public void createComboBox(string name, string[] options, Hashtable values, int valuedef)
        {
            try
            {
                // A single ComboBox instance is reused for every question, so a question holds at
                // most one combo and its items are cleared each time. It takes 21 px plus a 7 px
                // gap, so posy moves by 28.
                panelQuestion.Controls.Add(combobox);
                combobox.Font = new Font("Tahoma", 8F, FontStyle.Regular);
                combobox.Location = new Point(0, posy);
                combobox.Name = name;
                combobox.Size = new Size(234, 21);
                combobox.Items.Clear();

                // Tag and items are set only when both options and values are given. The Tag maps
                // each option text to its value for getValuesCombo.
                if (options != null && values != null)
                {
                    combobox.Tag = values;
                    for (int i = 0; i < options.Length; i++)
                    {
                        combobox.Items.Add(options[i]);
                    }
                    if (valuedef != -1)
                    {
                        combobox.SelectedIndex = valuedef;
                    }
                    else
                    {
                        // With -1 the first option is selected. If options is empty this throws,
                        // and the message is shown.
                        combobox.SelectedIndex = 0;
                    }
                }
                posy = posy + 28;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// Create a ListBox given by parameters
        /// </summary>
        /// <param name="name">Name of ListBox</param>
        /// <param name="options">Options of ListBox</param>
        /// <param name="values">Values of Options</param>
        /// <param name="valuedef">Value by default</param>
        public void createListBox(string name, string[] options, Hashtable values, int valuedef)
        {
            try
            {
                llistbox.Add(new ListBox());
                int last = llistbox.Count - 1;

                panelQuestion.Controls.Add(llistbox[last]);
                llistbox[last].Font = new Font("Tahoma", 8F, FontStyle.Regular);
                llistbox[last].Location = new Point(0, posy);
                llistbox[last].Name = name;
                llistbox[last].Size = new Size(220, 56);
                llistbox[last].Items.Clear();

                if (values != null)
                {
                    llistbox[last].Tag = values;
                }
                if (options != null)
                {
                    for (int i = 0; i < options.Length; i++)
                    {
                        llistbox[last].Items.Add(options[i]);
                    }
                    // Unlike the combo, -1 leaves the list with no selection.
                    if (valuedef != -1)
                    {
                        llistbox[last].SelectedIndex = valuedef;
                    }
                }
                // The list is 56 px high with a 2 px gap.
                posy = posy + 58;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Create a Label for others given by parameters
        /// </summary>
        /// <param name="text">Text of the label</param>
        public void createLabelOthers(string text)
        {
            // The same label instance is reused for each question and takes a 22 px row.
            panelQuestion.Controls.Add(labelOthers);
            labelOthers.Font = new Font("Tahoma", 8F, FontStyle.Regular);
            labelOthers.Location = new Point(0, posy);
            labelOthers.Name = "labelOthers";
            labelOthers.Size = new Size(232, 18);
            labelOthers.Text = text;

            posy = posy + 22;
        }

        /// <summary>
        /// Get the index of the textbox given by its name
        /// </summary>
        /// <param name="name">name of textbox which we want to know the index</param>
        /// <returns>Index or -1 if it doesn't exist</returns>
        public int getTextBox(string name)
        {
            // The scan stops at the first null entry and returns the first match, so names must be
            // unique within a question.
            for (int i = 0; i < ltextbox.Count && ltextbox[i] != null; i++)
            {
                if (ltextbox[i].Name.Equals(name))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Get the index of the ListBox given by its name
        /// </summary>
        /// <param name="name">name of listbox which we want to know the index</param>
        /// <returns>Index or -1 if it doesn't exist</returns>
        public int getListBox(string name)
        {
            for (int i = 0; i < llistbox.Count && llistbox[i] != null; i++)
            {
                if (llistbox[i].Name.Equals(name))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Get the index of the DateTimePicker given by its name
        /// </summary>
        /// <param name="name">name of DateTimePicker which we want to know the index</param>
        /// <returns>Index or -1 if it doesn't exist</returns>
        public int getDateTimePicker(string name)
        {
            for (int i = 0; i < ldate.Count && ldate[i] != null; i++)
            {
                if (ldate[i].Name.Equals(name))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// <list type="bullet">
        /// <item>
        /// <description>Check if any of Radio Buttons are checked or not</description>
        /// </item>
        /// </list>
        /// </summary>
        /// <returns>True or False according if any RadioButton is checked or not</returns>
        public bool isRadioChecked()
        {
            for (int i = 0; i < lradio.Count; i++)
            {
                if (lradio[i].Checked)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// <list type="bullet">
        /// <item>
        /// <description>Check if any of Check Buttons are checked or not</description>
        /// </item>
        /// </list>
        /// </summary>
        /// <returns>True or False according if any CheckBox is checked or not</returns>
        public bool isCheckChecked()
        {
            for (int i = 0; i < lcheck.Count; i++)
            {
                if (lcheck[i].Checked)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Get the value of the checked radio button
        /// </summary>
        /// <returns>the value of checked element</returns>
        public string getValuesRadio()
        {
            string values = "";

            for (int i = 0; i < lradio.Count; i++)
            {
                if (lradio[i].Checked)
                {
                    // If several are checked, the last one wins. With none checked the result is
                    // empty.
                    values = (string)lradio[i].Tag;
                }
            }
            return values;
        }

        /// <summary>
        /// Get the values of the checked check boxes
        /// </summary>
        /// <returns>the values of checked elements separated by commas</returns>
        public string getValuesCheck()
        {
            string values = "";
            bool first = true;

            for (int i = 0; i < lcheck.Count; i++)
            {
                if (lcheck[i].Checked)
                {
                    if (!first)
                    {
                        values = values + ",";
                    }
                    else
                    {
                        first = false;
                    }
                    // Tags are joined in creation order, e.g. checked boxes tagged "2" and "5"
                    // give "2,5".
                    values = values + (string)lcheck[i].Tag;
                }
            }
            return values;
        }

        /// <summary>
        /// Get the value of element selected in combobox
        /// </summary>
        /// <returns>string</returns>
        public string getValuesCombo()
        {
            try
            {
                // Tag maps the displayed text to its value. No selection, a missing Tag or an
                // unknown text all return an empty string.
                Hashtable values = (Hashtable)combobox.Tag;
                string text = (string)combobox.Items[combobox.SelectedIndex];
                return values[text].ToString();
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Get the values of the all items of Listbox
        /// </summary>
        /// <param name="pos">Position of the listbox</param>
        /// <returns>string</returns>
        public string getValuesList(int pos)
        {
            string values = "";
            // Every item counts, not only the selected ones. Each item text must be a key in the
            // Tag table, and there is no catch here, so a missing key or Tag throws to the caller.
            Hashtable val = (Hashtable)llistbox[pos].Tag;
            bool first = true;

            for (int i = 0; i < llistbox[pos].Items.Count; i++)
            {
                if (!first)
                {
                    values = values + ",";
                }
                else
                {
                    first = false;
                }
                // For example, items "A" and "B" mapped to 3 and 7 give "3,7".
                values = values + val[llistbox[pos].Items[i].ToString()].ToString();
            }
            return values;
        }
        #endregion

        #region ACTIONS
        /// <summary>
        /// When we click on textbox, only works when we creates the question,
        /// activates the keyboard
        /// </summary>
        /// <param name="sender">Who the execute the method</param>
        /// <param name="e">arguments passed</param>
        private void activarTeclado(object sender, EventArgs e)
        {
            // While the soft keyboard is up, the header panel drops to y=169 and the question area
            // moves to the top.
            inputPanel1.Enabled = true;
            panel1.Location = new Point(0, 169);
            panelQuestion.Location = new Point(4, 0);
        }

        /// <summary>
        /// When is lost the focus in a textbox, only works when we creates the question,
        /// desactive the keyboard
        /// </summary>
        /// <param name="sender">Who the execute the method</param>
        /// <param name="e">arguments passed</param>
        private void desactivarTeclado(object sender, EventArgs e)
        {
            // Restores the positions set in InitializeComponent: header at (0,0), question area at
            // (4,72).
            inputPanel1.Enabled = false;
            panel1.Location = new Point(0, 0);
            panelQuestion.Location = new Point(4, 72);
        }

        /// <summary>
        /// Event for button others numerical, add item into the list width a value correct
        /// </summary>
        /// <param name="sender">Who the execute the method</param>
        /// <param name="e">arguments passed</param>
        private void buttonOthersNumerical_Click(object sender, EventArgs e)
        {
            try
            {
                // Strips the prefix and one separator, e.g. a button named "both_12" gives the id
                // "12".
                string strid = ((Button)sender).Name.Substring(5);
                //Search the textbox depending on the ID of the button
                int index = getTextBox("respoth_" + strid);
                if (index != -1)
                {
                    // Tag holds the limits as strings: integer digits, decimal digits, and a third
                    // value passed to validateNumerical. With a null Tag the click does nothing.
                    string[] arrparameters = (string[])((Button)sender).Tag; //Recover info for validate
                    // The running list must be the entry right after respoth_<id> in ltextbox and
                    // be named others_<id>, so the two boxes have to be created in that order. If
                    // respoth_<id> is the last entry, the index is out of range and the generic
                    // error is shown.
                    if (ltextbox[index].Text != "" && ((Button)sender).Tag != null &&
                        Utils.Utils.validateNumerical(ltextbox[index].Text, int.Parse(arrparameters[0]), int.Parse(arrparameters[1]), arrparameters[2]) &&
                        ltextbox[index + 1] != null && ltextbox[index + 1].Name.Equals("others_" + strid))
                    {
                        if (Utils.Utils.existsNumber(ltextbox[index].Text, ltextbox[index + 1].Text))
                        {
                            MessageBox.Show("El valor que pretende añadir ya existe", "Error",
                                MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                            return;
                        }

                        string middle = "";
                        if (ltextbox[index + 1].Text != "")
                        {
                            middle = "#";
                        }
                        // Accepted numbers are joined with '#', e.g. "3" then "7.5" give "3#7.5".
                        ltextbox[index + 1].Text = ltextbox[index + 1].Text + middle + ltextbox[index].Text;
                    }
                    else if (arrparameters != null)
                    {
                        MessageBox.Show("El valor introducido no es correcto. La parte entera debe ser como máximo de " + arrparameters[0] +
                            " dígitos y la parte decimal de " + arrparameters[1] + " dígitos.", "Error",
                        MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    }
                }
                else
                {
                    MessageBox.Show("No se ha podido añadir el numero introducido", "Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
            }
            catch (FormatException)
            {
                MessageBox.Show("No se ha podido añadir el numero introducido", "Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            catch (ArgumentNullException)
            {
                MessageBox.Show("No se ha podido añadir el numero introducido", "Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            catch (Exception)
            {
                MessageBox.Show("No se ha podido añadir el numero introducido", "Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// Event for button others numerical, delete other numerical response
        /// </summary>
        /// <param name="sender">Who the execute the method</param>
        /// <param name="e">arguments passed</param>
        private void buttonQuitOthersNumerical_Click(object sender, EventArgs e)
        {
            try
            {
                // "bquitoth" plus one separator is 9 characters. All accumulated numbers are
                // cleared at once, not only the last one.
                string name = "others_" +
                    ((Button)sender).Name.Substring(9);
                int index = getTextBox(name);
                if (index != -1)
                {
                    ltextbox[index].Text = "";
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Event for button move elements of one listbox to other
        /// </summary>
        /// <param name="sender">Who the execute the method</param>
        /// <param name="e">arguments passed</param>
        private void buttonMoveElementList_Click(object sender, EventArgs e)
        {
            try
            {
                if (((Button)sender).Tag != null)
                {
                    // Tag holds the source and target list names, in that order.
                    string[] listnames = (string[])((Button)sender).Tag; //Recover the names of two listbox

                    int index1 = getListBox(listnames[0]);
                    int index2 = getListBox(listnames[1]);

                    if (index1 != -1 && index2 != -1)
                    {
                        // The item is copied to the target before it is removed, because removing
                        // it first would clear SelectedItem. With nothing selected the null item
                        // throws, the exception is swallowed and nothing moves.
                        llistbox[index2].Items.Add(llistbox[index1].SelectedItem.ToString());
                        llistbox[index1].Items.Remove(llistbox[index1].SelectedItem);
                    }
                }
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// Event for button multiple with add other option. Add the typed element to the listbox
        /// </summary>
        /// <param name="sender">Who the execute the method</param>
        /// <param name="e">arguments passed</param>
        private void buttonAddOthersList_Click(object sender, EventArgs e)
        {
            try
            {
                // Strips "bloth" plus one separator, e.g. "bloth_12" gives "12". The list and text
                // box are then looked up as oth_multi_<id> and others_<id>.
                string name = ((Button)sender).Name.Substring(6);
                int index = getListBox("oth_multi_" + name);
                if (index != -1)
                {
                    int index2 = getTextBox("others_" + name);
                    if (index2 != -1 && ltextbox[index2].Text != "")
                    {//Check if the input of text exists in the list 
                        // The duplicate check is exact and case-sensitive. Empty input is ignored.
                        foreach (object item in llistbox[index].Items)
                        {
                            if (item.ToString().Equals(ltextbox[index2].Text))
                            {
                                MessageBox.Show("El valor que pretende añadir ya existe.");
                                return;
                            }
                        }
                        llistbox[index].Items.Add(ltextbox[index2].Text);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Event for button multiple with add other option. Delete the selected element of the listbox
        /// </summary>
        /// <param name="sender">Who the execute the method</param>
        /// <param name="e">arguments passed</param>
        private void buttonQuitOthersList_Click(object sender, EventArgs e)
        {
            try
            {
                // "blquitoth" plus one separator is 10 characters. A missing list also ends in the
                // select-an-item warning.
                string name = ((Button)sender).Name.Substring(10);
                int index = getListBox("oth_multi_" + name);
                if (index != -1 && llistbox[index].SelectedIndex >= 0)
                {
                    llistbox[index].Items.Remove(llistbox[index].SelectedItem);
                }
                else
                {
                    MessageBox.Show("Debe seleccionar un elemento de la lista.", "Aviso",
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Get the elements of the list joined by the separator
        /// </summary>
        /// <param name="pos">Position of the listbox</param>
        /// <returns>string list of responses</returns>
        public string getElementsList(int pos)
        {
            string values = "";
            bool first = true;

            for (int i = 0; i < llistbox[pos].Items.Count; i++)
            {
                if (!first)
                {
                    values = values + "#";
                }
                else
                {
                    first = false;
                }
                // Raw item texts are joined with '#', unlike the comma-joined values of
                // getValuesList.
                values = values + llistbox[pos].Items[i].ToString();
            }
            return values;
        }

        /// <summary>
        /// Init variables for next questions
        /// </summary>
        public void initList()
        {
            // Only the tracking lists are emptied. The controls stay in panelQuestion, and posy is
            // not reset here.
            llistbox.RemoveRange(0, llistbox.Count);
            ltextbox.RemoveRange(0, ltextbox.Count);
            lcheck.RemoveRange(0, lcheck.Count);
            ldate.RemoveRange(0, ldate.Count);
            lbuttons.RemoveRange(0, lbuttons.Count);
            lradio.RemoveRange(0, lradio.Count);
        }
        #endregion

        #region BUTTONS ON INTERFACE EVENTS
        /// <summary>
        /// Event on button next question.
        /// Control the flux of survey and make validations between questions
        /// </summary>
        /// <param name="sender">Who the execute the method</param>
        /// <param name="e">arguments passed</param>
        private void buttonContinue_Click(object sender, EventArgs e)
        {
          // Next passes false and Back passes true to the same controller call.
          cques.newQuestion(false);
        }

        /// <summary>
        /// Event on button cancel 
        /// </summary>
        /// <param name="sender">Who the execute the method</param>
        /// <param name="e">arguments passed</param>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // No is the default answer. Only Yes closes the form and discards the collected
            // answers.
            DialogResult res = MessageBox.Show("¿Está seguro de que desea salir de la encuesta? Se perderán todos los datos recogidos hasta el momento.", "Cancelar",
                MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
            if (res == DialogResult.Yes)
            {
                this.Close();
            }
        }

        /// <summary>
        /// Event on button back 
        /// </summary>
        /// <param name="sender">Who the execute the method</param>
        /// <param name="e">arguments passed</param>
        private void buttonBack_Click(object sender, EventArgs e)
        {
            cques.newQuestion(true);
        }
        #endregion
    }
}
