/*
 * Draws editor gizmo lines that join this object's children in hierarchy order, so n children give
 * n - 1 segments.
 */
using System.Collections.Generic;
using UnityEngine;

public class DrawGizmosLines : MonoBehaviour
{
    private List<Transform> m_Lines;
    public Color m_Color = Color.white;

    private void InitArray()
    {
        m_Lines = new List<Transform>();
        foreach (Transform child in transform)
        {
            m_Lines.Add(child);
        }
    }

    void OnDrawGizmos()
    {
        // The child list is cached on the first draw, so children added or reordered later are not
        // picked up while the list exists.
        if (m_Lines == null)
        {
            InitArray();
        }

        Gizmos.color = m_Color;

        for (int i = 0; i < m_Lines.Count - 1; i++)
        {
            Gizmos.DrawLine(m_Lines[i].position, m_Lines[i + 1].position);
        } 
    }
}
