/*
 * Picks, from an array of view angles, the one reached first when turning from a current angle in
 * one fixed direction, comparing only each view's x component. Both public entry points share one
 * search loop and differ only in the delta function passed to it.
 */
using UnityEngine;

namespace GameUtil
{
    /// <summary>
    /// 가까운 화면 보임 탐색
    /// </summary>
    public class ClosestViewFinder
    {
        private delegate float GetAngleDelta(float current, float target);

        private static float GetCWAngleDelta(float current, float target)
        {
            float delta = Mathf.DeltaAngle(current, target);

            // A zero or negative delta is wrapped by a full turn, so a target at the current angle
            // counts as 360 away. For example, current 10 and target 350 give a DeltaAngle of -20,
            // which becomes 340.
            if (delta <= 0) { delta += 360f; }

            return Mathf.Abs(delta);
        }

        private static float GetCCWAngleDelta(float current, float target)
        {
            float delta = Mathf.DeltaAngle(current, target);

            // This mirrors the clockwise case: a zero or positive delta is shifted negative. For
            // example, current 10 and target 30 give 20, then -340, reported as 340.
            if (delta >= 0) { delta -= 360f; }

            return Mathf.Abs(delta);
        }

        private static Vector3 FindClosestView(float current, Vector3[] views, GetAngleDelta func)
        {
            // An empty array throws here. Ties keep the earlier entry, because only a strictly
            // smaller delta replaces the result.
            Vector3 result = views[0];

            for (int i = 0; i < views.Length; i++)
            {
                float resultDelta = func(current, result.x);
                float currentDelta = func(current, views[i].x);
                if (resultDelta > currentDelta)
                {
                    result = views[i];
                }
            }

            return result;
        }

        public static Vector3 FindLeftClosestView(float current, Vector3[] views)
        {
            return FindClosestView(current, views, GetCWAngleDelta);
        }

        public static Vector3 FindRightClosestView(float current, Vector3[] views)
        {
            return FindClosestView(current, views, GetCCWAngleDelta);
        }
    }
}
