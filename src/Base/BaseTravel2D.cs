/*
 * Moves its GameObject in the XY plane every frame in one of three ways: at a fixed velocity,
 * homing on a target at constant speed, or homing on a target so that it arrives at a set time.
 * Each static helper gets or adds the component on an object and then calls the matching instance
 * setup method. That method fills the shared velocity, timing and target fields and raises
 * onTheMove. Update then steps the position by the frame's scaled or unscaled time until the end
 * condition is met, and EndTravel resets the fields and runs the callback.
 */
namespace Base {
using System;
using UnityEngine;
using Base;

public class BaseTravel2D : BaseMonoBehaviour {

    /// <summary>
    /// Callback run by EndTravel, which nulls it first so it cannot fire a second time for the same
    /// travel.
    /// </summary>
    protected Action endFunc;
    protected bool onTheMove;
    /// <summary>
    /// Zero is a sentinel: with no target it means moving with no time limit, and with a target it
    /// selects the constant-speed homing branch.
    /// </summary>
    protected float totalTime;
    protected float currentTime;
    /// <summary>
    /// Velocity in units per second for fixed-direction travel; timed target travel recomputes it
    /// every frame.
    /// </summary>
    protected float speedX;
    protected float speedY;
    protected GameObject target;
    /// <summary>
    /// Read only while homing on a target with totalTime of zero.
    /// </summary>
    protected float speed;
    public bool useScaledTime = true;

    protected virtual void Update() {
        if (this.onTheMove) {
            float step = this.useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime;
            this.currentTime += step;
            // Target modes re-aim at the target's current position every frame, so a moving target
            // is followed.
            if (this.target != null) {
                //Kierunek pozycji docelowej
                Vector2 dir = new Vector2(this.target.transform.position.x - this.transform.position.x, this.target.transform.position.y - this.transform.position.y);
                if (this.totalTime == 0) {
                    // Steps speed*deltaTime along the unit direction, at most up to the target; for
                    // example, speed 4 at 0.02 s per frame moves 0.08 units.
                    float move = Mathf.Min(this.speed * step, dir.magnitude);
                    SetPosXY(this.transform.position.x + move * dir.normalized.x,
                        this.transform.position.y + move * dir.normalized.y, false);
                    if (Vector2.Distance(this.transform.position, this.target.transform.position) < 0.1f) {
                        this.EndTravel();
                    }
                } else {
                    //Wyznaczanie speedX i speedY co klatę, żeby zawsze dostosowało się do target.
                    this.speedX = dir.x / Mathf.Max(this.totalTime - this.currentTime + step, step);
                    this.speedY = dir.y / Mathf.Max(this.totalTime - this.currentTime + step, step);
                    this.SetPosXY(this.transform.position.x + this.speedX * step,
                        this.transform.position.y + this.speedY * step, false);
                    if (this.currentTime >= this.totalTime) {
                        this.EndTravel();
                    }
                }
            } else if (this.totalTime == 0 || this.currentTime < this.totalTime) {
                this.SetPosXY(this.transform.position.x + this.speedX * step,
                    this.transform.position.y + this.speedY * step, false);
            } else //Jeśli currentTime>totalTime i nie traveluj
              {
                this.EndTravel();
            }
        }
    }

    protected virtual void EndTravel() {
        // Every field is reset before the callback runs, so the callback may start a new travel.
        this.onTheMove = false;
        Action end = this.endFunc;
        this.target = null;
        this.endFunc = null;
        this.totalTime = 0;
        this.currentTime = 0;
        this.speed = 0;
        if (end != null) {
            end();
        }
    }

    public static BaseTravel2D ToPositionWithSpeed(GameObject g, Vector2 pos, float speed, Action endFunction = null) {
        // Because an existing component is reused, a new call replaces any travel already running
        // on g.
        BaseTravel2D travel = g.GetComponent<BaseTravel2D>();
        if (travel == null) {
            travel = g.AddComponent<BaseTravel2D>();
        }
        travel.ToPositionWithSpeed(pos, speed, endFunction);
        return travel;
    }

    public virtual void ToPositionWithSpeed(Vector2 pos, float speed, Action endFunction = null) {
        this.onTheMove = true;
        Vector2 dir = new Vector2(pos.x - this.transform.position.x, pos.y - this.transform.position.y);
        // Example: from (0,0) to (3,4) at speed 2 the distance is 5, so totalTime is 2.5 s with
        // velocity (1.2, 1.6); travel ends by elapsed time, not by checking the position.
        float time = dir.magnitude / speed;
        this.speedX = speed * dir.normalized.x;
        this.speedY = speed * dir.normalized.y;
        // No distance still ends, on the next frame: a totalTime of 0 would never end.
        this.totalTime = Mathf.Max(time, float.Epsilon);
        this.target = null;
        this.currentTime = 0f;
        this.endFunc = endFunction;
    }

    public static BaseTravel2D ToPositionInTime(GameObject g, Vector2 pos, float time, Action endFunction = null) {
        BaseTravel2D travel = g.GetComponent<BaseTravel2D>();
        if (travel == null) {
            travel = g.AddComponent<BaseTravel2D>();
        }
        travel.ToPositionInTime(pos, time, endFunction);
        return travel;
    }

    public virtual void ToPositionInTime(Vector2 pos, float time, Action endFunction = null) {
        this.onTheMove = true;
        Vector2 dir = new Vector2(pos.x - this.transform.position.x, pos.y - this.transform.position.y);
        // Same result as ToPositionWithSpeed but derived from time: a point (3,4) away in 2 s
        // gives speed 2.5 and velocity (1.5, 2).
        float speed = dir.magnitude / time;
        this.speedX = speed * dir.normalized.x;
        this.speedY = speed * dir.normalized.y;
        this.totalTime = time;
        this.target = null;
        this.currentTime = 0f;
        this.endFunc = endFunction;
    }

    public static BaseTravel2D WithSpeedInTime(GameObject g, Vector2 dir, float speed, float time, Action endFunction = null) {
        BaseTravel2D travel = g.GetComponent<BaseTravel2D>();
        if (travel == null) {
            travel = g.AddComponent<BaseTravel2D>();
        }
        travel.WithSpeedInTime(dir, speed, time, endFunction);
        return travel;
    }

    public virtual void WithSpeedInTime(Vector2 dir, float speed, float time, Action endFunction = null) {
        this.onTheMove = true;
        // In Unity a zero dir normalizes to zero, so the object stays still until the time runs
        // out.
        this.speedX = speed * dir.normalized.x;
        this.speedY = speed * dir.normalized.y;
        this.totalTime = time;
        this.target = null;
        this.currentTime = 0f;
        this.endFunc = endFunction;
    }

    public static BaseTravel2D WithSpeed(GameObject g, Vector2 dir, float speed, Action endFunction = null) {
        BaseTravel2D travel = g.GetComponent<BaseTravel2D>();
        if (travel == null) {
            travel = g.AddComponent<BaseTravel2D>();
        }
        travel.WithSpeed(dir, speed, endFunction);
        return travel;
    }

    public virtual void WithSpeed(Vector2 dir, float speed, Action endFunction = null) {
        this.onTheMove = true;
        this.speedX = speed * dir.normalized.x;
        this.speedY = speed * dir.normalized.y;
        // With totalTime 0 and no target, this class's Update never calls EndTravel, so the
        // movement goes on until another travel is set.
        this.totalTime = 0;
        this.target = null;
        this.currentTime = 0f;
        this.endFunc = endFunction;
    }

    public static BaseTravel2D ToTargetWithSpeed(GameObject g, GameObject target, float speed, Action endFunction = null) {
        BaseTravel2D travel = g.GetComponent<BaseTravel2D>();
        if (travel == null) {
            travel = g.AddComponent<BaseTravel2D>();
        }
        travel.ToTargetWithSpeed(target, speed, endFunction);
        return travel;
    }

    public virtual void ToTargetWithSpeed(GameObject target, float speed, Action endFunction = null) {
        this.onTheMove = true;
        this.target = target;
        this.speed = speed;
        // totalTime 0 selects the distance-based arrival branch in Update.
        this.totalTime = 0;
        this.currentTime = 0f;
        this.endFunc = endFunction;
    }

    public static BaseTravel2D ToTargetInTime(GameObject g, GameObject target, float time, Action endFunction = null) {
        BaseTravel2D travel = g.GetComponent<BaseTravel2D>();
        if (travel == null) {
            travel = g.AddComponent<BaseTravel2D>();
        }
        travel.ToTargetInTime(target, time, endFunction);
        return travel;
    }

    public virtual void ToTargetInTime(GameObject target, float time, Action endFunction = null) {
        this.onTheMove = true;
        this.target = target;
        // speed is left unchanged here, because this mode derives its velocity from the remaining
        // time.
        this.totalTime = time;
        this.currentTime = 0f;
        this.endFunc = endFunction;
    }
}
}
