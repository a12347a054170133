using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The host's part: loads the level, then reads standard input to its end, a line at a time, and
/// prints what happens (see README.md for the input words).
/// </summary>
public static class Program
{
    const float Frame = 1 / 60f;
    static float s_Time;

    public static void Main()
    {
        // The invariant culture makes "0.5" parse, and makes output print with a point, on any
        // machine.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Level.Load();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            bool ran = false;
            foreach (string word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            {
                int equals = word.IndexOf('=');
                // "name=value" sets an input. Requiring equals > 0 sends a word with no name, such
                // as "=1", to the error line. A value that does not parse goes there too.
                if (equals > 0 && float.TryParse(word.Substring(equals + 1), out float value))
                {
                    Input.Set(word.Substring(0, equals), value);
                }
                else if (int.TryParse(word, out int frames) && frames >= 0)
                {
                    for (int i = 0; i < frames; i++, s_Time += Frame)
                    {
                        Engine.Step(Frame);
                    }
                    ran = true;
                }
                else if (word == "restart")
                {
                    Restart();
                }
                else if (word == "gizmos")
                {
                    foreach (var (from, to, color) in Engine.DrawGizmos())
                    {
                        Console.WriteLine($"gizmo {F(from)} -> {F(to)} colour {color.r:F1},{color.g:F1},{color.b:F1}");
                    }
                }
                else
                {
                    Console.WriteLine("error: unknown input " + word);
                }
            }
            // There is one status line per input line, printed after all its words. It appears
            // only if the line held a frame count.
            if (ran)
            {
                Status();
            }
        }
    }

    /// <summary>
    /// Clicks the restart button: like Unity's button, only while it shows.
    /// </summary>
    static void Restart()
    {
        Fader fader = One<Fader>();
        if (fader.m_RestartButton.activeSelf)
        {
            fader.Restart();
        }
        else
        {
            Console.WriteLine("the restart button is hidden");
        }
    }

    static void Status()
    {
        EnemyMovement guard = One<EnemyMovement>();
        FenceCut fence = One<FenceCut>();
        Fader fader = One<Fader>();
        Console.WriteLine($"t={s_Time:F2} | {Player("Player1")} | {Player("Player2")}"
            + $" | guard {F(guard.transform.position)} {(guard.m_IsDistracted ? "distracted" : "patrol")}"
            + $" | searchlight {One<LightRotation>().transform.eulerAngles.y:F0}"
            + $" | alarm {OnOff(GlobalAlarm.isAlarmActive)} lamp {OnOff(One<AlarmLight>().GetComponent<Light>().enabled)} anim {One<AnimatorStopOnAlarm>().m_Animator.speed}"
            + $" | planted {YesNo(Bomb.m_Planted)} | fence {(fence.GetComponent<MeshFilter>().mesh == fence.m_Mesh ? "cut" : "whole")}"
            + $" | fade {fader.m_Image.color.a:F2} restart {(fader.m_RestartButton.activeSelf ? "shows" : "hidden")}"
            + $" | camera {F(Camera.main.transform.position)} | explosion {YesNo(One<FinishTrigger>().m_Explosion.activeSelf)}");
    }

    static string Player(string name)
    {
        PlayerController p = GameObject.Find(name).GetComponent<PlayerController>();
        return $"{p.m_Player} {F(p.transform.position)} {p.playerState} {(p.m_Item ? p.m_Item.name : "-")}";
    }

    /// <summary>
    /// This returns the first active T in creation order. It throws IndexOutOfRangeException when
    /// there is none.
    /// </summary>
    static T One<T>() where T : Component => UnityEngine.Object.FindObjectsOfType<T>()[0];
    static string F(Vector3 v) => $"{v.x:F2},{v.y:F2},{v.z:F2}";
    static string OnOff(bool on) => on ? "on" : "off";
    static string YesNo(bool yes) => yes ? "yes" : "no";
}
