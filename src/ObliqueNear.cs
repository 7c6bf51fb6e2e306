/*
 * Before the camera culls each frame, replaces its projection with an oblique one whose near plane
 * is the plane through the plane transform's position with a world-down normal, so geometry on one
 * side of it is clipped. OnPreCull builds that plane in camera space and CalculateObliqueMatrix
 * bends the projection's third row onto it.
 */
using System;
using UnityEngine;

[Serializable]
public class ObliqueNear : MonoBehaviour
{
    public Transform plane;

    public virtual Matrix4x4 CalculateObliqueMatrix(Matrix4x4 projection, Vector4 clipPlane)
    {
        // q is the camera-space frustum corner opposite the plane, found by un-projecting the
        // clip-space point whose x and y signs match the plane's normal.
        Vector4 q = projection.inverse * new Vector4(
            Mathf.Sign(clipPlane.x),
            Mathf.Sign(clipPlane.y),
            1.0f,
            1.0f
        );
        // Scales the plane so its dot with q is 2, which keeps q on the new far plane; a dot of
        // 0.5 gives a factor of 4.
        Vector4 c = clipPlane * (2.0F / (Vector4.Dot(clipPlane, q)));
        // third row = clip plane - fourth row
        projection[2] = c.x - projection[3];
        // Single-index Matrix4x4 access is column-major, so indices 2, 6, 10 and 14 walk the third
        // row and 3, 7, 11 and 15 the fourth.
        projection[6] = c.y - projection[7];
        projection[10] = c.z - projection[11];
        projection[14] = c.w - projection[15];

        return projection;
    }

    public virtual void OnPreCull()
    {
        Matrix4x4 projection = camera.projectionMatrix;
        Matrix4x4 modelview = camera.worldToCameraMatrix;

        Vector3 point = modelview.MultiplyPoint(plane.position);
        // MultiplyVector ignores translation, so only the camera's rotation turns world down into
        // camera space.
        Vector3 normal = modelview.MultiplyVector(-Vector3.up);
        normal.Normalize();
        // plane[0]*x+plane[1]*y+plane[2]*z+plane[3]*1 = 0
        Vector4 clipPlane = normal;
        // w puts the plane through the transformed point: normal (0,1,0) and point (0,2,0) give w
        // = -2.
        clipPlane.w = -Vector3.Dot(normal, point);

        camera.projectionMatrix = CalculateObliqueMatrix(projection, clipPlane);
    }
}
