/*
 * Shakes the camera back and forth along one axis for a set number of steps, then puts it back
 * where it started. Play saves the position and registers UpdateRefresh with FrameRefreshManager.
 * Each time cd seconds have passed, the callback moves the camera one step and counts down. Stop
 * restores the saved position and unregisters the callback. SetFollow must be called first,
 * because Play does nothing without a CameraFollow, whose isShake flag stays raised for the whole
 * shake.
 */
using UnityEngine;
using Welrinex.GameBase.SDK;

/// <summary>
/// 相机震动效果
/// </summary>
namespace BrateLix.Scene.CameraControll
{
	public class XYZ
	{
		public const int X = 1;
		public const int Y = 2;
		public const int Z = 3;
	}

	// 修改震动的目标
	public class CameraShake : MonoBehaviour
	{
		private Vector3 _runPos;
        private Vector3 _currentPosition;
		private float _shakeMT;
		private float _shake = 0.3f;
		private int _shakeCount = -1;
		private int _dir = 2;	//震动轴
		private float _cd = 0.1f;
		private Transform _trans;
		private CameraFollow _follow;
		private bool _isplaying;
		private float _startTime;

		public bool isplaying
		{
			get	{return _isplaying;}
		}
		
		private void Awake()
		{
            _trans = transform;
            // The component is disabled, so all per-frame work comes from the callback that Play
            // registers, not from Unity's own update.
            enabled = false;
		}

		public void SetFollow(CameraFollow follow)
		{
			_follow = follow;
		}

		/* 
		 * 震动参数
		 * count =当前震动数 震动次数(震动次数为偶数，则镜头会回到震动前的位置，反之则不回)
		 * model = 震动方向1x 2y 3z
		 * shake =力
		 * cd =震动频率
		*/
		public void Play(int count, int mod, float sk, float cd)
		{
			if(_follow == null) return;
			_cd = cd;
			_shake = sk;
			_dir = mod;
			_shakeCount = count;
            _currentPosition = _trans.position;
            _runPos = _currentPosition;
			_startTime = Time.time;
			_isplaying = true;
			_follow.isShake = true;
            FrameRefreshManager.Instance.AddUpdate(UpdateRefresh);
		}

		private void UpdateRefresh()
		{
			if(_isplaying && _startTime + _cd <= Time.time)
			{
				if(_shakeCount == 1)
				{
					Stop();
					return;
				}
					
				// Offsets add up on _runPos and alternate in sign by parity: count 4 with shake
				// 0.3 moves -0.3, +0.3, -0.3, then at count 1 Stop restores the start position.
				if(_shakeCount%2 == 0)
				{
					_shakeMT = -_shake;
				}
				else
				{ 
					_shakeMT = _shake;
				}
				
				// Any mode other than 1 or 2 shakes along Z.
				if(_dir == XYZ.X) 
				{
					_runPos.x += _shakeMT;
				}
				else if(_dir == XYZ.Y)
				{
					_runPos.y += _shakeMT;
				}
				else
				{
					_runPos.z += _shakeMT;
				}
				
				_trans.position = _runPos;
				_shakeCount--;
				_startTime = Time.time;
			}
		}

		public void Stop()
		{
			if(_follow != null) 
			{
				_follow.isShake = false;
			}
						
			_trans.position = _currentPosition;
            FrameRefreshManager.Instance.RemoveUpdate(UpdateRefresh);
			_isplaying = false;
		}
	}
	
}
