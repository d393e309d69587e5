// Stand-in for UnityEngine.Gizmos (not Unity's code): nothing is drawn; each call is recorded as a
// line in Gizmos.Drawn, which the host prints with its "gizmos" command and may clear.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public static class Gizmos
    {
        public static readonly List<string> Drawn = new List<string>();
        public static Color color = Color.white;

        static Gizmos()
        {
            Engine.Resetting += () =>
            {
                Drawn.Clear();
                color = Color.white;
            };
        }

        static string F(Vector3 v) { return string.Format(CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00}, {2:0.00})", v.x, v.y, v.z); }
        static string F(float f) { return f.ToString("0.00", CultureInfo.InvariantCulture); }

        public static void DrawLine(Vector3 from, Vector3 to) { Drawn.Add("line " + F(from) + " " + F(to)); }
        public static void DrawSphere(Vector3 center, float radius) { Drawn.Add("sphere " + F(center) + " " + F(radius)); }
    }
}
