// Stand-in for Cinemachine (Unity's camera package): the enabled FreeLook camera places Camera.main
// 3 m behind its Follow point, turned by the X axis (yaw) and the Y axis (pitch); no impulse shakes anything.
using UnityEngine;

namespace Cinemachine
{
    public struct AxisState
    {
        public float Value;
    }

    public class CinemachineFreeLook : MonoBehaviour
    {
        public Transform Follow;
        public Transform LookAt;
        public AxisState m_XAxis;
        public AxisState m_YAxis = new AxisState { Value = 0.5f };

        void LateUpdate()
        {
            m_YAxis.Value = Mathf.Clamp(m_YAxis.Value, 0, 1);
            if (Follow == null) return;
            var cam = Camera.main.transform;
            cam.rotation = Quaternion.Euler((m_YAxis.Value - 0.5f) * 60, m_XAxis.Value, 0);
            cam.position = Follow.position - cam.forward * 3;
        }
    }

    public class CinemachineImpulseSource : MonoBehaviour
    {
        public void GenerateImpulse(Vector3 velocity)
        {
        }
    }
}
