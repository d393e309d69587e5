// Stand-in for Coffee.UIEffects' UIEffect, not its code: keeps its colour factor (0..1); nothing is drawn.
using UnityEngine;

namespace Coffee.UIEffects
{
    public class UIEffect : MonoBehaviour
    {
        [SerializeField] float m_ColorFactor = 1f;

        public float colorFactor
        {
            get { return m_ColorFactor; }
            set { m_ColorFactor = Mathf.Clamp01(value); }
        }
    }
}
