/*
 * Restores health: on each one-second tick of the base timer it adds the stored power to the
 * target's HP.
 */
namespace WelsaLia.Engine
{
    public sealed class RegenerationEffect : PotionEffect
    {
        public override int ID // Можно переопределять виртуальный метод
        {
            get { return 200000; }
        }

        protected override void EffectActions()
        {
            _target.HP += _power;
        }
    }
}
