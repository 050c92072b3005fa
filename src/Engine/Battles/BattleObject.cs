/*
 * Shared combat state for the player and enemies: HP, mana and energy properties that clamp their
 * values and raise PropertyChanged for binding, plus an Attack routine that computes damage by
 * game class. BeginRegeneration, called from each subclass's Init, starts two dispatcher timers
 * that feed HP, mana and energy over time. Energy reaching Interval both enables CanAttack and
 * calls the OnMaxEnergy hook. HP dropping to zero raises Died once until a subclass resets
 * _enabled. Subclasses supply CanShoot, the effects applied on attack, and the Shoot and Init
 * behaviour.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Windows.Threading;

namespace WelsaLia.Engine.Battles
{
    public abstract class BattleObject : INotifyPropertyChanged
    {
        private EventHandler _died;
        public event EventHandler Died
        {
            add { _died += value; }
            remove { _died -= value; }
        }

        private InfoPopupEventHandler _attacked;
        public event InfoPopupEventHandler Attacked
        {
            add { _attacked += value; }
            remove { _attacked -= value; }
        }

        private PropertyChangedEventHandler _propertyChanged;
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        [XmlIgnore]
        public bool IsDied
        {
            get
            {
                return HP <= 0;
            }
        }

        [XmlIgnore]
        public bool CanAttack
        {
            // Shooters also need CanShoot, and wizards need at least ManaCount mana; every class
            // then needs full energy. For example, a wizard with 8 mana and ManaCount 10 cannot
            // attack even with a full bar.
            get 
            {
                if (GameClass == GameClasses.Shooter)
                {
                    if (CanShoot == false)
                        return false;
                }
                else if (GameClass == GameClasses.Wizard)
                {
                    if (ManaCount > _currentMana)
                        return false;
                }

                return _energy >= Interval;
            }
        }
        [XmlIgnore]
        public int CurrentMana
        {
            get
            {
                return _currentMana;
            }
            set
            {
                // Mana is clamped to 0..MaxMana, so neither regeneration nor spending can push it
                // out of range. With MaxMana 50, setting 60 stores 50 and setting -5 stores 0.
                _currentMana = value > MaxMana ? MaxMana : value;
                if (_currentMana < 0)
                    _currentMana = 0;

                if (_propertyChanged != null)
                    _propertyChanged(this, new PropertyChangedEventArgs("CurrentMana"));
            }
        }
        [XmlIgnore]
        public int RequiredAmmoCount { get; set; }

        protected double _hp;
        protected double _energy;
        protected int _currentMana;
        protected DispatcherTimer timer;
        protected DispatcherTimer waitTimer;

        [XmlIgnore]
        public double Energy
        {
            get 
            {
                return _energy; 
            }
            set 
            {
                _energy = value;
                // Energy is capped at Interval, and OnMaxEnergy runs on every set that reaches the
                // cap, so while energy stays full each 250 ms tick calls it again. Negative values
                // are kept, which lengthens the wait after a bad melee hit.
                if (_energy >= Interval)
                {
                    _energy = Interval;
                    OnMaxEnergy();
                }
                
                if(_propertyChanged != null)
                    _propertyChanged(this, new PropertyChangedEventArgs("Energy"));
            }
        }
        [XmlIgnore]
        public double HP
        {
            get
            {
                return _hp; 
            }
            set
            {
                // HP is capped at MaxHP but not floored, so overkill leaves it negative; IsDied
                // treats any value at or below zero as dead.
                _hp = value > MaxHP ? MaxHP : value;
                if (_propertyChanged != null)
                    _propertyChanged(this, new PropertyChangedEventArgs("HP"));
                // _enabled makes Died fire once per life. It is cleared only when a handler is
                // attached, and Enemie.Init sets it back.
                if (_hp <= 0 && _enabled && _died != null)
                {
		    _enabled = false;
                    _died(this, new EventArgs());
                }
            }
        }
        [XmlIgnore]
        public ObservableCollection<PotionEffect> Effects { get; set; } = new ObservableCollection<PotionEffect>();
        [XmlAttribute]
        public byte BadChance { get; set; }
        [XmlAttribute]
        public byte CriticalChance { get; set; }
        [XmlAttribute]
        public double Protection { get; set; }
        [XmlAttribute]
        public double MaxHP { get; set; }
        [XmlAttribute]
        public virtual double Damage { get; set; }
        [XmlAttribute]
        public double Interval { get; set; }
        [XmlAttribute]
        public double RegenerationPower { get; set; }
        [XmlAttribute]
        public int MaxMana { get; set; }
        [XmlAttribute]
        public int ManaCount { get; set; }
        [XmlAttribute]
        public int ManaRegenerationPower { get; set; }
        [XmlAttribute]
        public GameClasses GameClass { get; set; }

        /// <summary>
        /// Lets CanAttack ask the subclass whether a shooter has enough ammunition.
        /// </summary>
        [XmlIgnore]
        protected abstract bool CanShoot { get; }
        /// <summary>
        /// Effects that a good hit may apply to the target; null means none.
        /// </summary>
        [XmlIgnore]
        protected abstract PotionEffectInfo[] EffectsOnAttack { get; }

        public void Attack(BattleObject Target)
        {
            // The guard re-checks readiness, so callers may invoke Attack at any time; a refused
            // call changes nothing.
            if (CanAttack == false)
                return;

            // The whole energy bar is spent first, which restarts the wait before the next attack.
            Energy = 0;
            // Protection is subtracted flatly and the result floored at 1: Damage 10 against
            // Protection 12 gives -2, which becomes 1.
            double dmg = Damage - Target.Protection;
            if (dmg < 1)
                dmg = 1;

            // One roll through GameEngine.RND with BadChance marks the attack as bad; what a bad
            // attack does depends on the class below.
            bool bad = GameEngine.RND(BadChance);
            if (GameClass == GameClasses.Wizard)
            {
                // A bad spell costs half the mana by integer division (ManaCount 7 spends 3
                // instead of 7), and its damage is unchanged.
                CurrentMana -= (bad) ? ManaCount / 2 : ManaCount;
            }
            else if (GameClass == GameClasses.Shooter)
            {
                // Ammunition is spent even when the shot is bad, and a bad shot deals no damage.
                Shoot();
                if (bad)
                    dmg = 0;
            }
            else if (bad)
            {
                // A bad melee hit halves damage and sets energy to -Interval. With Interval 1000,
                // the bar must climb 2000 points, eight 250 ms ticks, before the next attack.
                dmg /= 2;
                Energy = -Interval;
            }
            else
            {
                // Only a good melee attack can be critical, which doubles the damage.
                if (GameEngine.RND(CriticalChance))
                    dmg *= 2;
            }

            // Effects apply only on a good attack. Each one also needs the attacker's own HP to
            // lie within its MinHP..MaxHP range and its Chance roll to succeed.
            if (EffectsOnAttack != null && bad == false)
            {
                foreach (PotionEffectInfo info in EffectsOnAttack)
                {
                    if (HP >= info.MinHP && HP <= info.MaxHP)
                    {
                        if (GameEngine.RND(info.Chance))
                        {
                            info.GetEffect.Activate(Target, info.Duration, info.Power);
                        }
                    }
                }
            }

            // Damage goes through the HP setter, so the target's capping, notification and Died
            // logic all run.
            Target.HP -= dmg;
            Target.OnAttackActions(dmg, EffectsOnAttack);
        }
        protected virtual void OnAttackActions(double dmg, PotionEffectInfo[] effects)
        {
            if (_attacked != null)
            {
            }
        }
        protected virtual void Shoot()
        {
        }
        protected virtual void OnMaxEnergy()
        {
        }

        public abstract void Init();
        /// <summary>
        /// HP and mana regenerate each second; energy gains 250 every 250 ms, so Interval reads as
        /// milliseconds of wait. The timers of an earlier Init are stopped first.
        /// </summary>
        protected void BeginRegeneration()
        {
            // Without this, a second Init would leave two sets of timers feeding the same object.
            if (timer != null) timer.Stop();
            if (waitTimer != null) waitTimer.Stop();

            timer = new DispatcherTimer();
            timer.Interval = new TimeSpan(0, 0, 1);
            timer.Tick += Regenerate;
            timer.Start();

            waitTimer = new DispatcherTimer();
            waitTimer.Interval = TimeSpan.FromMilliseconds(250);
            waitTimer.Tick += RegenerateEnergy;
            waitTimer.Start();
        }

        void Regenerate(object sender, EventArgs e)
        {
            // Both values go through their setters, so HP stops at MaxHP and mana at MaxMana.
            HP += RegenerationPower;
            CurrentMana += ManaRegenerationPower;
        }
        void RegenerateEnergy(object sender, EventArgs e)
        {
            Energy += 250;
        }

        /// <summary>
        /// Gate for the Died event; stays true until the first death that has a subscribed handler.
        /// </summary>
        protected bool _enabled = true;
    }
}
