using System;
using System.Xml.Serialization;

namespace WelsaLia.Engine
{
    /// <summary>
    /// Holds information about resources which are collected in battles
    /// </summary>
    [Serializable]
    public struct ResourceInfo
    {
        #region Simple Properties

        [XmlAttribute]
        public byte Chance { get; set; } // Шанс выпадение ресурса в битве
        [XmlAttribute]
        public int ID { get; set; } // ID ресурса полученного в битве
        [XmlAttribute]
        public int MinCount { get; set; } // Минимальное количество
        [XmlAttribute]
        public int MaxCount { get; set; } // Максимальное количество
        [XmlAttribute]
        public int BonusXP { get; set; }

        #endregion

        #region Overrides

        /// <summary>
        /// Two entries are equal by resource ID alone; chance, counts and bonus XP are ignored, so
        /// a list holds one rule per resource.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is ResourceInfo)
            {
                return ((ResourceInfo)obj).ID == ID;
            }
            return false;
        }

        public override int GetHashCode()
        {
            return ID.GetHashCode();
        }

        #endregion

        public static bool operator ==(ResourceInfo left, ResourceInfo right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(ResourceInfo left, ResourceInfo right)
        {
            return !left.Equals(right);
        }
    }
}
