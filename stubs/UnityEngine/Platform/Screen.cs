// Stand-in for UnityEngine.Screen (not Unity's code): a 720 x 1280 portrait screen unless the host
// sets another size (SetResolution) or safe area (SetSafeArea).
namespace UnityEngine
{
    public static class Screen
    {
        const int DefaultWidth = 720, DefaultHeight = 1280;

        static int screenWidth = DefaultWidth, screenHeight = DefaultHeight;
        static Rect? safe;

        static Screen()
        {
            Engine.Resetting += () =>
            {
                screenWidth = DefaultWidth;
                screenHeight = DefaultHeight;
                safe = null;
            };
        }

        public static int width => screenWidth;
        public static int height => screenHeight;

        // The safe area is the whole screen unless the host sets one.
        public static Rect safeArea => safe ?? new Rect(0f, 0f, screenWidth, screenHeight);

        // A set safe area scales with the screen, as the device's does when the resolution changes.
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            if (safe.HasValue && screenWidth > 0 && screenHeight > 0)
            {
                Rect r = safe.Value;
                float sx = (float)width / screenWidth, sy = (float)height / screenHeight;
                safe = new Rect(r.x * sx, r.y * sy, r.width * sx, r.height * sy);
            }
            screenWidth = width;
            screenHeight = height;
        }

        // Host: the device's safe area in pixels, or null for the whole screen.
        public static void SetSafeArea(Rect? area) { safe = area; }
    }
}
