/*
 * Moves a GameObject each frame by adding a velocity times the frame time to its position. There
 * are three modes: a fixed velocity that stops when totalTime runs out, a fixed velocity with no
 * end when totalTime is 0, and following a target object. The public methods set the velocity
 * components or target, the timing and an optional callback, then raise onTheMove. Update reads
 * these fields, and EndTravel clears them and invokes the callback. Each static helper gets or
 * adds the component and forwards to the instance method of the same name, so a new call replaces
 * any travel in progress.
 */
using UnityEngine;
using System;

namespace Base
{
	public class BaseTravel : BaseMonoBehaviour
	{
		public bool useScaledTime = true;

		/// <summary>
		/// Callback run once when a travel ends; it is cleared before it is invoked.
		/// </summary>
		protected Action endFunc;
		protected bool onTheMove;

		/// <summary>
		/// A value of 0 means no time limit: endless for a fixed velocity, a speed-limited chase
		/// for a target.
		/// </summary>
		protected float totalTime;
		protected float currentTime;

		protected float speedX;
		protected float speedY;
		protected float speedZ;
		protected GameObject target;
		protected float speed;

		protected virtual void Update ()
		{
			if (onTheMove) {
				currentTime += useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime;

				if (target != null) {
					//because we are following an object so speed is not constant to index the speed right we need to use this second if else statement
					//because if the next position is a lot higher than current calculated position we need to keep moving to the target
					Vector3 dir = new Vector3 (target.transform.position.x - transform.position.x,  target.transform.position.y - transform.position.y, target.transform.position.z - transform.position.z);
					// Moves at most speed times frame time and never more than the remaining
					// distance, so it cannot pass the target. It ends once within 0.1 units.
					if (totalTime == 0) {
						float move = Mathf.Min (speed * (useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime), dir.magnitude);
						SetPos (transform.position.x + move * dir.normalized.x, transform.position.y + move * dir.normalized.y, transform.position.z + move * dir.normalized.z);
						if (Vector3.Distance (transform.position, target.transform.position) < 0.1f) {
							EndTravel ();
						}
					} else {
						// Velocity is the remaining offset over the remaining time; currentTime
						// already includes this frame, so step is added back. Example: totalTime
						// 1, currentTime 0.5, step 0.1 gives a divisor of 0.6, so this frame
						// covers one sixth of the gap. Once time runs out, the divisor is step and
						// the whole gap is closed.
						float step = useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime;
						speedX = dir.x / Mathf.Max (totalTime - currentTime + step, step);
						speedY = dir.y / Mathf.Max (totalTime - currentTime + step, step);
						speedZ = dir.z / Mathf.Max (totalTime - currentTime + step, step);

						SetPos (transform.position.x + speedX * (useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime), transform.position.y + speedY * (useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime), transform.position.z + speedZ * (useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime));
						if (currentTime >= totalTime) {
							EndTravel ();
						}
					}
				} else if (totalTime == 0 || currentTime < totalTime) {
					SetPos (transform.position.x + speedX * (useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime), transform.position.y + speedY * (useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime), transform.position.z + speedZ * (useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime));
				} else {
					EndTravel ();
				}
			}
		}

		/// <summary>
		/// Clears all travel state before calling the callback, so a callback that starts a new
		/// travel keeps its new settings and callback.
		/// </summary>
		protected virtual void EndTravel ()
		{
			onTheMove = false;
			Action end = endFunc;
			target = null;
			endFunc = null;
			totalTime = 0;
			currentTime = 0;
			speed = 0;
			if (end != null) {
				end ();}


		}

		/// <summary>
		/// Get-or-add helper that forwards to the instance method.
		/// </summary>
		public static BaseTravel ToPositionWithSpeed (GameObject g, Vector3 pos, float speed, Action endFunction = null)
		{
			BaseTravel t = g.GetComponent<BaseTravel> ();
			if (t == null) {
				t = g.AddComponent<BaseTravel> ();
			}
			t.ToPositionWithSpeed (pos, speed, endFunction);
			return t;
		}

		public virtual void ToPositionWithSpeed (Vector3 pos, float speed, Action endFunction = null)
		{
			onTheMove = true;
			Vector3 dir = new Vector3 (pos.x - transform.position.x,  pos.y - transform.position.y, pos.z - transform.position.z);
			// Example: a point 10 units away at speed 5 gives a velocity of length 5 and a
			// totalTime of 2.
			float time = dir.magnitude / speed;
			
			speedX = speed * dir.normalized.x;
			speedY = speed * dir.normalized.y; 
			speedZ = speed * dir.normalized.z; 
			
			// Kept above 0 because a totalTime of 0 means endless in Update; a zero-distance move
			// therefore ends on the next frame.
			totalTime = Mathf.Max (time, float.Epsilon);
			currentTime = 0;
			target = null;
			endFunc = endFunction;

		}

		public static BaseTravel ToPositionInTime (GameObject g, Vector3 pos, float time, Action endFunction = null)
		{
			BaseTravel t = g.GetComponent<BaseTravel> ();
			if (t == null) {
				t = g.AddComponent<BaseTravel> ();
			}
			t.ToPositionInTime (pos, time, endFunction);
			return t;
		}

		public virtual void ToPositionInTime (Vector3 pos, float time, Action endFunction = null)
		{
			onTheMove = true;
			Vector3 dir = new Vector3 (pos.x - transform.position.x,  pos.y - transform.position.y, pos.z - transform.position.z);
			// Velocity is distance over time: 6 units in 3 seconds gives 2 per second.
			float speed = dir.magnitude / time;
			
			speedX = speed * dir.normalized.x;
			speedY = speed * dir.normalized.y; 
			speedZ = speed * dir.normalized.z; 
			
			totalTime = time;
			currentTime = 0;
			target = null;
			endFunc = endFunction;

		}

		public static BaseTravel WithSpeedInTime (GameObject g, Vector3 dir, float speed, float time, Action endFunction = null)
		{
			BaseTravel t = g.GetComponent<BaseTravel> ();
			if (t == null) {
				t = g.AddComponent<BaseTravel> ();
			}
			t.WithSpeedInTime (dir, speed, time, endFunction);
			return t;
		}

		/// <summary>
		/// dir sets only the heading; normalizing drops its length.
		/// </summary>
		public virtual void WithSpeedInTime (Vector3 dir, float speed, float time, Action endFunction = null)
		{
            onTheMove = true;

            speedX = speed * dir.normalized.x;
			speedY = speed * dir.normalized.y; 
			speedZ = speed * dir.normalized.z; 
			
			totalTime = time;
			currentTime = 0;
			target = null;
			endFunc = endFunction;
		}

		/// <summary>
		/// Takes a Vector2, which becomes a Vector3 with z 0 when passed on.
		/// </summary>
		public static BaseTravel WithSpeed (GameObject g, Vector2 dir, float speed, Action endFunction = null)
		{
			BaseTravel t = g.GetComponent<BaseTravel> ();
			if (t == null) {
				t = g.AddComponent<BaseTravel> ();
			}
			t.WithSpeed (dir, speed, endFunction);
			return t;
		}

		public virtual void WithSpeed (Vector3 dir, float speed, Action endFunction = null)
		{
			onTheMove = true;
			
			speedX = speed * dir.normalized.x;
			speedY = speed * dir.normalized.y; 
			speedZ = speed * dir.normalized.z; 
			
			// A totalTime of 0 makes the motion endless; it runs until another call replaces it.
			totalTime = 0;
			currentTime = 0;
			target = null;
			endFunc = endFunction;
		}

		public static BaseTravel ToTargetWithSpeed (GameObject g, GameObject target, float speed, Action endFunction = null)
		{
			BaseTravel t = g.GetComponent<BaseTravel> ();
			if (t == null) {
				t = g.AddComponent<BaseTravel> ();
			}
			t.ToTargetWithSpeed (target, speed, endFunction);
			return t;
		}

		/// <summary>
		/// The velocity fields are left as they are, since the target branch of Update uses only
		/// speed.
		/// </summary>
		public virtual void ToTargetWithSpeed (GameObject target, float speed, Action endFunction = null)
		{
			onTheMove = true;
			this.target = target;
			this.speed = speed;
			
			totalTime = 0;
			currentTime = 0;
			
			endFunc = endFunction;
		}

		public static BaseTravel ToTargetInTime (GameObject g, GameObject target, float time, Action endFunction = null)
		{
			BaseTravel t = g.GetComponent<BaseTravel> ();
			if (t == null) {
				t = g.AddComponent<BaseTravel> ();
			}
			t.ToTargetInTime (target, time, endFunction);
			return t;
		}

		/// <summary>
		/// speed is not set here, because Update recomputes the velocity each frame from the
		/// remaining distance and time.
		/// </summary>
		public virtual void ToTargetInTime (GameObject target, float time, Action endFunction = null)
		{
			onTheMove = true;
			this.target = target;
			totalTime = time;
			currentTime = 0;
			
			endFunc = endFunction;
		}
	}
}
