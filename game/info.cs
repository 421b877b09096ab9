/*
 * Highlights a clickable scene object on hover, shows a label near the cursor and toggles a linked
 * GameObject. Entering with the mouse stretches the object and its direct children along x and
 * sets the label to the object's name. Exiting resets their scales and clears the label. Clicking
 * activates countryToEnable, and holding Escape deactivates it.
 */
using System;
using UnityEngine;

[Serializable]
public class info : MonoBehaviour
{
    /// <summary>
    /// An empty value means OnGUI draws no label.
    /// </summary>
    private string currentToolTipText;

    private GUIStyle guiStyleFore;

    private GUIStyle guiStyleBack;

    /// <summary>
    /// When null, both the click and Escape handling do nothing.
    /// </summary>
    public GameObject countryToEnable;

    private string moreinfo;

    private GameObject @object;

    public info()
    {
        this.currentToolTipText = string.Empty;
        this.moreinfo = string.Empty;
    }

    public virtual void Start()
    {
        this.guiStyleFore = new GUIStyle();
        this.guiStyleFore.normal.textColor = Color.white;
        this.guiStyleFore.alignment = TextAnchor.UpperCenter;
        this.guiStyleFore.fontSize = 20;
        this.guiStyleFore.wordWrap = true;
        this.guiStyleBack = new GUIStyle();
        this.guiStyleBack.normal.textColor = Color.white;
        this.guiStyleBack.alignment = TextAnchor.UpperCenter;
        this.guiStyleBack.wordWrap = true;
    }

    public virtual void Update()
    {
        // GetKey is true on every frame the key is held, so the activeSelf check stops
        // SetActive(false) from being repeated.
        if (Input.GetKey(KeyCode.Escape) && this.countryToEnable != null && this.countryToEnable.activeSelf)
        {
            this.countryToEnable.SetActive(false);
        }
    }

    public virtual void OnMouseEnter()
    {
        this.currentToolTipText = this.gameObject.name;
        // Child local scales are overwritten, so each child ends up 1.5 × 1.5 = 2.25 wide on x
        // relative to the world. Any earlier child scale is lost, because exit resets it to 1.
        for (int i = 0; i < this.gameObject.transform.childCount; i++)
        {
            this.gameObject.transform.GetChild(i).gameObject.transform.localScale = new Vector3(
                1.5f, 
                1f, 
                1f
            );
        }
        this.gameObject.transform.localScale = new Vector3(
            1.5f, 
            1f, 
            1f
        );
    }

    public virtual void OnMouseDown()
    {
        if (this.countryToEnable != null)
        {
            this.countryToEnable.SetActive(true);
        }
    }

    public virtual void OnMouseExit()
    {
        this.currentToolTipText = string.Empty;
        this.moreinfo = string.Empty;
        this.gameObject.transform.localScale = new Vector3(
            1f, 
            1f, 
            1f
        );
        for (int i = 0; i < this.gameObject.transform.childCount; i++)
        {
            this.gameObject.transform.GetChild(i).gameObject.transform.localScale = new Vector3(
                1f, 
                1f, 
                1f
            );
        }
    }

    public virtual void OnGUI()
    {
        float x;
        float y;
        if (this.currentToolTipText != string.Empty)
        {
            // GUI coordinates start at the top left, so a cursor at (400, 200) gives a label rect
            // at (250, 240, 300, 60), centred below the cursor.
            x = Event.current.mousePosition.x;
            y = Event.current.mousePosition.y;
            GUI.Label(
                new Rect(x - 150f, y + 40f, 300f, 60f), 
                this.currentToolTipText, 
                this.guiStyleFore
            );
        }
        float moreinfoX;
        float moreinfoY;
        if (this.moreinfo != string.Empty)
        {
            moreinfoX = Event.current.mousePosition.x;
            moreinfoY = Event.current.mousePosition.y;
            GUI.Label(
                new Rect(moreinfoX - 150f, moreinfoY + 60f, 300f, 60f), 
                this.moreinfo, 
                this.guiStyleBack
            );
        }
    }
}
