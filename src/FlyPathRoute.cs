/*
 * Draws in the editor a cubic Bézier curve over the first four control points as spheres sampled
 * every 0.05 of t, plus the two handle lines joining each end point to its inner control point.
 */
using UnityEngine;
public class FlyPathRoute : MonoBehaviour
{
	[SerializeField]
	private Transform[] controlPoints;

	private Vector3 gizmosPosition;

	private void OnDrawGizmos()
	{
		for (float t = 0; t <= 1; t += 0.05f)
		{
			gizmosPosition = (1f - t) * (1f - t) * (1f - t) * controlPoints[0].position +
				3f * (1f - t) * (1f - t) * t * controlPoints[1].position +
				3f * (1f - t) * t * t * controlPoints[2].position +
				t * t * t * controlPoints[3].position;

			Gizmos.DrawSphere(gizmosPosition, 0.25f);
		}

		Gizmos.DrawLine(controlPoints[0].position, controlPoints[1].position);
		Gizmos.DrawLine(controlPoints[2].position, controlPoints[3].position);
	}
}
