/*
 * Base for inventory items, which are identified by their ID. The ID drives equality, hashing, the
 * translated name and description, and catalogue lookup. AllItems builds a new catalogue array on
 * every read. GetFromID finds an entry in it by ID, sets its Count and returns it. Setting ID
 * copies price and icon from the matching entry, because neither is serialized. Setting Count
 * clamps it to MaxCount and, at zero or below, calls RemoveItem on the current player before
 * raising PropertyChanged for bindings.
 */
using System.Xml.Serialization;
using System.ComponentModel;
using WelsaLia.Translate;

namespace WelsaLia.Engine
{
    [System.Serializable]
    public abstract class GameItem:INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;
            /// <summary>
            /// Name phrases sit 1000000 above the item ID, e.g. item 100003 reads phrase 1100003;
            /// descriptions use an offset of 2000000.
            /// </summary>
            [XmlIgnore]
            public string Name { get { return Translator.PhraseFromID(_id+1000000).Text; } }
            [XmlIgnore]
            public string Description { get { return Translator.PhraseFromID(_id+2000000).Text; } }
            /// <summary>
            /// Without a custom icon, the path comes from ID, e.g. 300002 gives
            /// /Engine/ItemsIcons/300002.ico.
            /// </summary>
            [XmlIgnore]
            public string Icon { get { return string.IsNullOrEmpty(_icon)?string.Format("/Engine/ItemsIcons/{0}.ico",ID):_icon; } }
            [XmlIgnore]
            public virtual long Price { get; protected set; }
            /// <summary>
            /// Default stack limit used by the Count clamp; Ammo raises it to 2500.
            /// </summary>
            [XmlIgnore]
            public virtual int MaxCount { get { return 500; } }
            protected string _icon;
            protected int _id;
            protected int _count;
            [XmlAttribute]
            public int Count
            {
                get { return _count; }
                set
                {
                    // Larger values are clamped, e.g. 700 becomes 500 for a default item. Removal
                    // needs an existing player, and the change event fires either way.
                    _count=value>MaxCount?MaxCount:value;
                    if((_count<=0)&&CurrentGame.player!=null)
                        CurrentGame.player.RemoveItem(this);
                    InvokePropertyChanged("Count");
                }
            }
            [XmlAttribute]
            public virtual int ID
            {
                get { return _id; }
                set
                {
                    _id=value;
                    // Price and icon carry XmlIgnore, so after loading they are restored from the
                    // catalogue entry with this ID.
                    GameItem temp=GetFromID(_id,1);
                    Price=temp.Price;
                    _icon=temp._icon;
                }
            }
            /// <summary>
            /// Every read constructs new item objects, so changes to an item returned from here
            /// never reach later reads. The inline comments give the array index ranges for each
            /// item type.
            /// </summary>
            public static GameItem[] AllItems
            {
                get
                {
                    return new GameItem[] { /*0-10*/new Tool(100000,0,3900,39,10,ToolClasses.Lockpick),new Tool(100001,0,4200,41,10,ToolClasses.ArmorRepair),new Tool(100002,0,4400,35,5,ToolClasses.WeaponRepair),new Tool(100003,21,3800,51,15,ToolClasses.Lockpick),
				new Tool(100004,22,4000,48,15,ToolClasses.ArmorRepair),new Tool(100005,19,3500,55,10,ToolClasses.Luck),new Tool(100006,24,4200,45,10,ToolClasses.WeaponRepair),new Tool(100007,18,3700,47,15,ToolClasses.Lockpick),new Tool(100008,19,4000,45,15,ToolClasses.ArmorRepair),
				new Tool(100009,16,3500,50,10,ToolClasses.Luck),new Tool(100010,20,4200,45,10,ToolClasses.WeaponRepair),
					 //11-22
					 new Weapon(300000,0,3,1,4000),new Weapon(300001,0,1,1,3000,1,false),new Weapon(300002,0,2,2,3250,3,true),new Weapon(300003,30,10,8,3000),new Weapon(300004,29,7,10,2000,1,false),
			   new Weapon(300005,33,11,10,2500,6,true),new Weapon(300006,28,8,8,2750),new Weapon(300007,27,6,10,1900,1,false),new Weapon(300008,30,9,10,2250,6,true),new Weapon(300997,575000,163.74,75,2400),
			  new Weapon(300998,600500,87.53,74,2000,3,false),new Weapon(300999,1000000,99.9,81,1000,30,true),
					 //23-33
					 new Resource(900000,1,0),new Resource(900001,2,5),new Resource(900002,3,5),new Resource(900003,44,25),new Resource(900004,58,20),new Resource(900005,250,20),
			   new Resource(900006,20,15),new Resource(900007,17,10),new Resource(900008,38,255),new Resource(900009,11,10),new Resource(900010,175,255),
					 //34-38
					 new Ammo(700000,1,0.5,new int[] { 300001 }),
				new Ammo(700001,3,1.5,new int[] { 300001,300004,300007 }),new Ammo(700002,4,2,new int[] { 300001,300004,300007 }),new Ammo(700003,6,2.5,new int[] { 300001,300004,300007 }),new Ammo(700998,2227,44.5,new int[] { 300001,300998 }),
};
                }
            }
            public static GameItem GetFromID(int ItemID,int ItemsCount)
            {
                // Probe carrying only the ID: IndexOf compares through Equals, which matches on ID
                // alone, so the probe finds the catalogue entry with that ID.
                EmptyItem temp=new EmptyItem(ItemID);
                int index=System.Array.IndexOf(AllItems,temp);
                if(index==-1)
                    return null;
                // This reads AllItems again and gets a new array. The index from the first array
                // still picks the same entry, because both arrays are built in the same order.
                GameItem ItemToReturn=AllItems[index];
                // Goes through the Count setter, so a request above MaxCount yields MaxCount, and
                // 0 or less triggers player removal.
                ItemToReturn.Count=ItemsCount;
                return ItemToReturn;
            }
            public void SelectIcon(string icon) { _icon=icon; }
            protected void InvokePropertyChanged(string Property)
            {
                if(PropertyChanged!=null)
                {
                    PropertyChanged(this,new PropertyChangedEventArgs(Property));
                }
            }
            public override bool Equals(object obj)
            {
                GameItem temp=obj as GameItem;
                return temp!=null && ID==temp.ID;
            }
            public override int GetHashCode()
            {
                return ID.GetHashCode();
            }
            public static bool operator ==(GameItem lhs,GameItem rhs)
            {
                if(ReferenceEquals(lhs,rhs))
                {
                    return true;
                }
                if(ReferenceEquals(lhs,null)||ReferenceEquals(rhs,null))
                {
                    return false;
                }
                return lhs.Equals(rhs);
            }
            public static bool operator !=(GameItem lhs,GameItem rhs)
            {
                return !(lhs==rhs);
            }
        }
}
