/*
 * Sends pointer presses on this UI element to each DpadAxis whose rectangle holds the press point,
 * with the event camera and pointer id. On release, every axis gets a release request for that
 * pointer id. VirtualAxis only pairs a name with a float value.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace CnControls
{
  public class VirtualAxis
  {
    public VirtualAxis(string name)
    {
      Name = name;
    }

    public string Name { get; set; }

    public float Value { get; set; }
  }

  public class Dpad : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
  {
    public DpadAxis[] DpadAxis;
    public Camera CurrentEventCamera { get; set; }

    public void OnPointerDown(PointerEventData eventData)
    {
      // If this event carries no camera, the camera from an earlier press is kept.
      CurrentEventCamera = eventData.pressEventCamera ?? CurrentEventCamera;
      foreach (DpadAxis dpadAxis in DpadAxis)
        if (RectTransformUtility.RectangleContainsScreenPoint(dpadAxis.RectTransform, eventData.position, CurrentEventCamera))
          dpadAxis.Press(eventData.position, CurrentEventCamera, eventData.pointerId);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
      // All axes are asked, wherever the pointer is now, so an axis left by a drag still gets the
      // release.
      foreach (DpadAxis dpadAxis in DpadAxis)
        dpadAxis.TryRelease(eventData.pointerId);
    }
  }
}
