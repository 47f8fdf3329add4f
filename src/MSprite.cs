/*
 * Wraps a GameObject's world position, z rotation, local scale and renderer colour in plain
 * properties, so subclasses such as MUIComponent can place and size it without touching Transform
 * or Renderer directly. Width and height measure the world-space extent of this object's renderer
 * together with those of every active MSprite beneath it. Every property reads the live Transform
 * or Renderer, except src and color, whose getters return the last value assigned.
 */
using UnityEngine;

public class MSprite : MonoBehaviour {
    /// <summary>
    /// World position, not local; Transform.position returns a copy, so the setter edits one axis
    /// of that copy and writes it back.
    /// </summary>
    public virtual float x {
        get {
            return transform.position.x;
        }set {
            Vector3 pos = transform.position;
            pos.Set(value, pos.y, pos.z);

            transform.position = pos;
        }
    }

    public virtual float y {
        get {
            return transform.position.y;
        }set {
            Vector3 pos = transform.position;
            pos.Set(pos.x, value, pos.z);

            transform.position = pos;
        }
    }

    /// <summary>
    /// Setting replaces the whole rotation with a pure z rotation, which clears any x or y tilt.
    /// </summary>
    public virtual float rotation {
        get {
            return transform.rotation.eulerAngles.z;
        }set {
            transform.rotation = Quaternion.Euler(0, 0, value);
        }
    }

    public virtual float scaleX {
        get {
            return transform.localScale.x;
        }set {
            Vector3 scale = transform.localScale;
            scale.Set(value, scale.y, scale.z);

            transform.localScale = scale;
        }
    }

    public virtual float scaleY {
        get {
            return transform.localScale.y;
        }set {
            Vector3 scale = transform.localScale;
            scale.Set(scale.x, value, scale.z);

            transform.localScale = scale;
        }
    }

    /// <summary>
    /// Goes through the material colour, which is separate from the SpriteRenderer colour that
    /// color sets.
    /// </summary>
    public virtual float alpha {
        get {
            return GetComponent<Renderer>().material.color.a;
        }set {
            Color baseColor = GetComponent<Renderer>().material.color;
            GetComponent<Renderer>().material.color = new Color(baseColor.r, baseColor.g, baseColor.b, value);
        }
    }

    /// <summary>
    /// Widens an empty interval to this renderer's bounds, then to the bounds of each MSprite from
    /// GetComponentsInChildren, which includes this object itself; own bounds -1 to 1 and a child
    /// at 0.5 to 3 give 4.
    /// </summary>
    public virtual float width {
        get {
            float minX = float.PositiveInfinity;
            float maxX = float.NegativeInfinity;

            if (GetComponent<Renderer>() != null) {
                maxX = GetComponent<Renderer>().bounds.max.x;
                minX = GetComponent<Renderer>().bounds.min.x;
            }

            MSprite[] childs = GetComponentsInChildren<MSprite>();
            if (childs.Length == 0) return 0;

            foreach (MSprite child in GetComponentsInChildren<MSprite>())
                if (child.GetComponent<Renderer>() != null) {
                    if (child.GetComponent<Renderer>().bounds.max.x > maxX)
                        maxX = child.GetComponent<Renderer>().bounds.max.x;

                    if (child.GetComponent<Renderer>().bounds.min.x < minX)
                        minX = child.GetComponent<Renderer>().bounds.min.x;
                }

            return maxX - minX;
        }
    }

    /// <summary>
    /// Same measurement as width, on the y axis.
    /// </summary>
    public virtual float height {
        get {
            float minY = float.PositiveInfinity;
            float maxY = float.NegativeInfinity;

            if (GetComponent<Renderer>() != null) {
                minY = GetComponent<Renderer>().bounds.min.y;
                maxY = GetComponent<Renderer>().bounds.max.y;
            }

            MSprite[] childs = GetComponentsInChildren<MSprite>();
            if (childs.Length == 0) return 0;

            foreach (MSprite child in GetComponentsInChildren<MSprite>())
                if (child.GetComponent<Renderer>() != null) {
                    if (child.GetComponent<Renderer>().bounds.max.y > maxY)
                        maxY = child.GetComponent<Renderer>().bounds.max.y;

                    if (child.GetComponent<Renderer>().bounds.min.y < minY)
                        minY = child.GetComponent<Renderer>().bounds.min.y;
                }


            return maxY - minY;
        }
    }

    private string _src;
    /// <summary>
    /// Loads the sprite from a Resources path on every assignment.
    /// </summary>
    public string src {
        get {
            return _src;
        }set {
            _src = value;
            (GetComponent<Renderer>() as SpriteRenderer).sprite = Resources.Load<Sprite>(src);
        }
    }

    /// <summary>
    /// Last colour assigned through color; the getter returns it rather than reading the renderer.
    /// </summary>
    private Color _color;
    public Color color {
        get {
            return _color;
        }set {
            (GetComponent<Renderer>() as SpriteRenderer).color = _color = value;
        }
    }
}
