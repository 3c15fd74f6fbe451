/*
 * Shows a dialog where the user types a survey number, prefilled with 0, and passes that text to a
 * new QuestionnaireController's sendResponses when Send is clicked. The form shows a success
 * message and closes only when that call returns true, while Cancel closes it at once.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SurveysMobileClient.Controllers;

namespace SurveysMobileClient.Forms
{
    /// <summary>
    /// Class for sending the results of the surveys
    /// </summary>
    public class FSend : Form
    {
        #region VARS
        private IContainer components = null;
        private Label labelSurvey;
        /// <summary>
        /// Public, so code outside the form can read or change the typed survey number.
        /// </summary>
        public TextBox textBoxSurvey;
        private Button buttonSend;
        private Button buttonCancel;
        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so it stays null here and only
            // base.Dispose runs.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.labelSurvey = new Label();
            this.textBoxSurvey = new TextBox();
            this.buttonSend = new Button();
            this.buttonCancel = new Button();
            this.SuspendLayout();
            // 
            // labelSurvey
            // 
            this.labelSurvey.Font = new Font("Tahoma", 8F, FontStyle.Regular);
            this.labelSurvey.Location = new Point(4, 10);
            this.labelSurvey.Name = "labelSurvey";
            this.labelSurvey.Size = new Size(232, 32);
            this.labelSurvey.Text = "Encuesta cuyos datos desea enviar (0 para todas las encuestas):";
            // 
            // textBoxSurvey
            // 
            this.textBoxSurvey.Font = new Font("Tahoma", 8F, FontStyle.Regular);
            this.textBoxSurvey.Location = new Point(4, 46);
            this.textBoxSurvey.Name = "textBoxSurvey";
            this.textBoxSurvey.Size = new Size(100, 21);
            this.textBoxSurvey.TabIndex = 0;
            this.textBoxSurvey.Text = "0";
            // 
            // buttonSend
            // 
            this.buttonSend.Location = new Point(165, 245);
            this.buttonSend.BackColor = Color.LightGreen;
            this.buttonSend.Name = "buttonSend";
            this.buttonSend.Size = new Size(72, 20);
            this.buttonSend.TabIndex = 1;
            this.buttonSend.Text = "Enviar";
            this.buttonSend.Click += new EventHandler(this.buttonSend_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new Point(4, 245);
            this.buttonCancel.BackColor = Color.Tomato;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(72, 20);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "Cancelar";
            this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
            // 
            // FSend
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = Color.Lavender;
            this.ClientSize = new Size(240, 268);
            this.Controls.Add(this.labelSurvey);
            this.Controls.Add(this.textBoxSurvey);
            this.Controls.Add(this.buttonSend);
            this.Controls.Add(this.buttonCancel);
            this.Name = "FSend";
            this.Text = "Envío de datos";
            this.ResumeLayout(false);
        }

        public FSend()
        {
            InitializeComponent();
        }

        #region BUTTONS ON INTERFACE EVENTS
        /// <summary>
        /// Event on button send: sends the results of the survey, 0 for all of them
        /// </summary>
        /// <param name="sender">Who the execute the method</param>
        /// <param name="e">arguments passed</param>
        private void buttonSend_Click(object sender, EventArgs e)
        {
            // The text goes through exactly as typed, without parsing here. On a false result
            // nothing else happens and the dialog stays open, so the user can edit the number and
            // retry.
            if (new QuestionnaireController(null).sendResponses(textBoxSurvey.Text))
            {
                MessageBox.Show("Los datos se han enviado correctamente.", "Envío",
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                this.Close();
            }
        }

        /// <summary>
        /// Event on button cancel
        /// </summary>
        /// <param name="sender">Who the execute the method</param>
        /// <param name="e">arguments passed</param>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        #endregion
    }
}
