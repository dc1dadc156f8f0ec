using EduUtils.Events;

namespace EduUtils.Visual
{
    /// <summary>
    /// A particle effect that removes its object once it has finished, after raising
    /// ParticleSystemDone.
    /// </summary>
    public class ParticleSystemCleaner : ParticleSystemEvent
    {
        protected override void Done()
        {
            base.Done();
            Destroy(gameObject);
        }
    }
}
