/*
 * Fades a UI image toward a static alpha target and shows a restart button once any script raises
 * the static restart flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class Fader : MonoBehaviour
{
    public Image m_Image;
    public static float m_Visible;
    public static bool m_Restart;


    public GameObject m_RestartButton;

    // Use this for initialization
    void Start ()
    {
        m_Visible = 0f;
    }

    public static void SetVisible(float value)
    {
        m_Visible = value;
    }

    public static void ShowRestart()
    {
        m_Restart = true;
    }
	
	// Update is called once per frame
	void Update ()
    {
        // Alpha moves at most Time.deltaTime per frame, so fading from 0 to 1 takes about one
        // second.
        m_Image.color = new Color(m_Image.color.r, m_Image.color.g, m_Image.color.b, Mathf.MoveTowards(m_Image.color.a, m_Visible, Time.deltaTime));
        if(m_Restart && !m_RestartButton.activeSelf)
        {
            m_Visible = 0.5f;
            m_RestartButton.SetActive(true);
        }
    }

    public void Restart()
    {
        Application.LoadLevel(0);
        // Static fields survive the scene load, so they are reset here.
        m_Restart = false;
        m_Visible = 1f;
    }
}
