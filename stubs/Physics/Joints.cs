// Stand-in for Unity's joints (engine not available here): the settings the scripts make, as data;
// no constraint is solved.
namespace UnityEngine
{
    public enum ConfigurableJointMotion { Locked, Limited, Free }

    /// <summary>
    /// Unity's JointDrive also carries maximumForce; this one holds only the spring and damper.
    /// </summary>
    public struct JointDrive
    {
        public float positionSpring;
        public float positionDamper;
    }

    public struct SoftJointLimit
    {
        public float limit;
    }

    [RequireComponent(typeof(Rigidbody))]
    public class Joint : Component
    {
        public Rigidbody connectedBody;
        public Vector3 anchor;
        public Vector3 axis = Vector3.right;
        public Vector3 connectedAnchor;
        public bool autoConfigureConnectedAnchor = true;
        public bool enablePreprocessing = true;
    }

    public class ConfigurableJoint : Joint
    {
        public Vector3 secondaryAxis = Vector3.up;
        public ConfigurableJointMotion xMotion = ConfigurableJointMotion.Free, yMotion = ConfigurableJointMotion.Free,
            zMotion = ConfigurableJointMotion.Free;
        public ConfigurableJointMotion angularXMotion = ConfigurableJointMotion.Free,
            angularYMotion = ConfigurableJointMotion.Free, angularZMotion = ConfigurableJointMotion.Free;
        public JointDrive yDrive;
        public SoftJointLimit lowAngularXLimit, highAngularXLimit, angularYLimit, angularZLimit;
    }
}
