/*
 * Implements a potion effect with ID 200001 that lowers its target's HP by its power.
 */
namespace WelsaLia.Engine
{
    public sealed class VenomEffect: PotionEffect
    {
        public override int ID
        {
            get { return 200001; }
        }
        protected override void EffectActions()
        {
            _target.HP -= _power;
        }
    }
}
