/*
 * Gives every derived component shortcuts for sizing, placing, coloring, transforming and
 * transitioning its own GameObject. Each method forwards its arguments unchanged to the GameObject
 * method of the same name and returns that method's result. The members suffixed 2D and the
 * unsuffixed ones call separate GameObject methods, so any behavior change for either group
 * belongs in those methods, not here. The class holds no fields and keeps no state between calls.
 * Being abstract, it is used through subclasses, such as the singleton base that the managers
 * build on.
 */
using Base;
using UnityEngine;

namespace Base
{
    /// <summary>
    /// Provide generic and simplier methods for easy use.
    /// </summary>
    public abstract class BaseMonoBehaviour : MonoBehaviour
    {
        /// <summary>
        /// Reads this component's own gameObject on every call, so each result reflects the object
        /// at that moment; nothing is cached.
        /// </summary>
        public Vector2 GetSize2D()
        {
            return gameObject.GetSize2D();
        }
        public Vector2 GetCenter2D()
        {
            return gameObject.GetCenter2D();
        }
        public float GetCenter2DX()
        {
            return gameObject.GetCenter2DX();
        }
        public float GetCenter2DY()
        {
            return gameObject.GetCenter2DY();
        }
        public float GetLeft2D()
        {
            return gameObject.GetLeft2D();
        }
        public float GetRight2D()
        {
            return gameObject.GetRight2D();
        }
        public float GetBottom2D()
        {
            return gameObject.GetBottom2D();
        }
        public float GetTop2D()
        {
            return gameObject.GetTop2D();
        }
        /// <summary>
        /// The Vector2 and the two-float overloads reach separate GameObject methods, so both must
        /// stay in step if either changes.
        /// </summary>
        public void SetCenter2D(Vector2 center)
        {
            gameObject.SetCenter2D(center);
        }
        public void SetCenter2D(float x, float y)
        {
            gameObject.SetCenter2D(x, y);
        }
        public void SetCenter2DX(float x)
        {
            gameObject.SetCenter2DX(x);
        }
        public void SetCenter2DY(float y)
        {
            gameObject.SetCenter2DY(y);
        }
        public void SetLeft2D(float left)
        {
            gameObject.SetLeft2D(left);
        }
        public void SetRight2D(float right)
        {
            gameObject.SetRight2D(right);
        }
        public void SetBottom2D(float bottom)
        {
            gameObject.SetBottom2D(bottom);
        }
        public void SetTop2D(float top)
        {
            gameObject.SetTop2D(top);
        }
        public void SetColor2D(Color color)
        {
            gameObject.SetColor2D(color);
        }
        public void SetColor2DRGB(float r, float g, float b)
        {
            gameObject.SetColor2DRGB(r, g, b);
        }
        /// <summary>
        /// The add flag is handed on as given; what it changes is decided by
        /// GameObject.SetColor2DAlpha.
        /// </summary>
        public void SetColor2DAlpha(float a, bool add = false)
        {
            gameObject.SetColor2DAlpha(a, add);
        }
        public Color GetColor2D()
        {
            return gameObject.GetColor2D();
        }
        public float GetColor2DAlpha()
        {
            return gameObject.GetColor2DAlpha();
        }
        public Vector3 GetSize()
        {
            return gameObject.GetSize();
        }
        public Vector3 GetCenter()
        {
            return gameObject.GetCenter();
        }
        public float GetCenterX()
        {
            return gameObject.GetCenterX();
        }
        public float GetCenterY()
        {
            return gameObject.GetCenterY();
        }
        public float GetCenterZ()
        {
            return gameObject.GetCenterZ();
        }
        public float GetLeft()
        {
            return gameObject.GetLeft();
        }
        public float GetRight()
        {
            return gameObject.GetRight();
        }
        public float GetBottom()
        {
            return gameObject.GetBottom();
        }
        public float GetTop()
        {
            return gameObject.GetTop();
        }
        public float GetFront()
        {
            return gameObject.GetFront();
        }
        public float GetBack()
        {
            return gameObject.GetBack();
        }
        public void SetCenter(Vector3 center)
        {
            gameObject.SetCenter(center);
        }
        public void SetCenter(float x, float y, float z)
        {
            gameObject.SetCenter(x, y, z);
        }
        public void SetCenterX(float x)
        {
            gameObject.SetCenterX(x);
        }
        public void SetCenterY(float y)
        {
            gameObject.SetCenterY(y);
        }
        public void SetCenterZ(float z)
        {
            gameObject.SetCenterZ(z);
        }
        public void SetLeft(float left)
        {
            gameObject.SetLeft(left);
        }
        public void SetRight(float right)
        {
            gameObject.SetRight(right);
        }
        public void SetBottom(float bottom)
        {
            gameObject.SetBottom(bottom);
        }
        public void SetTop(float top)
        {
            gameObject.SetTop(top);
        }
        public void SetFront(float front)
        {
            gameObject.SetFront(front);
        }
        public void SetBack(float back)
        {
            gameObject.SetBack(back);
        }
        /// <summary>
        /// The transition calls only forward to the GameObject; this component starts no coroutine
        /// or timer of its own.
        /// </summary>
        public void TransitionIn()
        {
            gameObject.TransitionIn();
        }
        public void TransitionOut()
        {
            gameObject.TransitionOut();
        }
        /// <summary>
        /// Both flags go straight to GameObject.RemoveWithTransition; nothing here destroys the
        /// object or the component itself.
        /// </summary>
        public void RemoveWithTransition(bool destroyOnEnd, bool destroyIfNoTransition)
        {
            gameObject.RemoveWithTransition(destroyOnEnd, destroyIfNoTransition);
        }
        /// <summary>
        /// The position, scale and rotation getters and setters from here on follow the same
        /// pass-through pattern.
        /// </summary>
        public Vector3 GetPos()
        {
            return gameObject.GetPos();
        }
        public float GetPosX()
        {
            return gameObject.GetPosX();
        }
        public float GetPosY()
        {
            return gameObject.GetPosY();
        }
        public Vector2 GetPosXY()
        {
            return gameObject.GetPosXY();
        }

        public float GetPosZ()
        {
            return gameObject.GetPosZ();
        }
        public Vector3 GetScale()
        {
            return gameObject.GetScale();
        }
        public float GetScaleX()
        {
            return gameObject.GetScaleX();
        }
        public float GetScaleY()
        {
            return gameObject.GetScaleY();
        }
        public Vector2 GetScaleXY()
        {
            return gameObject.GetScaleXY();
        }
        public float GetScaleZ()
        {
            return gameObject.GetScaleZ();
        }
        public Vector3 GetRot()
        {
            return gameObject.GetRot();
        }
        public float GetRotX()
        {
            return gameObject.GetRotX();
        }
        public float GetRotY()
        {
            return gameObject.GetRotY();
        }
        public float GetRotZ()
        {
            return gameObject.GetRotZ();
        }
        /// <summary>
        /// Each setter with an add parameter defaults it to false and passes it on unchanged, so
        /// callers that omit it get what the GameObject setter does for false.
        /// </summary>
        public void SetPosX(float x, bool add = false)
        {
            gameObject.SetPosX(x, add);
        }
        public void SetPosXY(float x, float y, bool add = false)
        {
            gameObject.SetPosXY(x, y, add);
        }
        public void SetPosXY(Vector2 pos, bool add = false)
        {
            gameObject.SetPosXY(pos, add);
        }
        public void SetPosY(float y, bool add = false)
        {
            gameObject.SetPosY(y, add);
        }
        public void SetPosZ(float z, bool add = false)
        {
            gameObject.SetPosZ(z, add);
        }
        public void SetPos(Vector3 pos, bool add = false)
        {
            gameObject.SetPos(pos, add);
        }
        public void SetPos(float x, float y, float z, bool add = false)
        {
            gameObject.SetPos(x, y, z, add);
        }
        public void SetRotX(float x, bool add = false)
        {
            gameObject.SetRotX(x, add);
        }
        public void SetRotY(float y, bool add = false)
        {
            gameObject.SetRotY(y, add);
        }
        public void SetRotZ(float z, bool add = false)
        {
            gameObject.SetRotZ(z, add);
        }
        public void SetRot(Vector3 rot, bool add = false)
        {
            gameObject.SetRot(rot, add);
        }
        public void SetRot(float x, float y, float z, bool add = false)
        {
            gameObject.SetRot(x, y, z, add);
        }
        public void SetScaleX(float x, bool add = false)
        {
            gameObject.SetScaleX(x, add);
        }
        public void SetScaleXY(float x, float y, bool add = false)
        {
            gameObject.SetScaleXY(x, y, add);
        }
        public void SetScaleXY(Vector2 scale, bool add = false)
        {
            gameObject.SetScaleXY(scale, add);
        }
        public void SetScaleY(float y, bool add = false)
        {
            gameObject.SetScaleY(y, add);
        }
        public void SetScaleZ(float z, bool add = false)
        {
            gameObject.SetScaleZ(z, add);
        }
        public void SetScale(Vector3 scale, bool add = false)
        {
            gameObject.SetScale(scale, add);
        }
        public void SetScale(float x, float y, float z, bool add = false)
        {
            gameObject.SetScale(x, y, z, add);
        }
        /// <summary>
        /// The unsuffixed color methods call GameObject methods separate from the 2D color methods
        /// above, so the two groups are kept apart.
        /// </summary>
        public void SetColor(Color color)
        {
            gameObject.SetColor(color);
        }
        public void SetColorRGB(float r, float g, float b)
        {
            gameObject.SetColorRGB(r, g, b);
        }
        public void SetColorAlpha(float a, bool add = false)
        {
            gameObject.SetColorAlpha(a, add);
        }
        public Color GetColor()
        {
            return gameObject.GetColor();
        }
        public float GetColorAlpha()
        {
            return gameObject.GetColorAlpha();
        }
    }
}
