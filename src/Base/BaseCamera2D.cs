using UnityEngine;
using Game;

namespace Base
{
	public class BaseCamera2D : BaseMonoBehaviour
	{
		// Set this true to include Unscaled PausedTime when moving the camera,
		// false will not move the camera if the game is paused
		public bool useScaledTime = true;				// Should we move camera using scaled time (taking game pause into account)

		// Following players
		public bool followX;
		public bool followY;
		public BasePlayer2D[] players;

		// Bounds checking, to keep the camera within the world
		public bool canMove = false;					// Are we allowing the camera to be moved?
		public bool boundX = false;						// Check horizontal bounds?
		public float leftBound = 0;						// Left bound (for 0,0 bottom left corner)
		public float rightBound = 12.8f;				// Right bound (for 0,0 bottom left corner)
		public bool boundY = false;						// Check vertical bounds?
		public float bottomBound = 0;					// Bottom bound (for 0,0 bottom left corner)
		public float topBound = 7.2f;					// Top bound (for 0,0 bottom left corner)
		public float startPosX = 6.4f;					// Start X position, this is the middle
		public float startPosY = 3.6f;					// Start Y position, this is the middle

		// Interaction types
		public bool canDrag = false;					// Allow dragging to move camera xy
		public bool canZoom = false;					// Allow zooming of the camera?
		public bool boundZoom = false;					// Check zoom bounds?
		public bool canWheel = false;					// Allow mouse wheel to zoom in & out?
		public bool canPinch = false;					// Allow pinching (for zooming in & out)
		public bool canSwipe = false;					// Allow swiping (1 finger swipe of certain distance)
		public bool canPress = false;					// Allow press, the press function on the listener object will be called

		// Camera references
		[HideInInspector]
		public Camera cam;								// Camera we're moving

		// Pinch/drag members
		public float dragTolerance = 10.0f;				// Tolerance for moving a finger on screen to count as a drag, not press
		protected Vector2 dragStartPos;					// Start position of drag with finger (touch and drag)
		protected int dragFingerId;						// ID of the finger we're dragging with

		// Press members
		protected bool pressed = false;					// Is the mouse or finger pressed?
		protected bool hasMoved;						// Has the mouse or finger moved? If so ignore release

		// Zoom
		public float zoomMin = 3.6f;					// Minimum (in) zoom
		public float zoomStart = 3.6f;					// Zoom at the start (reset zoom resets to this zoom)
		public float zoomMax = 3.6f;					// Maximum (out) zoom
		public float zoomStep = 0.5f;					// Amount to change zoom per mouse wheel or zoom step
		protected float pinchDistance;					// Last distance between 2 pinched fingertips
		protected bool zoomCamera;						// Are we zooming the camera?
		protected float targetCameraZoom;				// Target camera Zoom to zoom towards
		protected float oldCameraZoom;					// Old zoom before lerping
		protected float zoomTime;						// Current zoom time
		protected float zoomTotalTime;					// Total zoom time it should take to get to target zoom


		// Moving
		public float swipeTolerance = 50.0f;			// Tolerance for swiping in pixels
		protected bool moveCamera;						// Are we moving the camera?
		protected Vector2 targetCameraPos;				// Target camera position to move to
		protected Vector2 oldCameraPos;					// Old position before lerping
		protected float moveTime;						// Current move time
		protected float moveTotalTime;					// Total move time it should take to get to targetCameraPos

		// Set up camera
		protected virtual void Awake()
		{
			// Cache camera component
			cam = GetComponent<Camera>();

			// We force this camera size on this game, and middle on screen
			ResetCamera();
		}

		public void ResetCamera()
		{
			cam.orthographic = true;
			cam.orthographicSize = zoomStart;
			gameObject.SetPosXY( startPosX, startPosY);
			BindCamera();
		}

		public bool IsMoving()
		{
			return moveCamera;
		}

		public bool IsZooming()
		{
			return zoomCamera;
		}

		public virtual void ZoomIn( float n, float time)
		{
			ZoomCamera( cam.orthographicSize - zoomStep * n, time);
		}

		public virtual void ZoomOut( float n, float time)
		{
			ZoomCamera( cam.orthographicSize + zoomStep * n, time);
		}

		public virtual void ZoomCamera( float newZoom, float time = 0.5f )
		{
			if ( canZoom)
			{
				if ( time == 0 )
				{
					cam.orthographicSize = newZoom;
					BindCamera();
					zoomCamera = false;
				}
				else
				{
					// Set up Zoom
					oldCameraZoom = cam.orthographicSize;
					targetCameraZoom = newZoom;
					zoomTime = 0;
					zoomTotalTime = time;

					// Bind now, then start zooming
					BindCamera();
					zoomCamera = true;
				}
			}
		}

		public virtual void MoveCamera( Vector2 newPos, float time = 0.5f )
		{
			if ( canMove )
			{
				if ( time == 0 )
				{
					gameObject.SetPosXY( newPos);
					moveCamera = false;
					BindCamera();
				}
				else
				{
					// Set up Move
					oldCameraPos = new Vector2( transform.position.x, transform.position.y);
					targetCameraPos = newPos;
					moveTime = 0;
					moveTotalTime = time;

					// Bind now, then start moving
					BindCamera();
					moveCamera = true;
				}
			}
		}

		protected virtual void Update()
		{														
			// Try to process inputs ONLY if UI hasn't been clicked
			if (!BaseSingleton<InputManager>.instance.uiClicked)
			{
				if (cam != null)
				{
					bool processedInput = false;

					// Check for pinching
					if (!processedInput && canPinch)
					{
						processedInput = CheckPinch();
						if (processedInput)
						{
							pressed = false;
						}
					}

					// Not pinching, so lets try press/drag/swipe
					if (!processedInput)
					{
						if (canPress || canDrag || canSwipe)
						{
							processedInput = CheckPress();
						}
					}

					// Not pressing/dragging/swiping, so lets try wheel
					if (!processedInput && canWheel)
					{
						processedInput = CheckWheel();
					}
				}
				else
				{
					pressed = false;
				}
			}
			else
			{
				pressed = false;
			}

			// As user has clicked the UI, ignore it until new message otherwise the UI clicking will perform other ops
			// on the game. Cannot do this within InputManager Update as it's processed AFTER the UI and we want to ignore both.
			BaseSingleton<InputManager>.instance.uiClicked = false;

			FollowTargets();

			// Check if we're moving
			if (moveCamera)
			{
				// Move the move time forward (may be using unscaled)
				moveTime += (useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime);

				// Have we reached the total time?
				if (moveTime >= moveTotalTime)
				{
					// Finished, stop moving and set precise postion
					gameObject.SetPosXY( targetCameraPos);
					moveCamera = false;
				}
				else
				{
					// Move camera, the % time times distance between old position and new
					gameObject.SetPosXY( Vector2.Lerp( oldCameraPos, targetCameraPos, Mathf.SmoothStep( 0, 1, moveTime / moveTotalTime) ) );
				}

				BindCamera();
			}

			// Check if we're zooming
			if (zoomCamera )
			{
				// Move the zoom time forward (may be using unscaled)
				zoomTime += (useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime);

				// Have we reached the total time?
				if ( zoomTime >= zoomTotalTime)
				{
					// Finished, stop zooming and set precise size
					cam.orthographicSize = targetCameraZoom;
					zoomCamera = false;
				}
				else
				{
					// Zoom camera, the % time times distance between old zoom and new
					cam.orthographicSize = Mathf.Lerp( oldCameraZoom, targetCameraZoom, Mathf.SmoothStep( 0, 1, zoomTime / zoomTotalTime) );
				}

				// Check new zoom/positions are valid
				BindCamera();
			}
		}								

		// Binds the camera position and zoom to the correct bounds
		protected virtual void BindCamera()
		{
			if (boundZoom || boundX || boundY)
			{
				Vector2 newpos = new Vector2( transform.position.x, transform.position.y);

				// Bind zoom to be within zoom range
				if ( boundZoom)
				{
					cam.orthographicSize = Mathf.Clamp( cam.orthographicSize, zoomMin, zoomMax);
				}

				// Bind in x direction, keeping the visible area within the left and right bounds,
				// or centred between them if the view is wider than the bounds
				if (boundX)
				{
					float addWidth = cam.orthographicSize * cam.aspect;

					float testLeft = newpos.x - addWidth;
					float testRight = newpos.x + addWidth;
					float theWidth = rightBound - leftBound;

					if (addWidth > theWidth / 2)
					{
						newpos.x = leftBound + theWidth / 2;
					}
					else
					{
						if (testLeft < leftBound)
						{
							newpos.x = leftBound + addWidth;
						}
						else
						if (testRight > rightBound)
						{
							newpos.x = rightBound - addWidth;
						}
					}
				}

				// Bind in y direction, keeping the visible area within the top and bottom bounds,
				// or centred between them if the view is taller than the bounds
				if (boundY)
				{
					float addHeight = cam.orthographicSize;

					float testTop = newpos.y + addHeight;
					float testBottom = newpos.y - addHeight;
					float theHeight = topBound - bottomBound;

					if (addHeight > theHeight / 2)
					{
						newpos.y = bottomBound + theHeight / 2;
					}
					else
					{
						if (testBottom < bottomBound)
						{
							newpos.y = bottomBound + addHeight;
						}
						else
						if (testTop > topBound)
						{
							newpos.y = topBound - addHeight;
						}
					}
				}

				gameObject.SetPosXY( newpos);
			}
		}

		protected virtual void FollowTargets()
		{
			if (followX || followY)
			{
				Vector2 newpos = new Vector2(transform.position.x, transform.position.y);

				float newzoom = cam.orthographicSize;
				float margin = 3.0f;
				bool firstime = true;
				Vector2 maxplayerpos = Vector2.zero;
				Vector2 minplayerpos = Vector2.zero;

				int numofplayers_ = 0;
				for (int i = 0; i < players.Length; i++) {
					if (players[i]!=null && players[i].playing && !players[i].dead) {

						Vector2 playerpos_ = players[i].GetCenter2D();

						if (firstime) {
							firstime = false;
							maxplayerpos = new Vector2 (playerpos_.x, playerpos_.y);
							minplayerpos = new Vector2 (playerpos_.x, playerpos_.y);

						} else {
							if (playerpos_.x < minplayerpos.x) {
								minplayerpos.x = playerpos_.x;
							}
							if (playerpos_.y < minplayerpos.y) {
								minplayerpos.y = playerpos_.y;
							}

							if (playerpos_.x > maxplayerpos.x) {
								maxplayerpos.x = playerpos_.x;
							}
							if (playerpos_.y > maxplayerpos.y) {
								maxplayerpos.y = playerpos_.y;
							}
						}

						numofplayers_++;

					}
				}

				if (numofplayers_>0)
				{

					minplayerpos.x -= margin;
					minplayerpos.y -= margin;
					maxplayerpos.x += margin;
					maxplayerpos.y += margin;

					float newzoom_x = 0;
					float newzoom_y = 0;




					if (followX) { 
						float width_ = maxplayerpos.x - minplayerpos.x;
						newzoom_x = width_ / cam.aspect / 2f;
						newpos.x = (maxplayerpos.x + minplayerpos.x) / 2f;
					}
					if (followY) {
						float height_ = maxplayerpos.y - minplayerpos.y;
						newzoom_y = height_ / 2f;
						newpos.y = (maxplayerpos.y + minplayerpos.y) /2f;

					}

					newzoom = Mathf.Max (newzoom_x, newzoom_y);


					cam.orthographicSize = newzoom;
					gameObject.SetPosXY( newpos);

					BindCamera();
				}
			}
		}


		// Checks for pinching to zoom. Does so only when both fingers are down
		// Returns true if 2 or more fingers are down
		protected virtual bool CheckPinch()
		{
			if (Input.touchCount >= 2)
			{
				float pinch = 0;
				Touch touch1 = Input.GetTouch( 0);
				Touch touch2 = Input.GetTouch( 1);
				Vector2 middle = new Vector2();

				// Start pinching if a finger begins (Began)
				if (touch1.phase == TouchPhase.Began || touch2.phase == TouchPhase.Began)
				{
					pinchDistance = Vector2.Distance( touch1.position, touch2.position);
				}
				// Else continue pinching if they're moving (Moved)
				else if (touch1.phase == TouchPhase.Moved || touch2.phase == TouchPhase.Moved)
				{
					float newDistance = Vector2.Distance( touch1.position, touch2.position);
					float diff = Mathf.Abs( newDistance - pinchDistance);

					middle = (touch1.position + touch2.position) / 2;

					// Has the distance between fingers grown bigger?
					if (newDistance > pinchDistance)
					{
						// Fingers moved apart, zoom in
						pinch = -diff;
					}
					else
					if (newDistance < pinchDistance)
					{
						// Fingers moved together, zoom out
						pinch = diff;
					}

					// Store new distance on pinch moved so we get a nice ongoing pinch with small movements
					// rather than big ones from stored point
					pinchDistance = newDistance;
				}

				// We pinched, let's zoom
				if (pinch != 0)
				{
					Pinch( pinch, middle);
				}

				return true;
			}

			return false;
		}

		// Checks for press (press, dragging, or swiping) of mouse or finger and performs drag or select event on the object.
		// Returns true if processed
		protected virtual bool CheckPress()
		{
			// We can press using mouse or finger
			int mousePressed = 0;
			int mouseReleased = 0;
			int mouseFingerId = 0;

			if (Input.touchCount == 0)
			{
				if (Input.GetMouseButton( 0) || Input.GetMouseButtonUp(0))
				{
					mousePressed = (Input.GetMouseButtonDown( 0) ? -1 : 0);
					mouseReleased = (Input.GetMouseButtonUp( 0) ? -1 : 0);
					mouseFingerId = -1;
				}
				else
				if (Input.GetMouseButton( 1) || Input.GetMouseButtonUp(1))
				{
					mousePressed = (Input.GetMouseButtonDown( 1) ? -2 : 0);
					mouseReleased = (Input.GetMouseButtonUp( 1) ? -2 : 0);
					mouseFingerId = -2;
				}
				else
				if (Input.GetMouseButton( 2) || Input.GetMouseButtonUp(2))
				{
					mousePressed = (Input.GetMouseButtonDown( 2) ? -3 : 0);
					mouseReleased = (Input.GetMouseButtonUp( 2) ? -3 : 0);
					mouseFingerId = -3;
				}
			}

			// Mouse OR 1 finger only
			if (Input.touchCount == 1 || mouseFingerId < 0)
			{
				// Get position, but we actually need to find where we should be on screen.
				Vector2 screenPos = (Input.touchCount == 1 ? Input.GetTouch(0).position : (Vector2)Input.mousePosition);

				bool startPress = (Input.touchCount == 1 ? Input.GetTouch(0).phase == TouchPhase.Began : mousePressed < 0);
				bool endPress = (Input.touchCount == 1 ? Input.GetTouch(0).phase == TouchPhase.Ended : mouseReleased < 0);
				int fingerId = (Input.touchCount == 1 ? Input.GetTouch(0).fingerId : mouseFingerId);

				if (startPress && (!pressed || dragFingerId == fingerId))
				{
					dragFingerId = fingerId;
					dragStartPos = screenPos;
					hasMoved = false;
					pressed = true;
				}

				// Can only press down when nothing is pressed. If we're pressed already need to press up first.
				if (pressed && dragFingerId != fingerId)
				{
					pressed = false;
					return false;
				}

				bool doDrag = false;
				float theDist = Vector2.Distance( screenPos, dragStartPos);

				// Check swipe first, it overrules dragging
				if (theDist >= swipeTolerance && pressed && canSwipe)
				{
					doDrag = true;
					hasMoved = true;

					// Get direction of swipe, from where we pressed to new screen position
					Vector2 screenDir = screenPos - dragStartPos;
						
					// OK, swipe by that distance
					Swipe( screenDir);

					// Set this current position to be old position in case user drags across a bit
					dragStartPos = screenPos;

					return true;
				}

				// If user drags more than a small amount we're dragging
				bool dragged = (theDist >= dragTolerance);

				// Check drag now
				if (!doDrag && dragged && pressed)
				{
					hasMoved = true;

					// Get direction of drag, from where we pressed to new screen position
					Vector2 screenDir = cam.ScreenToWorldPoint(screenPos) - cam.ScreenToWorldPoint(dragStartPos);

					// OK, move system by drag distance
					if (canDrag)
					{
						Drag( screenDir);

						// Set new drag start position
						dragStartPos = screenPos;
					}

					return true;
				}
				else
				// Only do pressed if we haven't moved and we're supposed to be pressed
				if (endPress && !hasMoved && pressed)
				{
					// Check if we clicked onto a sprite with mouse or finger
					pressed = false;

					if (canPress)
					{
						screenPos = (Input.touchCount == 1 ? Input.GetTouch(0).position : (Vector2)Input.mousePosition);

						// Our world point from screen position - this will take into account our PPU setting
						Ray screenRay = cam.ScreenPointToRay (screenPos);

						// See if we hit any colliders
						RaycastHit2D hit = Physics2D.Raycast(screenRay.origin, screenRay.direction);    

						// Press at that point. If we hit something, tell the item we pressed it
						Press( hit, fingerId);

						return true;
					}
				}
			}
			else
			{
				// No drag or press, we must need a 'press' to start again as we've stopped
				pressed = false;
			}

			return false;
		}

		// Check wheel and process
		protected virtual bool CheckWheel()
		{
			float movement = Input.mouseScrollDelta.y;

			if ( movement != 0)
			{
				Wheel( Mathf.Clamp( movement, -1f, 1f));

				return true;
			}

			return false;
		}

		protected virtual void Pinch( float value, Vector2 middle)
		{
			// Convert screen position to world
			Vector2 pinchMiddleNow = cam.ScreenToWorldPoint( middle);

			// Set zoom
			ZoomCamera( cam.orthographicSize + (value / cam.pixelHeight) * pinchStep, 0f);

			// Convert screen position to world
			Vector2 pinchMiddleThen = cam.ScreenToWorldPoint( middle);

			// Move in opposite direction, by how much we zoomed
			MoveCamera( (Vector2)transform.position + (pinchMiddleNow - pinchMiddleThen), 0f);
		}

		public float pinchStep = 0.5f;							// Amount to zoom per pinch

		protected virtual void Wheel( float value)
		{
			ZoomCamera( cam.orthographicSize - value * zoomStep, 0.1f);
		}

		protected virtual void Drag( Vector2 value)
		{
			MoveCamera( (Vector2)transform.position - value, 0f);
		}

		protected virtual void Swipe( Vector2 value)
		{
			// Override to perform action when swiping!
		}

		// Tells the pressed object that it was pressed, if it reacts to input
		protected virtual void Press( RaycastHit2D hit, int mouseButton)
		{
			// Did we hit a collider?
			if (hit)
			{
				BaseInputListener listener = hit.transform.gameObject.GetComponent<BaseInputListener>();

				// Tell object who pressed him
				if (listener != null && listener.ShouldReactToInput())
				{
					hit.transform.gameObject.BroadcastMessage( "Press", mouseButton, SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}
}
