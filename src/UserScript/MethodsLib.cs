/*
 * Builds direction vectors from one Euler angle of a transform and a distance, using the same
 * formulas as the matching methods in MyLib.Rotation. The two Y versions give the horizontal
 * forward and left for the yaw, which MyLib.Camera.Manip3D uses for WASD movement.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;


namespace UserScript
{
    public class MethodsLib
    {
        static public Vector3 getVectorBehindRotationX(Transform transformOfTarget, float distance)
        {
            // Uses the X angle but builds the vector in the XY plane: (sin x, cos x, 0) times
            // distance.
            return Mathf.Cos(Mathf.Deg2Rad * transformOfTarget.transform.eulerAngles.x) * Vector3.up *distance + Mathf.Sin(Mathf.Deg2Rad * transformOfTarget.transform.eulerAngles.x) * Vector3.right * distance;

        }
        /// <summary>
        /// Gives (sin y, 0, cos y) times distance. Yaw 90 with distance 2 gives about (2, 0, 0),
        /// and a negative distance points behind.
        /// </summary>
        static public Vector3 getVectorBehindRotationY(Transform transformOfTarget, float distance)
        {
            return Mathf.Cos(Mathf.Deg2Rad * transformOfTarget.transform.eulerAngles.y) * Vector3.forward * distance + Mathf.Sin(Mathf.Deg2Rad * transformOfTarget.transform.eulerAngles.y) * Vector3.right * distance;

        }
        static public Vector3 getVectorBehindRotationZ(Transform transformOfTarget, float distance)
        {
            return Mathf.Cos(Mathf.Deg2Rad * transformOfTarget.transform.eulerAngles.z) * Vector3.up *distance + Mathf.Sin(Mathf.Deg2Rad * transformOfTarget.transform.eulerAngles.z) * Vector3.right * distance;


        }
        /// <summary>
        /// Gives (-cos y, 0, sin y) times distance, the left of that yaw; yaw 0 gives (-distance,
        /// 0, 0).
        /// </summary>
        static public Vector3 getVectorLeftRotationY(Transform transformOfTarget, float distance)
        {
            return Mathf.Cos(Mathf.Deg2Rad * transformOfTarget.transform.eulerAngles.y) * Vector3.left * distance + -(Mathf.Sin(Mathf.Deg2Rad * transformOfTarget.transform.eulerAngles.y)) * Vector3.back * distance;

        }
    }
}
