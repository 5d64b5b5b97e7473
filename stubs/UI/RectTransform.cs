// Stand-in for UnityEngine.RectTransform: a plain rect model; position holds screen pixels, anchors sit at the parent's centre.
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);

        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Rect rect
        {
            get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); }
        }

        // Whether a screen point falls inside this rect, scaled as the transform is.
        internal bool Contains(Vector2 screenPoint)
        {
            var s = lossyScale;
            var r = rect;
            float x = (screenPoint.x - position.x) / s.x, y = (screenPoint.y - position.y) / s.y;
            return x >= r.xMin && x <= r.xMax && y >= r.yMin && y <= r.yMax;
        }
    }
}
