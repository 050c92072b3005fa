/*
 * Gives a tool item wear, strength and gathering stats. Only ID and Strength are written to XML.
 * Setting ID copies price, icon, interval, power and class from the item GetFromID returns for
 * that ID. Strength tracks remaining uses and halves the price once below the maximum, and
 * dropping to zero removes the tool from the player's tools.
 */
using System;
using System.Windows;
using System.Windows.Markup;
using System.Xml.Serialization;

namespace WelsaLia.Engine
{
    [Serializable]
    public sealed class Tool : GameItem
    {
        private int _strength;
        private long _price;
        [XmlIgnore]
        public byte Power { get; private set; }
        [XmlIgnore]
        public ToolClasses Class { get; private set; }
        [XmlIgnore]
        public int MaxStrength
        {
            // The full strength is whatever a fresh one-unit item of this ID reports.
            get { return ((Tool)GetFromID(ID, 1)).Strength; }
        }
        [XmlIgnore]
        public double Interval { get; private set; }
        [XmlAttribute]
        public int Strength
        {
            get { return _strength; }
            set
            {
                _strength = value;
                // The player check lets strength be set while no player is loaded, as in the
                // internal constructor.
                if (_strength <= 0 && CurrentGame.player != null)
                {
                    CurrentGame.player.Tools.Remove(this);
                }
                // Price depends on Strength, so both bindings are refreshed.
                InvokePropertyChanged("Price");
                InvokePropertyChanged("Strength");
            }
        }
        [XmlAttribute]
        public override int ID
        {
            get { return _id; }
            set
            {
                _id = value;
                Tool tool = (Tool)GetFromID(_id, 1);
                Price = tool.Price;
                _icon = tool._icon;
                Interval = tool.Interval;
                Power = tool.Power;
                Class = tool.Class;
            }
        }
        [XmlIgnore]
        public override int MaxCount { get { return 1; } }
        [XmlIgnore]
        public override long Price
        {
            // Integer halving for any worn tool: price 101 at strength 9 of 10 sells for 50.
            get { return Strength < MaxStrength ? _price / 2 : _price; }
            protected set { _price = value; }
        }
        public Tool() { }
        internal Tool(int id, long price, double interval, int strength, byte power, ToolClasses toolClass)
        {
            _id = id;
            Price = price;
            Interval = interval;
            Strength = strength;
            Power = power;
            Class = toolClass;
        }
    }
}
