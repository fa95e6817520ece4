/*
 * Arranges the children on a circle of the given radius in local space when run from the context
 * menu, with angle 0 pointing straight up and angles increasing clockwise.
 */
using UnityEngine;

public class CircleLayoutGroup : MonoBehaviour 
{
	[Range(0f, 360f)]
	public float startingAngle = 0;
	public float radius = 0;
	[Range(1, 255)]
	public byte childCount = 1;

	[ContextMenu("ResetChildPosition")]
	public void ResetChildPosition()
	{
		int childCount = this.transform.childCount;
		for (int i = 0;i < childCount; i++)
		{
			// this.childCount is the slot field, not the local count; with 4 slots, children sit
			// at 90-degree steps and a fifth child wraps back to slot 0.
			int childIndex = i % this.childCount;
			float angle = startingAngle + (360f / this.childCount) * childIndex;
			Vector3 pos = GetPos(radius, angle);
			this.transform.GetChild(i).localPosition = pos;
		}
	}

	private Vector3 GetPos(float radius, float angle)
	{
		var radians = (angle / 180f) * Mathf.PI;
		return new Vector3(radius * Mathf.Sin(radians), radius * Mathf.Cos(radians), 0f);
	}
}
