using UnityEngine;

namespace CnControls
{
  /// <summary>
  /// One arrow of a Dpad. While pressed, its virtual axis gives AxisMultiplier, such as -1 or 1.
  /// </summary>
  public class DpadAxis : MonoBehaviour
  {
    public string AxisName;
    public float AxisMultiplier;

    public RectTransform RectTransform { get; private set; }
    public int LastFingerId { get; private set; }

    private VirtualAxis _virtualAxis;

    private void Awake()
    {
      RectTransform = GetComponent<RectTransform>();
      _virtualAxis = new VirtualAxis(AxisName);
      LastFingerId = -1;
    }

    private void OnEnable()
    {
      CnInputManager.RegisterVirtualAxis(_virtualAxis);
    }

    private void OnDisable()
    {
      CnInputManager.UnregisterVirtualAxis(_virtualAxis);
    }

    public void Press(Vector2 screenPoint, Camera eventCamera, int pointerId)
    {
      _virtualAxis.Value = AxisMultiplier;
      LastFingerId = pointerId;
    }

    /// <summary>
    /// Only the pointer that pressed this arrow releases it.
    /// </summary>
    public void TryRelease(int pointerId)
    {
      if (LastFingerId != pointerId)
        return;
      _virtualAxis.Value = 0f;
      LastFingerId = -1;
    }
  }
}
