using UnityEngine;
using System;

/// <summary>
/// Slider whose fill sprite is re-cut from its texture so the visible width tracks a value in 0..1.
/// </summary>
public class MSlider : MUIComponent {
    public delegate void Func(MSlider target);

    public Func onUpdate;
    public SpriteRenderer fill;
    public float DefaultValue = -1;

    private float fillWidth;
    private float fillHeight;
    private float _value;
    // The last sprite cut here; the one set in the editor is never destroyed.
    private Sprite cut;

    protected override void OnInit () {
		base.OnInit();

        if (GetComponent<Renderer>() != null) {
            fill.GetComponent<Renderer>().sortingLayerName = GetComponent<Renderer>().sortingLayerName;
            fill.GetComponent<Renderer>().sortingOrder = GetComponent<Renderer>().sortingOrder + 1;
        }

        fillWidth = fill.sprite.rect.width;
        fillHeight = fill.sprite.rect.height;

        // Only a positive DefaultValue is applied; the default of -1 or 0 leaves the fill sprite
        // unchanged.
        if (DefaultValue > 0) value = DefaultValue;
	}

    public float value {
        get {
            return _value;
        }set {
            _value = value;
            // Width is kept at least one pixel because a zero-width rect cannot make a sprite; for
            // example value 0.25 on a 200 px fill gives a 50 px rect.
            Rect rect = new Rect(0, 0, Mathf.Max(1, _value * fillWidth), fillHeight);
            // A pivot x of half the fill width over the rect width keeps the fill's left edge fixed as it
            // shrinks; with value 0.25 the pivot is 2, one full fill width right of the rect.
            Destroy(cut);
            fill.sprite = cut = Sprite.Create(fill.sprite.texture, rect, new Vector2(fillWidth * 0.5f / rect.width, 0.5f));
        }
    }

    private void OnMouseDrag() {
        if (fill != null) {
            Vector3 delta = Input.mousePosition - Camera.main.WorldToScreenPoint(transform.position);
            float  sideWidth = fillWidth * 0.5f;
            // The drag offset from the slider's centre is turned into sprite pixels and clamped to
            // half the fill width on each side.
            float clampedSize  = Mathf.Min(sideWidth, Mathf.Max(-sideWidth, delta.x / transform.localScale.x / MApplication.instance.scaleFactor));
            float genSize = Mathf.Max(1, sideWidth + clampedSize);

            // Because genSize is never below one pixel, the stored value never quite reaches 0
            // from a drag.
            _value = Mathf.Max(0, Mathf.Min(1, genSize / fillWidth));

            Rect rect = new Rect(0, 0, genSize, fillHeight);
            Destroy(cut);
            fill.sprite = cut = Sprite.Create(fill.sprite.texture, rect, new Vector2(sideWidth / genSize, 0.5f));

            if (onUpdate != null) onUpdate(this);
        }
    }
}
