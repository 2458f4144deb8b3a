// Stand-in for the Taptic haptics plug-in (the phone's vibration motor): no device here, so each pulse is recorded.
using System.Collections.Generic;

public static class Taptic
{
    /// <summary>Every pulse asked for, in order: "Medium" or "Heavy".</summary>
    public static List<string> pulses = new List<string>();

    public static void Medium()
    {
        pulses.Add("Medium");
    }

    public static void Heavy()
    {
        pulses.Add("Heavy");
    }
}
