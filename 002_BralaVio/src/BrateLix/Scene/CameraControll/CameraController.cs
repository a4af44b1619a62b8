/*
 * Drives Camera.main from the owning character's update event. On the first frame with a main
 * camera, it computes a clamping rectangle from the scene bounds minus the camera's visible
 * half-extent. Every later frame places the camera cameraOffset above and behind the character,
 * clamps its x and z to that rectangle, and fixes its pitch at 45 degrees.
 */
using System;
using UnityEngine;
using BrateLix.Scene.Characters;
namespace BrateLix.Scene.CameraControll
{
	public class CameraController
	{
		private Transform transform;
		public float cameraOffset = 10;
		private Camera mainCamera;
		private Boolean isInitialized = false;
		private Single cameraPosX;
		private Single cameraPosZ;
		private Character ower;
		private Vector2 minPos;
		private Vector2 maxPos;
		
		public CameraController(Character ower)
		{
			this.ower = ower;
			transform = ower.transform;
		}

		/// <summary>
		/// Must be called for OnUpdate to run at all.
		/// </summary>
		public virtual void Initialize()
		{
			ower.OnUpdateDelegate += OnUpdate;
		}
		
		public virtual void OnUpdate()
		{
			if(!Camera.main) return;

			// The clamping limits are computed once, so a later change of scene bounds or screen
			// size is not picked up.
			if(!isInitialized)
			{
				mainCamera = Camera.main;
				cameraPosX = transform.position.x + 0;
				cameraPosZ = transform.position.z - cameraOffset;
				mainCamera.transform.position = new Vector3(cameraPosX, transform.position.y + cameraOffset, cameraPosZ);

				Bounds b = MainManager.Instance.CurentSence.GetSenceBounds();
					
				if(mainCamera.orthographic)
				{
					Vector3 newPos = mainCamera.ScreenToWorldPoint(new Vector2((Screen.width / 2f), (Screen.height / 2f)));
					Vector3 newPos2 = mainCamera.ScreenToWorldPoint(new Vector2(0, 0));
					// The scene edge is moved inward by the world distance between the screen
					// centre and the corner. For example, a centre x of 0, a size of 40 and a
					// distance of 8 give minX = -20 + 8 = -12 and maxX = 12.
					Single minX = 0 + b.center.x - (b.size.x / 2) + Math.Abs(newPos.x - newPos2.x) + 0;
					// For orthographic cameras, z is further trimmed by half an offset at the near
					// side and by two offsets at the far side.
					Single minZ = 0 + b.center.z - (b.size.z / 2) + Math.Abs(newPos.z - newPos2.z) - cameraOffset / 2;
					minPos = new Vector2(minX, minZ);
					Single maxX = 0 + b.center.x + (b.size.x / 2) - Math.Abs(newPos.x - newPos2.x) - 0;
					Single maxZ = 0 + b.center.z + (b.size.z / 2) - Math.Abs(newPos.z - newPos2.z) - 2 * cameraOffset;
					maxPos = new Vector2(maxX, maxZ);
				}
				else
				{
					Vector3 newPos = mainCamera.ScreenToWorldPoint(new Vector2((Screen.width / 2f), (Screen.height / 2f)));
					Vector3 newPos2 = mainCamera.ScreenToWorldPoint(new Vector2(0, 0));
					Single minX = 0 + b.center.x - (b.size.x / 2) + Math.Abs(newPos.x - newPos2.x);
					Single minZ = 0 + b.center.z - (b.size.z / 2) + Math.Abs(newPos.z - newPos2.z);
					minPos = new Vector2(minX, minZ);
					Single maxX = 0 + b.center.x + (b.size.x / 2) - Math.Abs(newPos.x - newPos2.x);
					Single maxZ = 0 + b.center.z + (b.size.z / 2) - Math.Abs(newPos.z - newPos2.z);
					maxPos = new Vector2(maxX, maxZ);
				}
				
				isInitialized = true;
			}
				

			cameraPosX = transform.position.x + 0;
			// With an offset of 10, the camera sits 10 up and 10 back. The 45 degree pitch set
			// below then points it at the character.
			cameraPosZ = transform.position.z - cameraOffset;

			if(cameraPosX >= maxPos.x)
			{
				cameraPosX = maxPos.x;
			}
			else if(cameraPosX <= minPos.x)
			{
				cameraPosX = minPos.x;
			}
			if(cameraPosZ >= maxPos.y)
			{
				cameraPosZ = maxPos.y;
			}
			else if(cameraPosZ <= minPos.y)
			{
				cameraPosZ = minPos.y;
			}

			mainCamera.transform.position = new Vector3(cameraPosX, transform.position.y + cameraOffset, cameraPosZ);
			
			Quaternion qt = mainCamera.transform.rotation;
			qt.eulerAngles = new Vector3(45,0,0);
			mainCamera.transform.rotation = qt;
		}
	}
}
