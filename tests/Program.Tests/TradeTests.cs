/*
 * Checks buying and selling through Goods for the current hero. A trade that goes ahead changes
 * money and stacks. A refused trade throws an ArgumentException whose message is a translated
 * phrase, and it leaves the money as it was.
 */
using System;
using System.Linq;
using Xunit;
using WelsaLia.Engine;
using WelsaLia.Engine.Trading;
using WelsaLia.Translate;

namespace Program.Tests
{
    public class TradeTests : GameTest
    {
        [Fact]
        public void BuyTakesTheMoneyAndAddsTheItem()
        {
            Player hero = NewHero("Trader", GameClasses.Warrior);
            hero.Money = 100;

            // Two at a price of 3 cost 6: money goes from 100 to 94, and the stack of 5 becomes 7.
            new Goods(900001, 3).Buy(2);

            Assert.Equal(94, hero.Money);
            Assert.Equal(7, hero.Resources.Single(r => r.ID == 900001).Count);
        }

        [Fact]
        public void BuyRefusesWithTheRuleThatFails()
        {
            Player hero = NewHero("Trader", GameClasses.Warrior);
            hero.Money = 10;
            // Four at 3 cost 12, which is more than the hero's 10.
            AssertRefused(47, () => new Goods(900001, 3).Buy(4));
            // The hero's own wooden sword is a full stack.
            AssertRefused(46, () => new Goods(300000, 1).Buy(1));
            Goods bow = new Goods(300004, 5);
            // This level is above a new hero's level, so the bow is locked.
            bow.UnlockLevel = 2;
            AssertRefused(48, () => bow.Buy(1));
            // None of the refused trades took any money.
            Assert.Equal(10, hero.Money);
        }

        [Fact]
        public void SellPaysAndRemovesAStackSoldToZero()
        {
            Player hero = NewHero("Trader", GameClasses.Warrior);
            long money = hero.Money;

            // One sold at 44 pays 44; the hero holds just one of this resource, so its stack is
            // removed.
            new Goods(900003, 44).Sell(1);

            Assert.Equal(money + 44, hero.Money);
            Assert.DoesNotContain(hero.Resources, r => r.ID == 900003);
            // Selling 6 from a stack of 5 is refused, and the stack stays at 5.
            AssertRefused(49, () => new Goods(900001, 2).Sell(6));
            Assert.Equal(5, hero.Resources.Single(r => r.ID == 900001).Count);
        }

        private static void AssertRefused(int phraseID, Action trade)
        {
            ArgumentException ex = Assert.Throws<ArgumentException>(trade);
            // The message is compared with the phrase text in the current language, so the check
            // follows the settings.
            Assert.Equal(Translator.PhraseFromID(phraseID).Text, ex.Message);
        }
    }
}
