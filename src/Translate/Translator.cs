using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using WelsaLia.Engine;

namespace WelsaLia.Translate
{
    public static class Translator
    {
        private static Dictionary<int, Phrase> phrases;
        private static int loadedLang;

        /// <summary>
        /// Phrases come from Lang{N}.xml in the working folder, N being the current language; the
        /// file is read again when the language changes. An unknown ID, or a file that can't be
        /// read, gives a phrase whose Text is the ID's number.
        /// </summary>
        public static Phrase PhraseFromID(int id)
        {
            CurrentGame.LoadCfg();
            if (phrases == null || loadedLang != CurrentGame.Cfg.CurrentLang)
                Load(CurrentGame.Cfg.CurrentLang);

            Phrase phrase;
            if (phrases.TryGetValue(id, out phrase))
                return phrase;
            return new Phrase { ID = id, Text = id.ToString() };
        }

        private static void Load(int lang)
        {
            phrases = new Dictionary<int, Phrase>();
            loadedLang = lang;
            try
            {
                using (FileStream fs = new FileStream(Directory.GetCurrentDirectory() + "\\Lang" + lang + ".xml", FileMode.Open))
                {
                    XmlSerializer xml = new XmlSerializer(typeof(Phrase[]));
                    foreach (Phrase phrase in (Phrase[])xml.Deserialize(fs))
                        phrases[phrase.ID] = phrase;
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
