/*
 * Extension methods on GameObject that measure and place objects by their rendered box, read and
 * tint their colour, set world position and local rotation and scale one axis at a time, clear or
 * toggle direct children, and start transitions. The 2D getters measure the first SpriteRenderer
 * found that has a sprite, then a UI Image, and otherwise fall back to the transform position; the
 * 3D getters measure the first MeshRenderer. Each edge or centre setter measures the gap between
 * that point and the transform position, then moves the transform through the SetPos helpers so
 * the point lands on the target. Many setters take an add flag that offsets the current value
 * instead of replacing it. No state is kept between calls.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

namespace Base {
/// <summary>
/// Every call looks its components up again, so results follow changes made between calls, at the
/// cost of one component search per call.
/// </summary>
public static class BaseExtensions
{
    #region 2D Stuff
    /// <summary>
    /// Returns the world-space width and height of the first SpriteRenderer on the object or below
    /// it, but only if it has a sprite; unlike the other 2D getters it never looks at UI Images, so
    /// an object with only an Image gives Vector2.zero, the same as one with no renderer.
    /// </summary>
    public static Vector2 GetSize2D(this GameObject g) {
        SpriteRenderer s = g.GetComponentInChildren<SpriteRenderer>();
        if(s != null && s.sprite != null) {
            return new Vector2(s.bounds.size.x, s.bounds.size.y);
        }

        return Vector2.zero;
    }
    /// <summary>
    /// Preference order is a SpriteRenderer with a sprite, then a UI Image, then the transform; a
    /// SpriteRenderer whose sprite is null is passed over and the Image search runs instead.
    /// </summary>
    public static Vector2 GetCenter2D(this GameObject g) {
        SpriteRenderer s = g.GetComponentInChildren<SpriteRenderer>();
        if(s != null && s.sprite != null) {
            return new Vector2(s.bounds.center.x, s.bounds.center.y);
        }

        //ui
        Image i = g.GetComponentInChildren<Image>();
        if(i != null) {
            return new Vector2(GetBoundsUI(i).center.x, GetBoundsUI(i).center.y);
        }

        // With neither renderer, the world position of the pivot is returned, which need not be
        // any visual centre.
        return new Vector2(g.transform.position.x, g.transform.position.y);
    }
    /// <summary>
    /// Same fallback chain as GetCenter2D, returning only one axis; GetCenter2DY below mirrors it
    /// for y.
    /// </summary>
    public static float GetCenter2DX(this GameObject g) {
        SpriteRenderer s = g.GetComponentInChildren<SpriteRenderer>();
        if(s != null && s.sprite != null) {
            return s.bounds.center.x;
        }

        //ui
        Image i = g.GetComponentInChildren<Image>();
        if(i != null) {
            return GetBoundsUI(i).center.x;
        }

        return g.transform.position.x;
    }
    public static float GetCenter2DY(this GameObject g) {
        SpriteRenderer s = g.GetComponentInChildren<SpriteRenderer>();
        if(s != null && s.sprite != null) {
            return s.bounds.center.y;
        }

        //ui
        Image i = g.GetComponentInChildren<Image>();
        if(i != null) {
            return GetBoundsUI(i).center.y;
        }

        return g.transform.position.y;
    }
    /// <summary>
    /// Left is the minimum x of the world-space box, e.g. a box centred at x 2 and 4 wide gives 0;
    /// with nothing rendered, left, right and centre all collapse to the pivot x.
    /// </summary>
    public static float GetLeft2D(this GameObject g) {
        SpriteRenderer s = g.GetComponentInChildren<SpriteRenderer>();
        if(s != null && s.sprite != null) {
            return s.bounds.min.x;
        }

        //ui
        Image i = g.GetComponentInChildren<Image>();
        if(i != null) {
            return GetBoundsUI(i).min.x;
        }

        return g.transform.position.x;
    }
    public static float GetRight2D(this GameObject g) {
        SpriteRenderer s = g.GetComponentInChildren<SpriteRenderer>();
        if(s != null && s.sprite != null) {
            return s.bounds.max.x;
        }

        //ui
        Image i = g.GetComponentInChildren<Image>();
        if(i != null) {
            return GetBoundsUI(i).max.x;
        }

        return g.transform.position.x;
    }
    /// <summary>
    /// Bottom is the box's minimum y and top its maximum y, with the same chain and the pivot y as
    /// the fallback.
    /// </summary>
    public static float GetBottom2D(this GameObject g) {
        SpriteRenderer s = g.GetComponentInChildren<SpriteRenderer>();
        if(s != null && s.sprite != null) {
            return s.bounds.min.y;
        }

        //ui
        Image i = g.GetComponentInChildren<Image>();
        if(i != null) {
            return GetBoundsUI(i).min.y;
        }

        return g.transform.position.y;
    }
    public static float GetTop2D(this GameObject g) {
        SpriteRenderer s = g.GetComponentInChildren<SpriteRenderer>();
        if(s != null && s.sprite != null) {
            return s.bounds.max.y;
        }

        //ui
        Image i = g.GetComponentInChildren<Image>();
        if(i != null) {
            return GetBoundsUI(i).max.y;
        }

        return g.transform.position.y;
    }
    /// <summary>
    /// Unlike the position getters, this accepts a SpriteRenderer with no sprite; when neither
    /// renderer exists it returns new Color(), all four components zero.
    /// </summary>
    public static Color GetColor2D(this GameObject g) {
        SpriteRenderer s = g.GetComponentInChildren<SpriteRenderer>();
        if(s != null) {
            return s.color;
        }

        //ui
        Image i = g.GetComponentInChildren<Image>();
        if(i != null) {
            return i.color;
        }

        return new Color();
    }
    /// <summary>
    /// Same lookup as GetColor2D; gives 0 when neither renderer exists.
    /// </summary>
    public static float GetColor2DAlpha(this GameObject g) {
        SpriteRenderer s = g.GetComponentInChildren<SpriteRenderer>();
        if(s != null) {
            return s.color.a;
        }

        //ui
        Image i = g.GetComponentInChildren<Image>();
        if(i != null) {
            return i.color.a;
        }

        return 0;
    }

    public static void SetCenter2D(this GameObject g, Vector2 center) {
        SetCenter2D(g, center.x, center.y);
    }
    /// <summary>
    /// Moves the transform so the object's visual centre lands on (x, y); z is left as it is, since
    /// SetPosXY keeps it.
    /// </summary>
    public static void SetCenter2D(this GameObject g, float x, float y) {
        SpriteRenderer s = g.GetComponentInChildren<SpriteRenderer>();
        if(s != null && s.sprite != null) {
            // The gap between box centre and pivot is measured before the move and subtracted from
            // the target: centre x 3 and pivot x 1 give a gap of 2, so asking for x 10 sets the
            // pivot to 8 and the box, moving with the transform, ends centred at 10.
            SetPosXY(g, x - (s.bounds.center.x - g.transform.position.x), y - (s.bounds.center.y - g.transform.position.y));
            return;
        }

        //ui
        Image i = g.GetComponentInChildren<Image>();
        if(i != null) {
            // The UI path uses the same gap, taken from the rect-derived box of GetBoundsUI.
            SetPosXY(g, x - (GetBoundsUI(i).center.x - g.transform.position.x), y - (GetBoundsUI(i).center.y - g.transform.position.y));
            return;
        }

        // Nothing to measure, so the pivot itself is placed at the target.
        SetPosXY(g, x, y);
    }
    /// <summary>
    /// Only x changes; SetCenter2DY below does the same for y.
    /// </summary>
    public static void SetCenter2DX(this GameObject g, float x) {
        SpriteRenderer s = g.GetComponentInChildren<SpriteRenderer>();
        if(s != null && s.sprite != null) {
            SetPosX(g, x - (s.bounds.center.x - g.transform.position.x));
            return;
        }

        //ui
        Image i = g.GetComponentInChildren<Image>();
        if(i != null) {
            SetPosX(g, x - (GetBoundsUI(i).center.x - g.transform.position.x));
            return;
        }

        SetPosX(g, x);
    }
    public static void SetCenter2DY(this GameObject g, float y) {
        SpriteRenderer s = g.GetComponentInChildren<SpriteRenderer>();
        if(s != null && s.sprite != null) {
            SetPosY(g, y - (s.bounds.center.y - g.transform.position.y));
            return;
        }

        //ui
        Image i = g.GetComponentInChildren<Image>();
        if(i != null) {
            SetPosY(g, y - (GetBoundsUI(i).center.y - g.transform.position.y));
            return;
        }

        SetPosY(g, y);
    }
    /// <summary>
    /// Uses the box's minimum x: box min -1 with pivot 0 gives a gap of -1, so left 5 puts the
    /// pivot at 6.
    /// </summary>
    public static void SetLeft2D(this GameObject g, float left) {
        SpriteRenderer s = g.GetComponentInChildren<SpriteRenderer>();
        if(s != null && s.sprite != null) {
            SetPosX(g, left - (s.bounds.min.x - g.transform.position.x));
            return;
        }

        //ui
        Image i = g.GetComponentInChildren<Image>();
        if(i != null) {
            SetPosX(g, left - (GetBoundsUI(i).min.x - g.transform.position.x));
            return;
        }

        SetPosX(g, left);
    }
    /// <summary>
    /// Uses the box's maximum x: max 2 with pivot 0 gives a gap of 2, so right 10 puts the pivot at
    /// 8.
    /// </summary>
    public static void SetRight2D(this GameObject g, float right) {
        SpriteRenderer s = g.GetComponentInChildren<SpriteRenderer>();
        if(s != null && s.sprite != null) {
            SetPosX(g, right - (s.bounds.max.x - g.transform.position.x));
            return;
        }

        //ui
        Image i = g.GetComponentInChildren<Image>();
        if(i != null) {
            SetPosX(g, right - (GetBoundsUI(i).max.x - g.transform.position.x));
            return;
        }

        SetPosX(g, right);
    }
    /// <summary>
    /// Same technique on y with the box minimum; SetTop2D below uses the box maximum.
    /// </summary>
    public static void SetBottom2D(this GameObject g, float bottom) {
        SpriteRenderer s = g.GetComponentInChildren<SpriteRenderer>();
        if(s != null && s.sprite != null) {
            SetPosY(g, bottom - (s.bounds.min.y - g.transform.position.y));
            return;
        }

        //ui
        Image i = g.GetComponentInChildren<Image>();
        if(i != null) {
            SetPosY(g, bottom - (GetBoundsUI(i).min.y - g.transform.position.y));
            return;
        }

        SetPosY(g, bottom);
    }
    public static void SetTop2D(this GameObject g, float top) {
        SpriteRenderer s = g.GetComponentInChildren<SpriteRenderer>();
        if(s != null && s.sprite != null) {
            SetPosY(g, top - (s.bounds.max.y - g.transform.position.y));
            return;
        }

        //ui
        Image i = g.GetComponentInChildren<Image>();
        if(i != null) {
            SetPosY(g, top - (GetBoundsUI(i).max.y - g.transform.position.y));
            return;
        }

        SetPosY(g, top);
    }
    /// <summary>
    /// A SpriteRenderer wins whenever it exists, even without a sprite, and the Image is then left
    /// alone; only the first renderer found is tinted, and others lower in the hierarchy keep their
    /// colours.
    /// </summary>
    public static void SetColor2D(this GameObject g, Color color) {
        SpriteRenderer s = g.GetComponentInChildren<SpriteRenderer>();
        if(s != null) {
            s.color = color;
            return;
        }

        //ui
        Image i = g.GetComponentInChildren<Image>();
        if(i != null) {
            i.color = color;
        }
    }
    /// <summary>
    /// Here the object is o and g is the green channel; the renderer's current alpha is kept.
    /// </summary>
    public static void SetColor2DRGB(this GameObject o, float r, float g, float b) {
        SpriteRenderer s = o.GetComponentInChildren<SpriteRenderer>();
        if(s != null) {
            s.color = new Color(r, g, b, s.color.a);
            return;
        }

        //ui
        Image i = o.GetComponentInChildren<Image>();
        if(i != null) {
            i.color = new Color(r, g, b, i.color.a);
        }
    }
    /// <summary>
    /// With add set, a is added to the current alpha, so 0.8 plus 0.5 stores 1.3 because nothing
    /// here clamps it; a negative a fades instead. RGB is kept in both branches.
    /// </summary>
    public static void SetColor2DAlpha(this GameObject g, float a, bool add=false) {
        SpriteRenderer s = g.GetComponentInChildren<SpriteRenderer>();
        if(s != null) {
            if(add) {
                s.color = new Color(s.color.r, s.color.g, s.color.b, s.color.a + a);
            } else {
                s.color = new Color(s.color.r, s.color.g, s.color.b, a);
            }
            return;
        }

        //ui
        Image i = g.GetComponentInChildren<Image>();
        if(i != null) {
            if(add) {
                i.color = new Color(i.color.r, i.color.g, i.color.b, i.color.a + a);
            } else {
                i.color = new Color(i.color.r, i.color.g, i.color.b, a);
            }
        }
    }
    // A UI Image covers its RectTransform's rect, placed and scaled with its object, whatever its sprite.
    static Bounds GetBoundsUI(Image i) {
        RectTransform r = i.rectTransform;
        // rect.center is relative to the pivot in local units, so it is scaled by lossyScale and
        // added to the world position: pivot at (5,5), rect centre (0,0), size 200 by 100 and
        // lossyScale 0.01 give a box centred at (5,5) of size 2 by 1. The rect has no depth, so
        // the z size is 0, and the object's rotation is not applied, so the box stays aligned to
        // the axes.
        return new Bounds(r.position + Vector3.Scale(r.rect.center, r.lossyScale), Vector3.Scale(r.rect.size, r.lossyScale));
    }
    #endregion

    #region 3D Stuff
    /// <summary>
    /// World-space size of the first MeshRenderer's bounds; Vector2.zero widens to a zero Vector3
    /// when there is none.
    /// </summary>
    public static Vector3 GetSize(this GameObject g) {
        MeshRenderer m = g.GetComponentInChildren<MeshRenderer>();
        if(m != null) {
            return new Vector3(m.bounds.size.x, m.bounds.size.y, m.bounds.size.z);
        }
        return Vector2.zero;
    }
    /// <summary>
    /// Centre of the first MeshRenderer's world bounds, else the transform's world position.
    /// </summary>
    public static Vector3 GetCenter(this GameObject g) {
        MeshRenderer m = g.GetComponentInChildren<MeshRenderer>();
        if(m != null) {
            return new Vector3(m.bounds.center.x, m.bounds.center.y, m.bounds.center.z);
        }
        return new Vector3(g.transform.position.x, g.transform.position.y, g.transform.position.z);
    }
    public static float GetCenterX(this GameObject g) {
        MeshRenderer m = g.GetComponentInChildren<MeshRenderer>();
        if(m != null) {
            return m.bounds.center.x;
        }
        return g.transform.position.x;
    }
    public static float GetCenterY(this GameObject g) {
        MeshRenderer m = g.GetComponentInChildren<MeshRenderer>();
        if(m != null) {
            return m.bounds.center.y;
        }
        return g.transform.position.y;
    }
    public static float GetCenterZ(this GameObject g) {
        MeshRenderer m = g.GetComponentInChildren<MeshRenderer>();
        if(m != null) {
            return m.bounds.center.z;
        }
        return g.transform.position.z;
    }
    /// <summary>
    /// Edges come from the first MeshRenderer's world bounds: left and right are min and max x,
    /// bottom and top are min and max y, front and back are min and max z; each falls back to the
    /// pivot coordinate.
    /// </summary>
    public static float GetLeft(this GameObject g) {
        MeshRenderer m = g.GetComponentInChildren<MeshRenderer>();
        if(m != null) {
            return m.bounds.min.x;
        }
        return g.transform.position.x;
    }
    public static float GetRight(this GameObject g) {
        MeshRenderer m = g.GetComponentInChildren<MeshRenderer>();
        if(m != null) {
            return m.bounds.max.x;
        }
        return g.transform.position.x;
    }
    public static float GetBottom(this GameObject g) {
        MeshRenderer m = g.GetComponentInChildren<MeshRenderer>();
        if(m != null) {
            return m.bounds.min.y;
        }
        return g.transform.position.y;
    }
    public static float GetTop(this GameObject g) {
        MeshRenderer m = g.GetComponentInChildren<MeshRenderer>();
        if(m != null) {
            return m.bounds.max.y;
        }
        return g.transform.position.y;
    }
    public static float GetFront(this GameObject g) {
        MeshRenderer m = g.GetComponentInChildren<MeshRenderer>();
        if(m != null) {
            return m.bounds.min.z;
        }
        return g.transform.position.z;
    }
    public static float GetBack(this GameObject g) {
        MeshRenderer m = g.GetComponentInChildren<MeshRenderer>();
        if(m != null) {
            return m.bounds.max.z;
        }
        return g.transform.position.z;
    }
    /// <summary>
    /// Reads the material's main colour; reading Renderer.material gives this renderer its own
    /// material instance. Returns new Color(), all zero, when no MeshRenderer exists.
    /// </summary>
    public static Color GetColor(this GameObject g) {
        MeshRenderer m = g.GetComponentInChildren<MeshRenderer>();
        if(m != null) {
            return m.material.color;
        }
        return new Color();
    }
    /// <summary>
    /// Alpha comes from the "_TintColor" shader property, not the main colour, so it can differ
    /// from GetColor().a.
    /// </summary>
    public static float GetColorAlpha(this GameObject g) {
        MeshRenderer m = g.GetComponentInChildren<MeshRenderer>();
        if(m != null) {
            return m.material.GetColor("_TintColor").a;
        }
        return 0;
    }
    public static void SetCenter(this GameObject g, Vector3 center) {
        SetCenter(g, center.x, center.y, center.z);
    }
    /// <summary>
    /// Same gap technique as SetCenter2D, applied to all three axes at once through SetPos.
    /// </summary>
    public static void SetCenter(this GameObject g, float x, float y, float z) {
        MeshRenderer m = g.GetComponentInChildren<MeshRenderer>();
        if(m != null) {
            SetPos(g, x - (m.bounds.center.x - g.transform.position.x), y - (m.bounds.center.y - g.transform.position.y), z - (m.bounds.center.z - g.transform.position.z));
            return;
        }
        SetPos(g, x, y, z);
    }
    public static void SetCenterX(this GameObject g, float x) {
        MeshRenderer m = g.GetComponentInChildren<MeshRenderer>();
        if(m != null) {
            SetPosX(g, x - (m.bounds.center.x - g.transform.position.x));
            return;
        }
        SetPosX(g, x);
    }
    public static void SetCenterY(this GameObject g, float y) {
        MeshRenderer m = g.GetComponentInChildren<MeshRenderer>();
        if(m != null) {
            SetPosY(g, y - (m.bounds.center.y - g.transform.position.y));
            return;
        }
        SetPosY(g, y);
    }
    public static void SetCenterZ(this GameObject g, float z) {
        MeshRenderer m = g.GetComponentInChildren<MeshRenderer>();
        if(m != null) {
            SetPosZ(g, z - (m.bounds.center.z - g.transform.position.z));
            return;
        }
        SetPosZ(g, z);
    }
    /// <summary>
    /// Left, right, bottom, top, front and back setters each shift one axis so that the matching
    /// bounds face lands on the value, e.g. min x 1 with pivot 3 and left 0 puts the pivot at 2.
    /// </summary>
    public static void SetLeft(this GameObject g, float left) {
        MeshRenderer m = g.GetComponentInChildren<MeshRenderer>();
        if(m != null) {
            SetPosX(g, left - (m.bounds.min.x - g.transform.position.x));
            return;
        }
        SetPosX(g, left);
    }
    public static void SetRight(this GameObject g, float right) {
        MeshRenderer m = g.GetComponentInChildren<MeshRenderer>();
        if(m != null) {
            SetPosX(g, right - (m.bounds.max.x - g.transform.position.x));
            return;
        }
        SetPosX(g, right);
    }
    public static void SetBottom(this GameObject g, float bottom) {
        MeshRenderer m = g.GetComponentInChildren<MeshRenderer>();
        if(m != null) {
            SetPosY(g, bottom - (m.bounds.min.y - g.transform.position.y));
            return;
        }
        SetPosY(g, bottom);
    }
    public static void SetTop(this GameObject g, float top) {
        MeshRenderer m = g.GetComponentInChildren<MeshRenderer>();
        if(m != null) {
            SetPosY(g, top - (m.bounds.max.y - g.transform.position.y));
            return;
        }
        SetPosY(g, top);
    }
    public static void SetFront(this GameObject g, float front) {
        MeshRenderer m = g.GetComponentInChildren<MeshRenderer>();
        if(m != null) {
            SetPosZ(g, front - (m.bounds.min.z - g.transform.position.z));
            return;
        }
        SetPosZ(g, front);
    }
    public static void SetBack(this GameObject g, float back) {
        MeshRenderer m = g.GetComponentInChildren<MeshRenderer>();
        if(m != null) {
            SetPosZ(g, back - (m.bounds.max.z - g.transform.position.z));
            return;
        }
        SetPosZ(g, back);
    }
    /// <summary>
    /// Position getters report world space, while the scale and rotation getters below report local
    /// values.
    /// </summary>
    public static Vector3 GetPos(this GameObject g) {
        return g.transform.position*1;
    }
    public static float GetPosX(this GameObject g) {
        return g.transform.position.x;
    }
    public static float GetPosY(this GameObject g) {
        return g.transform.position.y;
    }
    public static Vector2 GetPosXY(this GameObject g) {
        return new Vector2(g.transform.position.x, g.transform.position.y);
    }
    public static float GetPosZ(this GameObject g) {
        return g.transform.position.z;
    }
    public static Vector3 GetScale(this GameObject g) {
        return g.transform.localScale*1;
    }
    public static float GetScaleX(this GameObject g) {
        return g.transform.localScale.x;
    }
    public static float GetScaleY(this GameObject g) {
        return g.transform.localScale.y;
    }
    public static Vector2 GetScaleXY(this GameObject g) {
        return new Vector2(g.transform.localScale.x, g.transform.localScale.y);
    }
    public static float GetScaleZ(this GameObject g) {
        return g.transform.localScale.z;
    }
    /// <summary>
    /// Angles are in degrees as Unity reports them, normalised to 0 up to 360, so a rotation set as
    /// -30 reads back as 330.
    /// </summary>
    public static Vector3 GetRot(this GameObject g) {
        return g.transform.localEulerAngles*1;
    }
    public static float GetRotX(this GameObject g) {
        return g.transform.localEulerAngles.x;
    }
    public static float GetRotY(this GameObject g) {
        return g.transform.localEulerAngles.y;
    }
    public static float GetRotZ(this GameObject g) {
        return g.transform.localEulerAngles.z;
    }

    /// <summary>
    /// Transform.position returns a copy, so the whole vector is rebuilt and reassigned; with add
    /// set, x is an offset from the current world x, and y and z are kept.
    /// </summary>
    public static void SetPosX(this GameObject g, float x, bool add=false) {
        if(add) {
            g.transform.position = new Vector3(g.transform.position.x + x, g.transform.position.y, g.transform.position.z);
        } else {
            g.transform.position = new Vector3(x, g.transform.position.y, g.transform.position.z);
        }
    }
    public static void SetPosY(this GameObject g, float y, bool add=false) {
        if(add) {
            g.transform.position = new Vector3(g.transform.position.x, g.transform.position.y + y, g.transform.position.z);
        } else {
            g.transform.position = new Vector3(g.transform.position.x, y, g.transform.position.z);
        }
    }
    public static void SetPosZ(this GameObject g, float z, bool add=false) {
        if(add) {
            g.transform.position = new Vector3(g.transform.position.x, g.transform.position.y, g.transform.position.z + z);
        } else {
            g.transform.position = new Vector3(g.transform.position.x, g.transform.position.y, z);
        }
    }
    public static void SetPosXY(this GameObject g, Vector2 pos, bool add = false) {
        SetPosXY(g, pos.x, pos.y, add);
    }
    /// <summary>
    /// z is kept in both branches, so this moves the object only in the x/y plane.
    /// </summary>
    public static void SetPosXY(this GameObject g, float x, float y, bool add=false) {
        if(add) {
            g.transform.position = new Vector3(g.transform.position.x + x, g.transform.position.y + y, g.transform.position.z);
        } else {
            g.transform.position = new Vector3(x, y, g.transform.position.z);
        }
    }
    public static void SetPos(this GameObject g, Vector3 pos, bool add=false) {
        SetPos(g, pos.x, pos.y, pos.z, add);
    }
    /// <summary>
    /// Sets or offsets all three world coordinates; the edge and centre setters in 3D land here.
    /// </summary>
    public static void SetPos(this GameObject g, float x, float y, float z, bool add=false) {
        if(add) {
            g.transform.position = new Vector3(g.transform.position.x + x, g.transform.position.y + y, g.transform.position.z + z);
        } else {
            g.transform.position = new Vector3(x, y, z);
        }
    }
    /// <summary>
    /// Works on the reported local angle: with x reported as 350, adding 20 stores 370, which Unity
    /// treats the same as 10.
    /// </summary>
    public static void SetRotX(this GameObject g, float x, bool add=false) {
        if(add) {
            g.transform.localEulerAngles = new Vector3(g.transform.localEulerAngles.x + x, g.transform.localEulerAngles.y, g.transform.localEulerAngles.z);
        } else {
            g.transform.localEulerAngles = new Vector3(x, g.transform.localEulerAngles.y, g.transform.localEulerAngles.z);
        }
    }
    public static void SetRotY(this GameObject g, float y, bool add=false) {
        if(add) {
            g.transform.localEulerAngles = new Vector3(g.transform.localEulerAngles.x, g.transform.localEulerAngles.y + y, g.transform.localEulerAngles.z);
        } else {
            g.transform.localEulerAngles = new Vector3(g.transform.localEulerAngles.x, y, g.transform.localEulerAngles.z);
        }
    }
    public static void SetRotZ(this GameObject g, float z, bool add=false) {
        if(add) {
            g.transform.localEulerAngles = new Vector3(g.transform.localEulerAngles.x, g.transform.localEulerAngles.y, g.transform.localEulerAngles.z + z);
        } else {
            g.transform.localEulerAngles = new Vector3(g.transform.localEulerAngles.x, g.transform.localEulerAngles.y, z);
        }
    }
    public static void SetRot(this GameObject g, Vector3 rot, bool add=false) {
        SetRot(g, rot.x, rot.y, rot.z, add);
    }
    public static void SetRot(this GameObject g, float x, float y, float z, bool add=false) {
        if(add) {
            g.transform.localEulerAngles = new Vector3(g.transform.localEulerAngles.x + x, g.transform.localEulerAngles.y + y, g.transform.localEulerAngles.z + z);
        } else {
            g.transform.localEulerAngles = new Vector3(x, y, z);
        }
    }
    /// <summary>
    /// add sums rather than multiplies: a scale of 2 with add 0.5 becomes 2.5, not 1; the scale is
    /// local, so a parent's scale still applies on top.
    /// </summary>
    public static void SetScaleX(this GameObject g, float x, bool add=false) {
        if(add) {
            g.transform.localScale = new Vector3(g.transform.localScale.x + x, g.transform.localScale.y, g.transform.localScale.z);
        } else {
            g.transform.localScale = new Vector3(x, g.transform.localScale.y, g.transform.localScale.z);
        }
    }
    public static void SetScaleY(this GameObject g, float y, bool add=false) {
        if(add) {
            g.transform.localScale = new Vector3(g.transform.localScale.x, g.transform.localScale.y + y, g.transform.localScale.z);
        } else {
            g.transform.localScale = new Vector3(g.transform.localScale.x, y, g.transform.localScale.z);
        }
    }
    public static void SetScaleZ(this GameObject g, float z, bool add=false) {
        if(add) {
            g.transform.localScale = new Vector3(g.transform.localScale.x, g.transform.localScale.y, g.transform.localScale.z + z);
        } else {
            g.transform.localScale = new Vector3(g.transform.localScale.x, g.transform.localScale.y, z);
        }
    }
    public static void SetScaleXY(this GameObject g, Vector2 scale, bool add=false) {
        SetScaleXY(g, scale.x, scale.y, add);
    }
    public static void SetScaleXY(this GameObject g, float x, float y, bool add=false) {
        if(add) {
            g.transform.localScale = new Vector3(g.transform.localScale.x + x, g.transform.localScale.y + y, g.transform.localScale.z);
        } else {
            g.transform.localScale = new Vector3(x, y, g.transform.localScale.z);
        }
    }
    public static void SetScale(this GameObject g, Vector3 scale, bool add=false) {
        SetScale(g, scale.x, scale.y, scale.z, add);
    }
    public static void SetScale(this GameObject g, float x, float y, float z, bool add=false) {
        if(add) {
            g.transform.localScale = new Vector3(g.transform.localScale.x + x, g.transform.localScale.y + y, g.transform.localScale.z + z);
        } else {
            g.transform.localScale = new Vector3(x, y, z);
        }
    }
    /// <summary>
    /// Only the first MeshRenderer's material is recoloured; nothing happens when none exists.
    /// </summary>
    public static void SetColor(this GameObject g, Color color) {
        MeshRenderer m = g.GetComponentInChildren<MeshRenderer>();
        if(m != null) {
            m.material.color = color;
        }
    }
    /// <summary>
    /// Keeps the main colour's alpha, which is a different property from the "_TintColor" alpha
    /// used by SetColorAlpha.
    /// </summary>
    public static void SetColorRGB(this GameObject o, float r, float g, float b) {
        MeshRenderer m = o.GetComponentInChildren<MeshRenderer>();
        if(m != null) {
            m.material.color = new Color(r, g, b, m.material.color.a);
        }
    }
    /// <summary>
    /// Only the alpha of "_TintColor" changes and its RGB is kept; with add, an alpha of 0.5 plus
    /// 0.25 gives 0.75.
    /// </summary>
    public static void SetColorAlpha(this GameObject g, float a, bool add=false) {
        MeshRenderer m = g.GetComponentInChildren<MeshRenderer>();
        if(m != null) {
            Color c = m.material.GetColor("_TintColor");
            if(add) {
                m.material.SetColor("_TintColor", new Color(c.r, c.g, c.b, c.a + a));
            } else {
                m.material.SetColor("_TintColor", new Color(c.r, c.g, c.b, a));
            }
        }
    }
    #endregion

    #region Game Object Stuff
    /// <summary>
    /// Only direct children are affected. childCount is read once, and Destroy is deferred to the
    /// end of the frame, so the children stay in place and keep their indices while the loop runs.
    /// </summary>
    public static void RemoveChilds(this GameObject g) {
        int cc = g.transform.childCount;
        for(int i = 0; i < cc; i++) {
            GameObject.Destroy(g.transform.GetChild(i).gameObject);
        }
    }
    /// <summary>
    /// Only direct children get the flag; deeper objects keep their own flags, though they stay
    /// inactive in the hierarchy while their parent is off.
    /// </summary>
    public static void ActivateChilds(this GameObject g, bool active) {
        int cc = g.transform.childCount;
        for(int i = 0; i < cc; i++) {
            g.transform.GetChild(i).gameObject.SetActive(active);
        }
    }
    #endregion

    #region Transition Stuff
    /// <summary>
    /// Looks only on the object itself, not its children, for three component types in a fixed
    /// order, and starts the first one found. The return value is its wait plus its time, e.g. 0.25
    /// and 1 give 1.25; it is 0 when none is found.
    /// </summary>
    public static float TransitionIn(this GameObject g) {
        BaseTransition t = g.GetComponent<BaseTransition>();
        if(t != null) {
            t.StartTransitionIn();
            return t.transitionInWait + t.transitionInTime;
        } else {
            BaseTransitionUI ui = g.GetComponent<BaseTransitionUI>();
            if(ui != null) {
                ui.StartTransitionIn();
                return ui.transitionInWait + ui.transitionInTime;
            } else {
                BaseTransition2D t2 = g.GetComponent<BaseTransition2D>();
                if(t2 != null) {
                    t2.StartTransitionIn();
                    return t2.transitionInWait + t2.transitionInTime;
                }
            }
        }
        return 0;
    }
    /// <summary>
    /// Mirrors TransitionIn using the out wait and time of the first matching component.
    /// </summary>
    public static float TransitionOut(this GameObject g) {
        BaseTransition t = g.GetComponent<BaseTransition>();
        if(t != null) {
            t.StartTransitionOut();
            return t.transitionOutWait + t.transitionOutTime;
        } else {
            BaseTransitionUI ui = g.GetComponent<BaseTransitionUI>();
            if(ui != null) {
                ui.StartTransitionOut();
                return ui.transitionOutWait + ui.transitionOutTime;
            } else {
                BaseTransition2D t2 = g.GetComponent<BaseTransition2D>();
                if(t2 != null) {
                    t2.StartTransitionOut();
                    return t2.transitionOutWait + t2.transitionOutTime;
                }
            }
        }
        return 0;
    }
    /// <summary>
    /// transitionOutDestroy is assigned before the transition starts, so the value is already in
    /// place when StartTransitionOut runs; the return value is the same out total as TransitionOut.
    /// </summary>
    public static float RemoveWithTransition(this GameObject g, bool destroyOnEnd, bool destroyIfNoTransition) {
        BaseTransition t = g.GetComponent<BaseTransition>();
        if(t != null) {
            t.transitionOutDestroy = destroyOnEnd;
            t.StartTransitionOut();
            return t.transitionOutWait + t.transitionOutTime;
        } else {
            BaseTransitionUI ui = g.GetComponent<BaseTransitionUI>();
            if(ui != null) {
                ui.transitionOutDestroy = destroyOnEnd;
                ui.StartTransitionOut();
                return ui.transitionOutWait + ui.transitionOutTime;
            } else {
                BaseTransition2D t2 = g.GetComponent<BaseTransition2D>();
                if(t2 != null) {
                    t2.transitionOutDestroy = destroyOnEnd;
                    t2.StartTransitionOut();
                    return t2.transitionOutWait + t2.transitionOutTime;
                }
            }
        }
        // Reached only when none of the three components exist; Destroy is deferred to the end of
        // the frame, so g can still be used for the rest of it, and the result is 0 either way.
        if(destroyIfNoTransition) {
            GameObject.Destroy(g);
        }
        return 0;
    }
    #endregion
}
}
