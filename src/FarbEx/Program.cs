/*
 * Starts the application: a language dialog runs first, and its choice is stored in Helper before
 * MainForm is built, because the form's constructor reads its texts.
 */
using System;
using System.Windows.Forms;

namespace FarbEx
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            LangSelectForm langSelect = new LangSelectForm();
            langSelect.ShowDialog();
            Helper.Language = langSelect.Language;
            Application.Run(new MainForm());
        }
    }
}
