/*
 * Lists Helper.Languages and closes with DialogResult.OK once one is picked; Language then holds
 * it, or English if nothing was picked.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace FarbEx
{
    public partial class LangSelectForm : Form
    {
        private string lang = "English";

        public LangSelectForm()
        {
            InitializeComponent();
            listBox1.Items.AddRange(Helper.Languages);
        }

        public string Language { get { return lang; } }

        private void listBox1_SelectedValueChanged(object sender, EventArgs e)
        {
            try
            {
                // A cleared selection makes SelectedItem null; the catch keeps the previous value.
                lang = listBox1.SelectedItem.ToString();
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception)
            { }
        }
    }
}
