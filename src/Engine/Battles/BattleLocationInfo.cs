/*
 * Progress record for one battle location, saved as XML attributes. A new record starts at level 1
 * and not completed. Equals, GetHashCode and both operators look only at LocationID. Two records
 * for the same location therefore count as equal whatever their level or completion, and
 * collection lookups can find a location's record from a record holding just its ID.
 */
using System.Xml.Serialization;

namespace WelsaLia.Engine.Battles
{
    [System.Serializable]
    public sealed class BattleLocationInfo
    {
        [XmlAttribute]
        public int LocationID { get; set; }
        [XmlAttribute]
        public int CurrentLevel { get; set; }
        [XmlAttribute]
        public bool IsCompleted { get; set; }
        public BattleLocationInfo() { IsCompleted=false;CurrentLevel=1; }
        public override bool Equals(object obj)
        {
            BattleLocationInfo temp=obj as BattleLocationInfo;
            if(temp==null) return false; else return LocationID==temp.LocationID;
        }
        public override int GetHashCode()
        {
            return LocationID.GetHashCode();
        }
        public static bool operator ==(BattleLocationInfo lhs,BattleLocationInfo rhs)
        {
            // The same reference, including two nulls, is equal before any null check.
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
        public static bool operator !=(BattleLocationInfo lhs,BattleLocationInfo rhs)
        {
            return !(lhs==rhs);
        }
    }
}
