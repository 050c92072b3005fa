/*
 * Builds the player's combatant from the equipped weapon and the player's battle stats, so Init
 * needs CurrentWeapon already set. Damage combines the base value, the weapon and, for shooter
 * weapons, the selected ammo. Shooting spends RequiredAmmoCount from the selected ammo entry.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Serialization;
using WelsaLia.Translate;

namespace WelsaLia.Engine.Battles
{
    public sealed class BattlePlayer : BattleObject
    {
        private double _dmg;
        public int CurrentAmmo { get; set; }
        public Weapon CurrentWeapon { get; set; }
        public ObservableCollection<Ammo> Ammunition { get; set; }
        public override double Damage
        {
            get
            {
                // For a shooter weapon with weapon damage 5, ammo damage 3 and base 2, Damage
                // reads 10; other weapon classes ignore ammo.
                return _dmg + CurrentWeapon.Damage + (CurrentWeapon.WeaponClass == GameClasses.Shooter ? Ammunition[CurrentAmmo].Damage : 0);
            }
            set
            {
                _dmg = value; 
            }
        }
        protected override bool CanShoot
        {
            get
            {
                if (Ammunition.Count <= 0)
                {
                    return false;
                }
                else
                {
                    // An out-of-range selection is reset to the first ammo before the count check.
                    if (CurrentAmmo < 0 || CurrentAmmo >= Ammunition.Count)
                        CurrentAmmo = 0;
                    return Ammunition[CurrentAmmo].Count >= RequiredAmmoCount;
                }
            }
        }
        protected override PotionEffectInfo[] EffectsOnAttack
        {
            get 
            { 
                return null; 
            }
        }

        public override void Init()
        {
            Player player = CurrentGame.player;

            Interval = CurrentWeapon.Interval;
            ManaCount = CurrentWeapon.ManaCount;
            GameClass = CurrentWeapon.WeaponClass;
            RequiredAmmoCount = CurrentWeapon.AmmoCount;
            // A weapon of the player's own class doubles its critical chance, so 15 becomes 30.
            CriticalChance = CurrentWeapon.WeaponClass == player.PlayerClass ?
                (byte)(CurrentWeapon.CriticalChance * 2) : 
                CurrentWeapon.CriticalChance;

            Ammunition = new ObservableCollection<Ammo>();
            // Only ammo whose WeaponsID lists this weapon's ID is offered.
            foreach (Ammo ammo in player.Ammunition)
            {
                if (Array.IndexOf<int>(ammo.WeaponsID, CurrentWeapon.ID) != -1)
                    Ammunition.Add(ammo);
            }

            Damage = player.BattleInfo.Damage;
            ManaRegenerationPower = player.BattleInfo.ManaRegenerationPower;
            RegenerationPower = player.BattleInfo.HPRegenerationPower;
            MaxHP = player.BattleInfo.MaxHP;
            MaxMana = player.BattleInfo.MaxMana;
            BadChance = player.BattleInfo.BadChance;

            // A weapon of another class doubles BadChance and ManaCount and zeroes the base
            // damage; weapon and ammo damage still count through the Damage getter.
            if (player.PlayerClass != CurrentWeapon.WeaponClass)
            {
                BadChance *= 2;
                Damage = 0;
                ManaCount *= 2;
            }

            // HP and mana are filled only after MaxHP and MaxMana are set, because both setters
            // cap against those maxima.
            HP = MaxHP;
            CurrentMana = MaxMana;
            BeginRegeneration();
        }

        protected override void Shoot()
        {
            Ammo ammo = Ammunition[CurrentAmmo];
            ammo.Count -= RequiredAmmoCount;
        }
    }
}
