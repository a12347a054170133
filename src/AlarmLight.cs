/*
 * Turns the light on only while the global alarm is active, and meanwhile spins it about its local
 * up axis at m_Speed degrees per second.
 */
using UnityEngine;

public class AlarmLight : MonoBehaviour
{
    Light m_Light;

    public float m_Speed = 15;

    void Start()
    {
        m_Light = GetComponent<Light>();
    }

    void Update()
    {
        m_Light.enabled = GlobalAlarm.isAlarmActive;

        if (GlobalAlarm.isAlarmActive)
        {
            transform.Rotate(Vector3.up, Time.deltaTime * m_Speed);
        }
    }
}
