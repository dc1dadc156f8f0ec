/*
 * Checks each frame whether the object's particle system has finished and then calls Done once,
 * which raises ParticleSystemDone. Subclasses override Done to act at that point, as
 * ParticleSystemCleaner does.
 */
using UnityEngine;
using UnityEngine.Events;

namespace EduUtils.Events
{
    /// <summary>
    /// Raises ParticleSystemDone once, when this object's particle system has finished.
    /// </summary>
    public class ParticleSystemEvent : MonoBehaviour
    {
        public event UnityAction<ParticleSystemEvent> ParticleSystemDone;

        private ParticleSystem particles;
        private bool done;

        void Start()
        {
            particles = GetComponent<ParticleSystem>();
        }

        void Update()
        {
            // With no ParticleSystem on the object this fires on the first frame, and done keeps
            // it from firing twice.
            if (!done && (particles == null || !particles.IsAlive()))
            {
                done = true;
                Done();
            }
        }

        protected virtual void Done()
        {
            ParticleSystemDone?.Invoke(this);
        }
    }
}
