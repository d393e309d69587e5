// Stand-in for Unity UI Extensions' UIParticleSystem (UnityEngine.UI.Extensions), not its code: keeps whether it emits; nothing is drawn.
namespace UnityEngine.UI.Extensions
{
    public class UIParticleSystem : MonoBehaviour
    {
        public bool isEmitting { get; private set; }

        public void StartParticleEmission() { isEmitting = true; }

        public void PauseParticleEmission() { isEmitting = false; }

        public void StopParticleEmission() { isEmitting = false; }
    }
}
