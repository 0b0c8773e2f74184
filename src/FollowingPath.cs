using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves its transform along a Mr1 waypoint path, point by point.
/// </summary>
public class FollowingPath : MonoBehaviour
{
    List<Vector3> points;

    public int CurrentIndex { get; private set; }

    /// <summary>
    /// Places the transform on point index of the named path.
    /// </summary>
    public void Init(string pathName, int index)
    {
        points = Mr1.WaypointManager.instance.GetPathData(pathName).linePoints;
        CurrentIndex = index;
        transform.position = points[index];
    }

    public void Move(float speed)
    {
        transform.position = Vector3.MoveTowards(transform.position, points[CurrentIndex + 1], speed * Time.deltaTime);
        if (transform.position == points[CurrentIndex + 1])
        {
            CurrentIndex++;
        }
    }

    public bool IsEndPoint()
    {
        return CurrentIndex >= points.Count - 1;
    }
}
