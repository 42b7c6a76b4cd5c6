// Stand-in for the EasyRoads3D v3 package (not available here): a road marker and the road object
// it belongs to, as plain data. MarkerScript is global, as its callers use it without the namespace.
using UnityEngine;

public class MarkerScript : MonoBehaviour
{
    public EasyRoads3Dv3.RoadObjectScript objectScript;
}

namespace EasyRoads3Dv3
{
    public class RoadObjectScript : MonoBehaviour
    {
        public int materialType;
        public float surfaceOpacity;
    }
}
