/*
 * A non-player character read from XML, holding a translated name and a list of phrase IDs.
 * SayPhrase picks one phrase at random on each read and fills in the hero's name.
 */
using System;
using System.Xml.Serialization;
using WelsaLia.Translate;

namespace WelsaLia.Engine
{
    [Serializable]
    public struct NPC
    {
        #region NameID

        int _NameID;

        [XmlAttribute]
        public int NameID
        {
            set { _NameID = value; }
            get { return _NameID; }
        }

        [XmlIgnore]
        public string Name
        {
            get
            {
                return Translator.PhraseFromID(NameID).Text;
            }
        }

        #endregion

        #region Phrases

        int[] _Phrases;

        [XmlArray,XmlArrayItem("PhraseID")]
        public int[] Phrases
        {
            set { _Phrases = value; }
            get { return _Phrases; }
        }

        [XmlIgnore]
        public string SayPhrase
        {
            get
            {
                // Next's upper bound is exclusive, so the index always falls within Phrases; with
                // no phrases at all, an ellipsis is returned.
                if (Phrases != null && Phrases.Length > 0)
                {
                    int ID = Phrases[GameEngine.Generator.Next(0, Phrases.Length)];
                    return Translator.PhraseFromID(ID).Format(CurrentGame.player.Name);
                }
                else return ". . .";
            }
        }

        #endregion
  }
}
