/*
 * Detects the player with a fixed fan of raycasts tied to a spotlight. Awake takes the ray length
 * from the child Light, Start creates rayCount child objects whose rotations spread the rays, and
 * CheckIfPlayerIsVisible casts along each one. Subclasses reshape the fan through CreateNewRay or
 * add their own Update, and GlobalAlarm polls the check on every instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class LightDetect : MonoBehaviour
{
    protected float spotlightRange;
    protected List<GameObject> rays = new List<GameObject>();
    protected int rayCount = 21;
    public float rayAngleMultiplier = 15;

    public float m_ScaleFactor = 0.75f;

    private void Awake()
    {
        // Example: a light range of 20 with m_ScaleFactor 0.75 gives rays 15 units long.
        spotlightRange = transform.GetComponentInChildren<Light>().range * m_ScaleFactor;
    }

    void Start()
    {
        for(int i = 0; i < rayCount; i++)
        {
            CreateNewRay(rayAngleMultiplier, i);
        }
    }

    protected virtual void CreateNewRay(float rayAngleMultiplier, int rayIndex)
    {
        GameObject ray = new GameObject();

        // Rays 0 to 9 use half the multiplier and form an inner ring, rays 10 to 19 form an outer
        // ring, and ray 20 points straight ahead.
        if(rayIndex < 10)
        {
            rayAngleMultiplier /= 2;
        }

        ray.transform.SetParent(transform);
        if (rayIndex == 20)
        {
            ray.transform.localEulerAngles = Vector3.zero;
        }
        else
        {
            // 360 / rayCount is integer division, 17 for 21 rays, so ray 3 passes 51 to Sin and
            // Cos for its x and y angles.
            ray.transform.localEulerAngles = new Vector3(Mathf.Sin( 360/ rayCount * rayIndex) * rayAngleMultiplier , Mathf.Cos( 360 / rayCount * rayIndex) * rayAngleMultiplier);
        }
        ray.AddComponent<DrawRay>().m_Distance = spotlightRange;

        ray.transform.localPosition = Vector3.zero;
        rays.Add(ray);
    }

    public bool CheckIfPlayerIsVisible()
    { 
        bool playerVisible = false;

        for (int i = 0; i < rays.Count; i++)
        {
            RaycastHit hit;
            // Only the first collider each ray hits counts, so anything between the light and the
            // player blocks detection.
            if (Physics.Raycast(rays[i].transform.position, rays[i].transform.forward, out hit, spotlightRange))
            {
                if (hit.transform == GlobalAlarm.playerTarget)
                {
                    playerVisible = true;
                    break;
                }
            }
        }

        return playerVisible;
    }
}
