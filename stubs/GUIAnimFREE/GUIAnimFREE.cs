// Stand-in for the GUI animation asset that the screens use (GUIAnimFREE, GUIAnimSystemFREE): no
// motion is played, only whether each element has moved in or out.
using UnityEngine;

public class GUIAnimFREE : MonoBehaviour
{
    public bool movedIn { get; private set; }

    public void MoveIn() => movedIn = true;

    public void MoveOut() => movedIn = false;
}

public class GUIAnimSystemFREE : MonoBehaviour
{
    public static GUIAnimSystemFREE Instance;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>Moves out every animated element under trans.</summary>
    public void MoveOut(Transform trans)
    {
        foreach (GUIAnimFREE anim in trans.GetComponentsInChildren<GUIAnimFREE>())
            anim.MoveOut();
    }

    /// <summary>As MoveOut(trans), and deactivates it when asked.</summary>
    public void MoveOut(Transform trans, bool deactivate)
    {
        MoveOut(trans);
        if (deactivate)
            trans.gameObject.SetActive(false);
    }
}
