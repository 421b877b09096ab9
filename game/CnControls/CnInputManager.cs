/*
 * Keeps a shared map from each axis name to the virtual axes registered under it, in registration
 * order, and answers a name with one of their values; axes must be registered before they count
 * and unregistered to stop counting.
 */
using System.Collections.Generic;

namespace CnControls
{
  /// <summary>
  /// Gives the value of the virtual axes registered under a name, 0 when none of them is pressed.
  /// </summary>
  public static class CnInputManager
  {
    /// <summary>
    /// Emptied lists are never removed, so a name keeps an entry that simply yields 0.
    /// </summary>
    private static readonly Dictionary<string, List<VirtualAxis>> VirtualAxes = new Dictionary<string, List<VirtualAxis>>();

    public static float GetAxis(string axisName)
    {
      List<VirtualAxis> axes;
      if (!VirtualAxes.TryGetValue(axisName, out axes))
        return 0f;
      // The earliest-registered nonzero axis wins: with values 0 then -1, the result is -1.
      foreach (VirtualAxis axis in axes)
        if (axis.Value != 0f)
          return axis.Value;
      return 0f;
    }

    public static void RegisterVirtualAxis(VirtualAxis virtualAxis)
    {
      List<VirtualAxis> axes;
      if (!VirtualAxes.TryGetValue(virtualAxis.Name, out axes))
        VirtualAxes[virtualAxis.Name] = axes = new List<VirtualAxis>();
      // Registering the same axis twice adds it twice, and each Remove takes out only one copy.
      axes.Add(virtualAxis);
    }

    public static void UnregisterVirtualAxis(VirtualAxis virtualAxis)
    {
      List<VirtualAxis> axes;
      if (VirtualAxes.TryGetValue(virtualAxis.Name, out axes))
        axes.Remove(virtualAxis);
    }
  }
}
