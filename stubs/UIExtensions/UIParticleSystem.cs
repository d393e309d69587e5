// Stand-in for Unity UI Extensions' UIParticleSystem (UnityEngine.UI.Extensions), not its code: nothing is emitted or drawn.
namespace UnityEngine.UI.Extensions
{
    public class UIParticleSystem : MonoBehaviour
    {
        public void StartParticleEmission() { }

        public void PauseParticleEmission() { }
    }
}
