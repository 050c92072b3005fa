/*
 * Pays a reward to the current player. Get adds the full XP and money, then rolls each bonus item
 * at its chance and gives a random count plus per-unit XP. GetMinimum halves XP, money and each
 * item's chance, and on a successful roll gives only MinCount.
 */
using System;
using System.Xml.Serialization;

namespace WelsaLia.Engine
{
    [Serializable]
    public sealed class Reward
    {
        [XmlAttribute]
        public long BonusXP { get; set; }
        [XmlAttribute]
        public long BonusMoney { get; set; }
        [XmlArray, XmlArrayItem("BonusItem")]
        public ResourceInfo[] BonusItems { get; set; }
        public void Get()
        {
            CurrentGame.player.XP += BonusXP;
            CurrentGame.player.Money += BonusMoney;
            // With no bonus items, only XP and money are paid.
            if (BonusItems == null) return;
            foreach (var req in BonusItems)
            {
                if (GameEngine.RND(req.Chance))
                {
                    int count = GameEngine.Generator.Next(req.MinCount, req.MaxCount + 1);
                    CurrentGame.player.XP += (count * req.BonusXP);
                    CurrentGame.player.AddItem(GameItem.GetFromID(req.ID, count));
                }
            }
        }
        public void GetMinimum()
        {
            // Math.Round rounds halves to even by default, so BonusXP 5 gives 2 and 7 gives 4.
            CurrentGame.player.XP += (long)Math.Round(BonusXP / 2.0);
            CurrentGame.player.Money += (long)Math.Round(BonusMoney / 2.0);
            if (BonusItems == null) return;
            foreach (var req in BonusItems)
            {
                // The halved chance is rounded the same way and cast to byte, so a chance of 45
                // becomes 22.
                if (GameEngine.RND((byte)Math.Round(req.Chance / 2.0)))
                {
                    CurrentGame.player.XP += (req.MinCount * req.BonusXP);
                    CurrentGame.player.AddItem(GameItem.GetFromID(req.ID, req.MinCount));
                }
            }
        }
    }
}
