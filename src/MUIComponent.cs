/*
 * Anchors a sprite to an edge, a corner or the centre of the application's view area. OnResize
 * adds the padding, scaled by MApplication.instance.scaleFactor, to a view-area point and turns
 * that into a world point through the main camera. It then offsets by half of width or height, so
 * the sprite's edge, not its centre, lands on that point. Start runs OnResize before OnInit, so
 * subclasses such as MSlider initialise at their final position, and setAligment re-runs OnResize
 * at once.
 */
using UnityEngine;

public class MUIComponent : MSprite {
    public enum AligmentType { LEFT, RIGHT, BOTTOM, TOP, LEFT_CENTER, RIGHT_CENTER, BOTTOM_CENTER, TOP_CENTER, BOTTOM_LEFT, BOTTOM_RIGHT, TOP_LEFT, TOP_RIGHT, CENTER, NONE };
    /// <summary>
    /// With NONE, OnResize matches no case and leaves the position as it is in the scene.
    /// </summary>
    public AligmentType aligment = AligmentType.NONE;
    public Vector2 aligmentPadding;

    void Start () {
        OnResize();
        OnInit();
    }

    protected virtual void OnInit () {
    }

    /// <summary>
    /// Padding is in unscaled view-area units and is added, not mirrored, so on RIGHT or TOP a
    /// negative value moves the sprite inward.
    /// </summary>
    public void setAligment (AligmentType type, Vector2 padding) {
        aligment = type;
        aligmentPadding = padding;

        OnResize();
    }

    /// <summary>
    /// Resets any previous padding to zero rather than keeping it.
    /// </summary>
    public void setAligment (AligmentType type) {
        aligment = type;
        aligmentPadding = new Vector2();

        OnResize();
    }

    /// <summary>
    /// Public and virtual so it can run again after the view area changes and so subclasses can
    /// extend it.
    /// </summary>
    public virtual void OnResize () {
        switch (aligment) {
            // The plain edge cases set one axis only: LEFT and RIGHT change x, BOTTOM and TOP
            // change y, and the other coordinate stays as it was.
            case AligmentType.LEFT :
                // Example: viewArea.x 0, padding.x 10 and scaleFactor 2 give screen x 20; x
                // becomes that world x plus half the width, so the left edge sits 20 pixels in.
                Vector3 pos = Camera.main.ScreenToWorldPoint(new Vector3(MApplication.instance.viewArea.x + aligmentPadding.x * MApplication.instance.scaleFactor, 0));
                x = pos.x + width * 0.5f;
                break;
            case AligmentType.RIGHT :
                pos = Camera.main.ScreenToWorldPoint(new Vector3(MApplication.instance.viewArea.xMax + aligmentPadding.x * MApplication.instance.scaleFactor, 0));
                x = pos.x - width * 0.5f;
                break;
            case AligmentType.BOTTOM :
                pos = Camera.main.ScreenToWorldPoint(new Vector3(0, MApplication.instance.viewArea.y + aligmentPadding.y * MApplication.instance.scaleFactor));
                y = pos.y + height * 0.5f;
                break;
            case AligmentType.TOP :
                pos = Camera.main.ScreenToWorldPoint(new Vector3(0, MApplication.instance.viewArea.yMax + aligmentPadding.y * MApplication.instance.scaleFactor));
                y = pos.y - height * 0.5f;
                break;

            // The centre is viewArea.x plus half its width and viewArea.y plus half its height; no
            // half-size offset is applied here, so the sprite's centre lands on it.
            case AligmentType.CENTER :
                pos = Camera.main.ScreenToWorldPoint(new Vector3(MApplication.instance.viewArea.x + MApplication.instance.viewArea.width * 0.5f + aligmentPadding.x * MApplication.instance.scaleFactor, MApplication.instance.viewArea.y + MApplication.instance.viewArea.height * 0.5f + aligmentPadding.y * MApplication.instance.scaleFactor));
                x = pos.x;
                y = pos.y;
                break;

            case AligmentType.LEFT_CENTER :
                pos = Camera.main.ScreenToWorldPoint(new Vector3(MApplication.instance.viewArea.x + aligmentPadding.x * MApplication.instance.scaleFactor, MApplication.instance.viewArea.y + MApplication.instance.viewArea.height * 0.5f + aligmentPadding.y * MApplication.instance.scaleFactor));
                x = pos.x + width * 0.5f;
                y = pos.y;
                break;

            case AligmentType.RIGHT_CENTER :
                pos = Camera.main.ScreenToWorldPoint(new Vector3(MApplication.instance.viewArea.xMax + aligmentPadding.x * MApplication.instance.scaleFactor, MApplication.instance.viewArea.y + MApplication.instance.viewArea.height * 0.5f + aligmentPadding.y * MApplication.instance.scaleFactor));
                x = pos.x - width * 0.5f;
                y = pos.y;
                break;

            case AligmentType.TOP_CENTER :
                pos = Camera.main.ScreenToWorldPoint(new Vector3(MApplication.instance.viewArea.x + MApplication.instance.viewArea.width * 0.5f + aligmentPadding.x * MApplication.instance.scaleFactor, MApplication.instance.viewArea.yMax + aligmentPadding.y * MApplication.instance.scaleFactor));
                x = pos.x;
                y = pos.y - height * 0.5f;
                break;

            case AligmentType.BOTTOM_CENTER :
                pos = Camera.main.ScreenToWorldPoint(new Vector3(MApplication.instance.viewArea.x + MApplication.instance.viewArea.width * 0.5f + aligmentPadding.x * MApplication.instance.scaleFactor, MApplication.instance.viewArea.y + aligmentPadding.y * MApplication.instance.scaleFactor));
                x = pos.x;
                y = pos.y + height * 0.5f;
                break;

            // The corner cases apply both half-size offsets, each pushing the sprite inward from
            // its corner.
            case AligmentType.BOTTOM_LEFT :
                pos = Camera.main.ScreenToWorldPoint(new Vector3(MApplication.instance.viewArea.x + aligmentPadding.x * MApplication.instance.scaleFactor, MApplication.instance.viewArea.y + aligmentPadding.y * MApplication.instance.scaleFactor));
                x = pos.x + width * 0.5f;
                y = pos.y + height * 0.5f;
                break;

            case AligmentType.BOTTOM_RIGHT :
                pos = Camera.main.ScreenToWorldPoint(new Vector3(MApplication.instance.viewArea.xMax + aligmentPadding.x * MApplication.instance.scaleFactor, MApplication.instance.viewArea.y + aligmentPadding.y * MApplication.instance.scaleFactor));
                x = pos.x - width * 0.5f;
                y = pos.y + height * 0.5f;
                break;

            case AligmentType.TOP_RIGHT :
                pos = Camera.main.ScreenToWorldPoint(new Vector3(MApplication.instance.viewArea.xMax + aligmentPadding.x * MApplication.instance.scaleFactor, MApplication.instance.viewArea.yMax + aligmentPadding.y * MApplication.instance.scaleFactor));
                x = pos.x - width * 0.5f;
                y = pos.y - height * 0.5f;
                break;

            case AligmentType.TOP_LEFT :
                pos = Camera.main.ScreenToWorldPoint(new Vector3(MApplication.instance.viewArea.x + aligmentPadding.x * MApplication.instance.scaleFactor, MApplication.instance.viewArea.yMax + aligmentPadding.y * MApplication.instance.scaleFactor));
                x = pos.x + width * 0.5f;
                y = pos.y - height * 0.5f;
                break;
        }
    }
}
