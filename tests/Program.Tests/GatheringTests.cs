/*
 * Checks hero rules on tools, resource stacks and level-ups, each on a fresh hero made current.
 */
using System.Linq;
using Xunit;
using WelsaLia.Engine;

namespace Program.Tests
{
    /// <summary>
    /// The rules the resource window rests on.
    /// </summary>
    public class GatheringTests : GameTest
    {
        [Fact]
        public void ToolWornToZeroLeavesTheHero()
        {
            Player hero = NewHero("Miner", GameClasses.Warrior);
            Tool lockpick = hero.Tools.Single(t => t.ID == 100003);
            lockpick.Strength = 1;

            // Wearing the lockpick down from 1 to 0 must be enough on its own to take it out of
            // hero.Tools.
            lockpick.Strength--;

            Assert.DoesNotContain(hero.Tools, t => t.ID == 100003);
        }

        [Fact]
        public void ResourceAddedTwiceStacks()
        {
            Player hero = NewHero("Miner", GameClasses.Warrior);

            // The hero starts with 5 of this resource, so adding 2 and then 3 is expected to give
            // one stack of 10.
            hero.AddItem(GameItem.GetFromID(900001, 2));
            hero.AddItem(GameItem.GetFromID(900001, 3));

            Assert.Equal(10, hero.Resources.Single(r => r.ID == 900001).Count);
        }

        [Fact]
        public void XPPastTheLevelCostRaisesTheLevel()
        {
            Player hero = NewHero("Miner", GameClasses.Warrior);

            hero.XP += 150;

            // A new hero given 150 XP is expected at level 2 with 51 left over, which fits a cost
            // of 99 taken from the 150.
            Assert.Equal(2, hero.Level);
            Assert.Equal(51, hero.XP);
        }
    }
}
