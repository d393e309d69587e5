// Stand-in for UnityEngine.Camera (not Unity's code): nothing is drawn, but the projection between
// the world and the screen is a real perspective one from the camera's transform.
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;

        public static Camera main
        {
            get
            {
                foreach (Camera cam in FindObjectsOfType<Camera>())
                {
                    if (cam.enabled && cam.CompareTag("MainCamera")) return cam;
                }
                return null;
            }
        }

        public float aspect => Screen.height > 0 ? (float)Screen.width / Screen.height : 1f;

        // Half the view's size at a distance.
        Vector2 HalfExtent(float distance)
        {
            float halfHeight = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * distance;
            return new Vector2(halfHeight * aspect, halfHeight);
        }

        Vector2 ScreenToNormalized(Vector3 position)
        {
            return new Vector2(position.x / Mathf.Max(1, Screen.width) * 2f - 1f, position.y / Mathf.Max(1, Screen.height) * 2f - 1f);
        }

        /// <summary>
        /// The stub has no viewport rect, so here and in ScreenPointToRay it always maps over the
        /// whole Screen, whereas Unity maps over the camera's pixel rect.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float z = local.z;
            Vector2 half = HalfExtent(Mathf.Abs(z) < 1e-6f ? 1e-6f : z);
            float nx = local.x / half.x, ny = local.y / half.y;
            return new Vector3((nx + 1f) * 0.5f * Screen.width, (ny + 1f) * 0.5f * Screen.height, z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector2 n = ScreenToNormalized(position);
            Quaternion rotation = transform.rotation;
            Vector2 half = HalfExtent(1f);
            Vector3 direction = rotation * new Vector3(n.x * half.x, n.y * half.y, 1f);
            return new Ray(transform.position + direction * nearClipPlane, direction);
        }
    }
}
