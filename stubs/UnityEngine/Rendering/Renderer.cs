// Stand-in for UnityEngine.Renderer, MeshRenderer, SkinnedMeshRenderer, Mesh and MeshFilter (not
// Unity's code): they hold their values; nothing is drawn. Reading material(s) gives the renderer
// its own copies, as in Unity.
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        bool m_Enabled = true;
        Material[] m_Materials = new Material[0];
        [NonSerialized] Material[] m_Instances;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set
            {
                Material[] list = m_Materials.Length > 0 ? (Material[])m_Materials.Clone() : new Material[1];
                list[0] = value;
                sharedMaterials = list;
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])m_Materials.Clone(); }
            set
            {
                m_Materials = value != null ? (Material[])value.Clone() : new Material[0];
                m_Instances = null;
            }
        }

        public Material material
        {
            get { return materials.Length > 0 ? m_Materials[0] : null; }
            set { sharedMaterial = value; }
        }

        // The renderer's own copies of its shared materials, made on first read; the copies become
        // the shared ones. As in Unity the array returned is a copy: a slot changes only when the
        // array is set back.
        public Material[] materials
        {
            get
            {
                if (!ReferenceEquals(m_Instances, m_Materials))
                {
                    m_Instances = new Material[m_Materials.Length];
                    for (int i = 0; i < m_Materials.Length; i++)
                    {
                        Material shared = m_Materials[i];
                        m_Instances[i] = shared != null ? new Material(shared) { name = shared.name + " (Instance)" } : null;
                    }
                    m_Materials = m_Instances;
                }
                return (Material[])m_Instances.Clone();
            }
            set { sharedMaterials = value; }
        }

        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);

        internal Bounds WorldBounds(Bounds local)
        {
            Bounds b = new Bounds(transform.TransformPoint(local.center), Vector3.zero);
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = new Vector3((i & 1) == 0 ? local.min.x : local.max.x, (i & 2) == 0 ? local.min.y : local.max.y, (i & 4) == 0 ? local.min.z : local.max.z);
                b.Encapsulate(transform.TransformPoint(corner));
            }
            return b;
        }
    }

    public class MeshRenderer : Renderer
    {
        public override Bounds bounds
        {
            get
            {
                MeshFilter filter = GetComponent<MeshFilter>();
                return filter != null && filter.sharedMesh != null ? WorldBounds(filter.sharedMesh.bounds) : base.bounds;
            }
        }
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
        public bool updateWhenOffscreen;

        public override Bounds bounds => sharedMesh != null ? WorldBounds(sharedMesh.bounds) : base.bounds;
    }

    public sealed class Mesh : Object
    {
        public Bounds bounds;

        // A mesh named after a primitive (as GameObject.CreatePrimitive names its meshes) gets that
        // primitive's bounds.
        internal override void SetName(string value)
        {
            base.SetName(value);
            if (bounds.size != Vector3.zero) return;
            switch (value)
            {
                case "Sphere": case "Cube": bounds = new Bounds(Vector3.zero, Vector3.one); break;
                case "Capsule": case "Cylinder": bounds = new Bounds(Vector3.zero, new Vector3(1f, 2f, 1f)); break;
                case "Plane": bounds = new Bounds(Vector3.zero, new Vector3(10f, 0f, 10f)); break;
                case "Quad": bounds = new Bounds(Vector3.zero, new Vector3(1f, 1f, 0f)); break;
            }
        }
    }

    public sealed class MeshFilter : Component
    {
        public Mesh sharedMesh;

        public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
    }
}
