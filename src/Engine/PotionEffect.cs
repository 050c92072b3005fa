using System;
using System.Collections.Generic;
using WelsaLia.Engine.Battles;
using System.ComponentModel;
using System.Windows.Threading;
using System.Windows;

namespace WelsaLia.Engine
{
    public abstract class PotionEffect : INotifyPropertyChanged
    {
        protected DispatcherTimer timer; // Таймер дейстия эффекта
        protected BattleObject _target; // На кого накладывается эффект
        protected double _duration; // Длительность эффекта
        protected double _power; // Протек эффекта (например, сколько хп восстанавливается за 1 сек)
        protected double _currentTime; // Текущее время активного эффекта 

        #region IDs

        public abstract int ID { get; }

        #endregion

        #region Timer & Actions

        protected abstract void EffectActions(); // Эффекты (вызывается таймером)
        /// <summary>
        /// Runs once a second; CurrentTime counts milliseconds, so Duration must be given in
        /// milliseconds too.
        /// </summary>
        private void TimerTick(object sender, EventArgs e) // События таймера
        {
            CurrentTime += 1000;
            EffectActions();

            if (CurrentTime >= _duration)
                Deactivate();
        }

        #endregion

        #region Events

        public event PropertyChangedEventHandler PropertyChanged; // Здесь происходит привязка к интерфейсу

        #endregion

        #region Simple Properties

        public double CurrentTime
        {
            get { return _currentTime; }
            set { _currentTime = value; 
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("CurrentTime"));
                }
            }
        }

        /// <summary>
        /// Builds new instances on every read; GetFromID therefore returns a fresh effect not
        /// shared with other callers.
        /// </summary>
        public static PotionEffect[] AllEffects // Все эффекты
        {
            get
            {
                return new PotionEffect[]
                {
                    new RegenerationEffect(),
                    new VenomEffect()
                };
            }

        }

        public string Icon { get { return "/Engine/EffectsIcons/" + ID + ".ico"; } }

        #endregion

        #region Public

        /// <summary>
        /// Keeps at most one effect per ID on the target, since equality is by ID: an active one of
        /// the same kind is deactivated first, which stops its timer and takes it off the target,
        /// and this instance is added in its place.
        /// </summary>
        public void Activate(BattleObject Target, double Duration, double Power)
        {
            if (!CanActivate()) return; // Запретить активировать, например, чтобы не было два одинаковых эффекта
            
            
            int active = Target.Effects.IndexOf(this);
            if (active >= 0) Target.Effects[active].Deactivate();
            Target.Effects.Add(this);

            _target = Target;
            _duration = Duration;
            _power = Power;


            _Activate(); // Вызов виртуального метода

            // A DispatcherTimer ticks on the thread that created it, so Activate is expected on
            // the UI thread.
            timer = new DispatcherTimer();
            timer.Interval = TimeSpan.FromMilliseconds(1000); // 1 секунда
            timer.Tick += TimerTick;
            timer.Start();
        }

        public void Deactivate()
        {
            // Only valid after Activate; before it timer and _target are null.
            timer.Stop();
            _Deactivate();

            _target.Effects.Remove(this);
        }

        #endregion

        #region Overriddes

        public static PotionEffect GetFromID(int id)
        {
            for (int i = 0; i < AllEffects.Length; i++)
            {
                if (AllEffects[i].ID == id) return AllEffects[i];
            }
            return null;
        }

        protected virtual void _Activate() { }
        protected virtual void _Deactivate() { }
        public virtual bool CanActivate() { return true; }

        public override int GetHashCode()
        {
            return ID.GetHashCode();
        }

        /// <summary>
        /// Effects are equal when their IDs match, whatever their state.
        /// </summary>
        public override bool Equals(object obj)
        {
            var e = obj as PotionEffect;

            return (object)e != null && e.ID == ID;
        }

        #endregion

        public static bool operator ==(PotionEffect effect1, PotionEffect effect2)
        {
            // A null left side is never equal, even to null.
            return (object)effect1 != null && effect1.Equals(effect2);
        }

        public static bool operator !=(PotionEffect effect1, PotionEffect effect2)
        {
            return !(effect1 == effect2);
        }

        #region Protected

        #region Constructors

        protected PotionEffect() { }

        #endregion

        #endregion
    }
}
