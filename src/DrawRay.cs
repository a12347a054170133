/*
 * Shows a red line in the Scene view along the object's forward axis, m_Distance long.
 */
using UnityEngine;

[ExecuteInEditMode]
public class DrawRay : MonoBehaviour
{
    public float m_Distance = 10;


    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawRay(transform.position, transform.forward * m_Distance);
    }
}
