using UnityEngine;

/// <summary>
/// Base for drop targets. Override dropped to react; the default does nothing.
/// </summary>
public class DragAndDropInterface : MonoBehaviour
{
    public virtual void dropped(GameObject droppedItem)
    {
        
    }

    /// <summary>
    /// While dragged, the piece follows the pointer; let go, it is dropped where it is.
    /// </summary>
    void OnMouseDrag()
    {
        Vector3 pointer = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        transform.position = new Vector3(pointer.x, pointer.y, transform.position.z);
    }

    void OnMouseUp()
    {
        dropped(gameObject);
    }

}
