// Stand-in for the Oculus device (OVRInput, OVRManager): no headset or gamepad is attached; the platform
// dialogs print which dialog they would open.
using System;

public static class OVRInput
{
    /// <summary>
    /// Set by the host.
    /// </summary>
    public static bool m_GamepadConnected;

    public static void Update()
    {
    }
}

public static class OVRManager
{
    public static void PlatformUIConfirmQuit()
    {
        Console.WriteLine("[platform] confirm quit dialog");
    }

    public static void PlatformUIGlobalMenu()
    {
        Console.WriteLine("[platform] global menu");
    }
}
