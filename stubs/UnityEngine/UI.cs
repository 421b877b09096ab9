// Stand-in for the Unity engine: UI graphics and controls as plain state, and pointer events.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct TextGenerationSettings
    {
        public int fontSize;
        public float lineSpacing;
        public Vector2 generationExtents;
    }

    /// <summary>Lays text out in a fixed-width font half as wide as it is high.</summary>
    public class TextGenerator
    {
        public float GetPreferredHeight(string str, TextGenerationSettings settings)
        {
            float charWidth = settings.fontSize * 0.5f;
            int perLine = Math.Max(1, (int)(settings.generationExtents.x / charWidth));
            int lines = (str ?? "").Split('\n').Sum(l => Math.Max(1, (l.Length + perLine - 1) / perLine));
            return lines * settings.fontSize * settings.lineSpacing;
        }
    }
}

namespace UnityEngine.UI
{
    public class VertexHelper
    {
        readonly List<Vector3> vertices = new List<Vector3>();
        public int currentVertCount => vertices.Count;
        /// <summary>
        /// The colour and uv0 arguments are ignored and only positions are kept, whereas Unity's
        /// VertexHelper stores all three for each vertex.
        /// </summary>
        public void AddVert(Vector3 position, Color32 color, Vector2 uv0) => vertices.Add(position);
        public void Clear() => vertices.Clear();
    }

    public struct Color32 { }

    /// <summary>Its mesh is rebuilt every frame while it is active; vertexHelper holds the last one.</summary>
    public abstract class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        public readonly VertexHelper vertexHelper = new VertexHelper();

        internal void Rebuild() => OnPopulateMesh(vertexHelper);

        /// <summary>One quad over the object's rectangle.</summary>
        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
            for (int i = 0; i < 4; i++)
                vh.AddVert(transform.position, new Color32(), Vector2.zero);
        }
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
        public float lineSpacing = 1;

        public TextGenerationSettings GetGenerationSettings(Vector2 extents) =>
            new TextGenerationSettings { fontSize = fontSize, lineSpacing = lineSpacing, generationExtents = extents };
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable { }

    public class InputField : Selectable
    {
        public string text = "";
        public bool readOnly;
        public Graphic placeholder;
        public bool isFocused { get; private set; }

        public void Select() => isFocused = true;
        public void ActivateInputField() => isFocused = true;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
        public int pointerId;
        public Camera pressEventCamera;
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}
