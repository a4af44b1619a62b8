/*
 * Pans the camera along x with horizontal finger drags. Drag moves set a clamped targetPosition,
 * and LateUpdate eases the camera toward it. After release, the target springs back inside the
 * bounds read from the minXOb and maxXOb scene objects.
 */
using UnityEngine;

namespace BralaVio.FightCorpse.Scene.CameraControll
{
	public class HomeCameraControll : MonoBehaviour
	{
		public float Sensitivity = 7f;
		public float offset = 5f;
		public float smoothSpeed=4f;
		/// <summary>
		/// 相机目标坐标
		/// </summary>
		public Vector3 targetPosition=Vector3.zero;
		public bool isDrag = false;	
		public float minX, maxX;
		DragGestureRecognizer dragGestureRecognizer;			
		private bool mouseUp = true;
		
		void Awake ()
		{
			
			dragGestureRecognizer = GetComponent<DragGestureRecognizer> ();
			minX = GameObject.Find ("minXOb").transform.position.x;
			maxX = GameObject.Find ("maxXOb").transform.position.x;
		}
		
		public void OnEnable ()
		{
			// Unsubscribing first keeps a re-enable from adding each handler twice.
			OnDisable ();
			dragGestureRecognizer.OnDragBegin += OnFingerDragBegin;
			dragGestureRecognizer.OnDragMove += OnFingerDragMove;
			dragGestureRecognizer.OnDragEnd += OnFingerDragEnd;
			
			
			targetPosition = transform.position;
		}
		
		public void OnDisable ()
		{
			dragGestureRecognizer.OnDragBegin -= OnFingerDragBegin;
			dragGestureRecognizer.OnDragMove -= OnFingerDragMove;
			dragGestureRecognizer.OnDragEnd -= OnFingerDragEnd;
		}
		
		void OnFingerDragBegin (DragGestureRecognizer gesture)
		{
			mouseUp = false;
		}
		
		void OnFingerDragEnd (DragGestureRecognizer gesture)
		{
			isDrag = false;
			mouseUp = true;
		}
		void OnFingerDragMove (DragGestureRecognizer gesture)
		{
			Vector2 v = gesture.MoveDelta;
			if (Mathf.Abs (v.x) > 0.1f) {
				isDrag = true;
			}
			// Each unit of MoveDelta.x moves the target by 0.01, so a delta of 50 gives 0.5. While
			// dragging, the target may overshoot either bound by offset.
			targetPosition.x += (gesture.MoveDelta.x * 0.01f);
			targetPosition.x = Mathf.Clamp (targetPosition.x, minX - offset, maxX + offset);
		}
		void OnSwipe (SwipeGestureRecognizer gesture)
		{
		}
		Vector3 GetWorldPos (Vector2 screenPos)
		{
			Camera cam = Camera.main;
			return cam.ScreenToWorldPoint (new Vector3 (screenPos.x, screenPos.y, Mathf.Abs (transform.position.z - cam.transform.position.z)));
		}
		void LateUpdate ()
		{
			transform.position = Vector3.Lerp (transform.position, targetPosition, Time.deltaTime * smoothSpeed);
			// Once the finger is released and the camera is within offset/2 of the target (2.5 by
			// default), a camera past a bound sends the target to that bound. With minX at 0, the
			// camera eases from about -4 back to 0.
			if (mouseUp && (Vector3.Distance (transform.position, targetPosition) < offset/2)) {
				Vector3 curPos=transform.position;
				if (curPos.x < minX) {					
					targetPosition.x = minX;
				} else if (transform.position.x > maxX) {
					targetPosition.x = maxX;
				}
			}
		}
	}
}
