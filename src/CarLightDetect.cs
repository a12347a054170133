/*
 * Builds the same 21 detection rays as LightDetect. Every ray but the last is pitched 17 degrees
 * about local x and fanned only sideways by the cosine term, so the rays lie on a tilted arc.
 */
using UnityEngine;

public class CarLightDetect : LightDetect
{
    protected override void CreateNewRay(float rayAngleMultiplier, int rayIndex)
    {
        GameObject ray = new GameObject();

        if (rayIndex < 10)
        {
            rayAngleMultiplier /= 2;
        }

        ray.transform.SetParent(transform);
        // Ray 20 gets no rotation, so it points straight along the parent's forward without the
        // tilt.
        if (rayIndex == 20)
        {
            ray.transform.localEulerAngles = Vector3.zero;
        }
        else
        {
            ray.transform.localEulerAngles = new Vector3(17, Mathf.Cos(360 / rayCount * rayIndex) * rayAngleMultiplier);
        }
        ray.AddComponent<DrawRay>().m_Distance = spotlightRange;
        ray.transform.localPosition = Vector3.zero;
        rays.Add(ray);
    }

}
