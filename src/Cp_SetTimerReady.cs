/*
 * Holds a phase counter starting at zero and its own Cp_Timer instance.
 */
using UnityEngine;

public class Cp_SetTimerReady
{
    public int phase;
    public Cp_Timer timer = new Cp_Timer();
    public Cp_SetTimerReady()
    {
        phase = 0;
        if (timer == null)
        {
            timer = new Cp_Timer();
        }
    }
}
