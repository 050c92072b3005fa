/*
 * Checks that a new hero's file in Player.Dir reads back with the same name, class, money and
 * starting items, and that DeleteFile takes it out of the folder listing the start window reads.
 */
using System.IO;
using System.Linq;
using Xunit;
using WelsaLia.Engine;

namespace Program.Tests
{
    public class PlayerTests : GameTest
    {
        [Fact]
        public void NewHeroIsSavedAndLoadedBack()
        {
            Player hero = NewHero("Ann", GameClasses.Shooter);

            // NewHero saved the hero as Player.Dir plus the name plus ".player".
            Player loaded = Player.Load(Player.Dir + "Ann.player");

            Assert.Equal("Ann", loaded.Name);
            Assert.Equal(hero.Money, loaded.Money);
            Assert.Equal(GameClasses.Shooter, loaded.PlayerClass);
            Assert.Equal(300001, loaded.Weapons.Single().ID);
            Assert.Equal(hero.Ammunition.Single().Count, loaded.Ammunition.Single().Count);
            Assert.Equal(0.5, loaded.Ammunition.Single().Damage);
            // Assert.Equal compares the two sequences item by item, so the order of the stacks is
            // also checked.
            Assert.Equal(new[] { 900001, 900002, 900003 }, loaded.Resources.Select(r => r.ID));
            Assert.Equal(new[] { 100003, 100004 }, loaded.Tools.Select(t => t.ID));
        }

        [Fact]
        public void DeletedHeroIsNoLongerListed()
        {
            Player hero = NewHero("Bob", GameClasses.Warrior);
            // This is checked first, so the absence asserted later proves that DeleteFile removed
            // the file.
            Assert.Contains(Directory.GetFiles(Player.Dir, "*.player"), f => Path.GetFileName(f) == "Bob.player");

            hero.DeleteFile();

            Assert.DoesNotContain(Directory.GetFiles(Player.Dir, "*.player"), f => Path.GetFileName(f) == "Bob.player");
        }
    }
}
