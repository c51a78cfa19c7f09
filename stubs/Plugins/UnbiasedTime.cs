// Stand-in for the UnbiasedTime plug-in (a clock the player cannot cheat by changing the device's time):
// here it gives the machine's local time.
using System;
using UnityEngine;

public class UnbiasedTime : MonoBehaviour
{
    public DateTime Now() { return DateTime.Now; }
}
