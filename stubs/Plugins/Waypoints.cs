// Mr1 waypoint plug-in stand-in: the host registers paths with AddPath.
using System.Collections.Generic;
using UnityEngine;

namespace Mr1
{
    public class PathData
    {
        public List<Vector3> linePoints = new List<Vector3>();
    }

    public class WaypointManager
    {
        public static WaypointManager instance = new WaypointManager();

        readonly Dictionary<string, PathData> paths = new Dictionary<string, PathData>();

        public void AddPath(string name, Vector3[] points) => paths[name] = new PathData { linePoints = new List<Vector3>(points) };

        public PathData GetPathData(string name)
        {
            paths.TryGetValue(name, out PathData p);
            return p;
        }
    }
}
