// Stand-in for Unity's UI graphics (engine not available here): Canvas, Graphic, Image and Text hold
// what the scripts set; nothing is drawn.
using UnityEngine;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = new Color(1f, 1f, 1f, 1f);
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        private Sprite m_OverrideSprite;

        // Shown instead of sprite while set.
        public Sprite overrideSprite
        {
            get { return m_OverrideSprite != null ? m_OverrideSprite : sprite; }
            set { m_OverrideSprite = value; }
        }
    }

    public class Text : Graphic
    {
        public string text;
        public Font font;
        public bool resizeTextForBestFit;
        public TextAnchor alignment;
    }
}

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
    }
}
