/*
 * Keeps the camera on the midpoint of two player transforms, and pushes it further out along
 * m_Offset as the players spread apart.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public Transform m_Player1;
    public Transform m_Player2;

    public Vector3 m_Offset;
    public Vector3 m_MidPoint;

    public float max;
    public float min;
    
    public float x;
    public float  clampMin;
    public float clampMax;

    private Vector3 m_CurrentOffset;

    void Start()
    {
        
    }

    private void CalcMidPoint()
    {
        m_MidPoint = (m_Player1.position + m_Player2.position) / 2;
    }

    private void CalcDistance()
    {
        x = Vector3.Distance(m_Player1.position, m_Player2.position);

        // Example: players 4 apart with max 2 and min 1 give x = 8. The value is clamped to
        // [clampMin, clampMax], and the offset becomes m_Offset scaled by x + 0.15.
        x = x * max/min;

        x = Mathf.Clamp(x, clampMin, clampMax);

        m_CurrentOffset = m_Offset * ( x +0.15f);
    }

    void Update()
    {
        CalcMidPoint();
        CalcDistance();

        transform.position = m_MidPoint + m_CurrentOffset;
    }
}
