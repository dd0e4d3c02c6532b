/*
 * Serves the interface texts: one XML file of languages is read once, and Text looks up an id
 * under the chosen language. Program sets that language before any form reads its texts.
 */
using System;
using System.IO;

namespace FarbEx
{
    internal static class Helper
    {
        public const int VersionCode = 1;

        private static zXML texts = new zXML(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Languages.xml"), "Languages");
        private static string language = "English";

        public static string[] Languages { get { return texts.GetAttributeList("language", "name"); } }

        public static string Language
        {
            get { return language; }
            set { language = value; }
        }

        // the text with this id in the chosen language
        public static string Text(string id)
        {
            return texts.GetEntry("language", "name", language, id);
        }
    }
}
