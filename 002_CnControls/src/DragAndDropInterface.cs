using UnityEngine;

/// <summary>
/// Base for drop targets. Override dropped to react; the default does nothing.
/// </summary>
public class DragAndDropInterface : MonoBehaviour
{
    public virtual void dropped(GameObject droppedItem)
    {
        
    }

}
