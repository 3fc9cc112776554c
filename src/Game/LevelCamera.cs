/*
 * Keeps both armies' front lines in view by centring between them and zooming to the gap.
 * StartCamera snaps straight to that framing.
 */
using UnityEngine;
using Base;

namespace Game
{
	public class LevelCamera : BaseCamera2D
	{
		public void StartCamera()
		{
			// Sets new targets, then applies them at once and clears the pending flags before
			// bounding the view.
			FollowTargets();
			if(moveCamera)
			{
				SetPosXY(targetCameraPos);
				moveCamera = false;
			}
			if(zoomCamera)
			{
				cam.orthographicSize = targetCameraZoom;
				zoomCamera = false;
			}

			BindCamera();
		}

		protected override void FollowTargets()
		{
			if(followX && !pressed)
			{
				Target p = LevelLogic.instance.player1Castle;
				Target e = LevelLogic.instance.player2Castle;

				if(p != null && e != null)
				{
					foreach(Target t in LevelLogic.instance.targets)
					{
						if(t.health > 0 && t.castle == LevelLogic.instance.player1Castle)
						{
							if(p.transform.position.x < t.transform.position.x)
								p = t;
						}
						else if(t.health > 0 && t.castle == LevelLogic.instance.player2Castle)
						{
							// Same as t.x < e.x, so player 2's front is its leftmost living
							// target, while player 1's is its rightmost.
							if(LevelLogic.instance.mapLength - e.transform.position.x < LevelLogic.instance.mapLength - t.transform.position.x)
								e = t;
						}
					}

					float posX = (p.transform.position.x + e.transform.position.x) / 2;
					// Makes the visible width equal the gap plus mapLength/20. For example, a gap
					// of 20, mapLength 100 and aspect 2 give a size of 25/2/2 = 6.25 and a width
					// of 25.
					float zoomNum = (Mathf.Abs(p.transform.position.x - e.transform.position.x) + LevelLogic.instance.mapLength / 20f) / cam.aspect / 2;
					ZoomCamera(zoomNum);
					MoveCamera(new Vector2(posX, transform.position.y));
				}
			}
		}
	}
}
