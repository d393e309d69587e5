// Stand-in for Easy Performant Outline (EPOOutline), not its code: an Outliner on the camera and Outlinables keep their settings; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EPOOutline
{
    public class Outliner : MonoBehaviour
    {
    }

    public class OutlineTarget
    {
        public Renderer Renderer;
        public int SubmeshIndex;

        public OutlineTarget(Renderer renderer, int submesh = 0)
        {
            Renderer = renderer;
            SubmeshIndex = submesh;
        }
    }

    public class Outlinable : MonoBehaviour
    {
        [Serializable]
        public class OutlineProperties
        {
            public Color Color = Color.yellow;
            public float DilateShift = 1f;
            public float BlurShift = 1f;
        }

        [SerializeField] OutlineProperties outlineParameters = new OutlineProperties();
        [SerializeField] List<OutlineTarget> outlineTargets = new List<OutlineTarget>();

        public OutlineProperties OutlineParameters => outlineParameters;
        public List<OutlineTarget> OutlineTargets => outlineTargets;
    }
}
