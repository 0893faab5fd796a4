// Stand-in for the Standard Assets' camera base class, which PivotBasedCameraRig derives from.
namespace UnityStandardAssets.Cameras
{
    public abstract class AbstractTargetFollower : UnityEngine.MonoBehaviour
    {
    }
}
