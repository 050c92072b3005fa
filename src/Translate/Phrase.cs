using System;
using System.Xml.Serialization;

namespace WelsaLia.Translate
{
    /// <summary>
    /// One translated text, stored in Lang{N}.xml as &lt;Phrase ID="14"&gt;Warning&lt;/Phrase&gt;.
    /// </summary>
    [Serializable]
    public sealed class Phrase
    {
        [XmlAttribute]
        public int ID { get; set; }
        [XmlText]
        public string Text { get; set; }

        /// <summary>
        /// Fills {0}, {1}... of Text with the arguments, as string.Format does.
        /// </summary>
        public string Format(params object[] args)
        {
            return string.Format(Text, args);
        }

        public override string ToString()
        {
            return Text;
        }
    }
}
