/*
 * Moves the camera to a dramatic spot beside a target, can glide it there, then slows time and
 * turns it to face the target. Hiding sets the time scale back to 1. Awake registers the handlers
 * with CameraEffect, so callers reach this code only through CameraEffect's Run methods.
 */
using UnityEngine;

namespace BrateLix.Scene.CameraControll
{
	public class Direction
	{
		public const float FORWARD = 0f;
		public const float RIGHT = 90f;
		public const float BEHIND = 180f;
		public const float LEFT = 270f;
	}
	
	/// <summary>
	/// 管理效果镜头
	/// </summary>
	public class EffectCameraControll : MonoBehaviour
	{

		private CameraFollow follow;
		private bool _isHide = false;
		private Vector3 _pos = Vector3.one;
		private Vector3 _cPos = Vector3.zero;

		private float _timeScale;
		private Transform _target;

		void Awake() 
		{
			//设置摄像机
			CameraEffect.Instance.Init();
			// The Init call just before this cleared all earlier handlers, so only the most recent
			// instance receives effects.
			CameraEffect.Instance.AddShowEffect(ShowCamera);
			CameraEffect.Instance.AddHideEffect(HideCamera);
			CameraEffect.Instance.AddSimpleEffect(ShowEffect);
			follow = gameObject.GetComponent<CameraFollow>();
		}

		public void ShowCamera(Transform target, bool first, float dir, bool lerp, Vector3 far, float timeScale)
		{
			// After HideCamera, only a call with first set can show the camera again.
			if(_isHide && !first) return;
			
			if(target == null) return;
			
			_timeScale = timeScale;
			_target = target;
			

			_isHide = false;
			follow.isShake = true;

			// The camera sits far.x and far.z along the target's forward or right axis and far.y
			// above the target. For example, a target at the origin facing +Z with BEHIND and far
			// (4,3,4) puts the camera at (0,3,-4). Any dir other than the three matched values
			// goes to the right side.
			if(dir == Direction.BEHIND)
			{
				_pos.x = target.position.x + -target.forward.x * far.x;
				_pos.y = target.position.y + far.y;
				_pos.z = target.position.z + -target.forward.z * far.z;
			}
			else if(dir == Direction.FORWARD)
			{
				_pos.x = target.position.x + target.forward.x * far.x;
				_pos.y = target.position.y + far.y;
				_pos.z = target.position.z + target.forward.z * far.z;
			}
			else if(dir == Direction.LEFT)
			{
				_pos.x = target.position.x + -target.right.x * far.x;
				_pos.y = target.position.y + far.y;
				_pos.z = target.position.z + -target.right.z * far.z;
			}
			else
			{
				_pos.x = target.position.x + target.right.x * far.x;
				_pos.y = target.position.y + far.y;
				_pos.z = target.position.z + target.right.z * far.z;
			}
			
			_cPos = gameObject.transform.position;
			
			// The camera jumps to _pos first, then iTween.MoveFrom animates it from the old
			// position to _pos over 0.3 s. Unless both lerp and first are set, MoveCameraOver
			// never runs, so the time scale is not applied and the camera is not turned to the
			// target.
			gameObject.transform.position = _pos;
			
			if(lerp)
			{
				if(first)
					iTween.MoveFrom(gameObject, iTween.Hash("position", _cPos, "time", 0.3f, "oncomplete", "MoveCameraOver","oncompletetarget", gameObject));
			}
			
		}
		
		public void ShowEffect(Transform target, Vector3 far, float timeScale)
		{
			if(target == null) return;
			
			_timeScale = timeScale;
			_target = target;
			
			follow.isShake = true;
			
			_pos.x = target.position.x + target.forward.x * far.x;
			

			_pos.y = target.position.y + far.y;
			_pos.z = target.position.z + target.forward.z * far.z;
			
			_cPos = gameObject.transform.position;
			
			gameObject.transform.position = _pos;
			
			iTween.MoveFrom(gameObject, iTween.Hash("position", _cPos, "time", 0.3f, "oncomplete", "MoveCameraOver","oncompletetarget", gameObject));
		}

		/// <summary>
		/// iTween calls this method by name through its oncomplete message, so renaming it breaks
		/// the callback.
		/// </summary>
		private void MoveCameraOver()
		{
            Time.timeScale = _timeScale;
			transform.LookAt(_target.position);
		}
		

		public void HideCamera()
		{
			follow.isShake = false;
			Time.timeScale =  1;
            _isHide = true;
	
		}
	}

}
