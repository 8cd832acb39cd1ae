/*
 * Sends target around a five-point CatmullRom path in four-second laps, forever, turning it to
 * face along the path.
 */
using UnityEngine;
using DG.Tweening;

public class Paths : MonoBehaviour {

    public Transform target;
    public PathType pathType = PathType.CatmullRom;
    public Vector3[] waypoints = new Vector3[5]
	{
		new Vector3 (4.0f, 2, 6),
        new Vector3(8, 6, 14),
        new Vector3(4, 6, 14),
        new Vector3(0, 6, 6),
        new Vector3(-3, 0, 0),
    };

	void Start () 
	{
		// Full 3D movement with path resolution 10; SetOptions(true) closes the path back to its
		// start, and SetLookAt(0.001f) aims the target at a point just ahead on the path.
		Tween myTween = target.DOPath(waypoints, 4, pathType, PathMode.Full3D, 10, null)
		                      .SetOptions(true, AxisConstraint.None, AxisConstraint.None)
		                      .SetLookAt(0.001f);
		// Linear ease keeps speed even, and -1 loops without end.
		myTween.SetEase(Ease.Linear).SetLoops(-1);
	}
}
