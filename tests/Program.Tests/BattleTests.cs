/*
 * Tests the fight rules on enemies read from the shipped Enemies.xml and on a fighter built from a
 * new hero's weapon. In most tests a fighter's Energy is set to its Interval by hand, so the
 * attack goes ahead without waiting. Two tests instead run the WPF dispatcher loop inside a
 * DispatcherFrame until a condition or a timer ends it, so changes that need time can happen
 * before the asserts.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using System.Windows.Threading;
using Xunit;
using WelsaLia.Engine;
using WelsaLia.Engine.Battles;

namespace Program.Tests
{
    public class BattleTests : GameTest
    {
        /// <summary>
        /// An enemy of the shipped Enemies.xml, ready to fight as BattleLocation.StartBattle makes it.
        /// </summary>
        private static Enemie ReadEnemie(int id)
        {
            // The path is relative to the working folder, which GameTest sets to the test output
            // where the data files are copied.
            using (FileStream fs = File.OpenRead("Enemies.xml"))
            {
                // Single throws unless exactly one enemy has the ID, so a missing or repeated ID
                // fails the test here.
                Enemie enemie = ((Enemie[])new XmlSerializer(typeof(Enemie[])).Deserialize(fs)).Single(e => e.ID == id);
                enemie.Init();
                return enemie;
            }
        }

        /// <summary>
        /// The hero's fighter with the hero's weapon, as BattleLocation.Open and StartBattle make it.
        /// </summary>
        private static BattlePlayer Fighter(GameClasses kind)
        {
            Player hero = NewHero("Fighter", kind);
            BattlePlayer fighter = new BattlePlayer();
            // A new hero is expected to own exactly one weapon, or Single throws; its ID picks the
            // weapon the fighter uses.
            fighter.CurrentWeapon = GameItem.GetFromID(hero.Weapons.Single().ID, 1) as Weapon;
            fighter.Init();
            return fighter;
        }

        [Fact]
        public void NoAttackBeforeTheEnergyIsFull()
        {
            BattlePlayer fighter = Fighter(GameClasses.Warrior);
            Enemie wolf = ReadEnemie(500000);
            // This is 250 short of a full Interval, so the attack must be refused and the wolf
            // keeps all its HP.
            fighter.Energy = fighter.Interval - 250;

            fighter.Attack(wolf);

            Assert.Equal(wolf.MaxHP, wolf.HP);
        }

        [Fact]
        public void WizardHitsForDamageLessProtectionAndSpendsMana()
        {
            BattlePlayer fighter = Fighter(GameClasses.Wizard);
            Enemie goblin = ReadEnemie(500002);
            // Energy equal to Interval is enough to attack; after the attack it is expected to be
            // back at 0.
            fighter.Energy = fighter.Interval;

            fighter.Attack(goblin);

            // Bonus damage 1 and staff 2, less protection 1.
            Assert.Equal(goblin.MaxHP - 2, goblin.HP);
            // The wizard's attack is expected to cost 3 mana.
            Assert.Equal(fighter.MaxMana - 3, fighter.CurrentMana);
            Assert.Equal(0, fighter.Energy);
        }

        [Fact]
        public void ShooterSpendsAmmunition()
        {
            BattlePlayer fighter = Fighter(GameClasses.Shooter);
            // Fighter called NewHero, which made that hero current, so this is the hero's single
            // ammo stack that the shot should draw from.
            Ammo pebbles = CurrentGame.player.Ammunition.Single();
            int count = pebbles.Count;
            Enemie goblin = ReadEnemie(500002);
            fighter.Energy = fighter.Interval;

            fighter.Attack(goblin);

            // Bonus damage 1, sling 1 and pebbles 0.5, less protection 1.
            Assert.Equal(goblin.MaxHP - 1.5, goblin.HP);
            // One shot uses up one pebble.
            Assert.Equal(count - 1, pebbles.Count);
        }

        [Fact]
        public void VenomEnemiePoisonsTheHero()
        {
            BattlePlayer fighter = Fighter(GameClasses.Warrior);
            Enemie snake = ReadEnemie(500001);
            // Fixed chances of 0 and 100 take chance out of the hit, so the venom is expected on
            // every run.
            snake.BadChance = 0;
            snake.AttackEffects[0].Chance = 100;

            snake.Energy = snake.Interval;
            snake.Attack(fighter);

            Assert.IsType<VenomEffect>(fighter.Effects.Single());
            // At the moment of the hit only the snake's Damage is taken; the venom has not yet
            // cost any HP.
            Assert.Equal(fighter.MaxHP - snake.Damage, fighter.HP);
        }

        [Fact]
        public void EnemieDrawnAgainGainsEnergyAtOneRate()
        {
            // The same enemy met again in a level is initialised again, as OnEnemieDied does.
            Enemie again = ReadEnemie(500000);
            // This enemy is initialised twice, the first time inside ReadEnemie.
            again.Init();
            Enemie once = ReadEnemie(500000);
            // Both enemies get the same huge Interval, so they differ only in how many times they
            // were initialised.
            again.Interval = once.Interval = double.MaxValue;
            DispatcherFrame frame = new DispatcherFrame();
            // The frame is asked to end as soon as once reaches 2000 energy; the check runs on
            // each property change.
            once.PropertyChanged += (sender, e) => { if (once.Energy >= 2000) frame.Continue = false; };
            // A 30-second guard ends the frame anyway, so a stalled enemy cannot hang the test;
            // the asserts then fail.
            DispatcherTimer guard = new DispatcherTimer { Interval = TimeSpan.FromSeconds(30) };
            guard.Tick += (sender, e) => frame.Continue = false;
            guard.Start();

            // The dispatcher loop runs here until frame.Continue is false, letting the time-driven
            // energy gain take place.
            Dispatcher.PushFrame(frame);

            // The exact value shows the frame ended at the threshold and not through the guard.
            Assert.Equal(2000, once.Energy);
            // The ratio must stay near 1: for example 1900 against 2000 gives 0.95 and passes, but
            // 4000 against 2000 gives 2 and fails.
            Assert.InRange(again.Energy / once.Energy, 0.8, 1.2);
        }

        [Fact]
        public void DiedFiresOnceAndTheBonusIsPaid()
        {
            BattlePlayer fighter = Fighter(GameClasses.Wizard);
            Player hero = CurrentGame.player;
            long money = hero.Money;
            long xp = hero.XP;
            Enemie wolf = ReadEnemie(500000);
            // Six full-energy attacks are expected to kill the wolf, and hits after its death must
            // not raise Died again.
            int died = 0;
            // As BattleLocation.OnEnemieDied pays the bonus.
            wolf.Died += (sender, e) => { died++; wolf.Bonus.Get(); };

            for (int i = 0; i < 6; i++)
            {
                fighter.Energy = fighter.Interval;
                fighter.Attack(wolf);
            }

            Assert.Equal(1, died);
            // The wolf's bonus is expected to pay 5 money.
            Assert.Equal(money + 5, hero.Money);
            // 10 XP, and 1 more when the leather drops.
            Assert.InRange(hero.XP, xp + 10, xp + 11);
        }

        [Fact]
        public void PotionAppliesItsEffectAndIsSpent()
        {
            // A bare Enemie with 10 HP is enough as a potion target, with no data from the file.
            Enemie target = new Enemie { MaxHP = 10, HP = 10 };
            Potion potion = new Potion(600000, 10, false, 5000, 1, 200000) { Count = 2 };

            potion.Activate(target);

            // Activating the potion takes one from the stack of 2.
            Assert.Equal(1, potion.Count);
            Assert.IsType<RegenerationEffect>(target.Effects.Single());
        }

        [Fact]
        public void VenomAppliedAgainReplacesTheActiveOne()
        {
            Enemie target = new Enemie { MaxHP = 10, HP = 10 };
            new VenomEffect().Activate(target, 1000, 1);
            // The second venom is put on the same target while the first one is still active.
            VenomEffect again = new VenomEffect();
            again.Activate(target, 5000, 1);
            DispatcherFrame frame = new DispatcherFrame();
            // Gives the effects 1.5 seconds of dispatcher time to run before the checks.
            DispatcherTimer stop = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(1500) };
            stop.Tick += (sender, e) => frame.Continue = false;
            stop.Start();

            Dispatcher.PushFrame(frame);

            // Only the later venom is left in Effects.
            Assert.Same(again, target.Effects.Single());
            // One point of HP is lost during that time.
            Assert.Equal(9, target.HP);
        }
    }
}
