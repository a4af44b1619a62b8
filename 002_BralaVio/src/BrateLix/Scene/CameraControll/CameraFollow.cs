/*
 * Keeps a camera at a fixed offset (distanceX, height, distanceZ) from a target, with its height
 * locked to the value captured by SetPosition(Transform). Each Update either hands control to an
 * effect delegate or moves the camera toward the wanted position. It eases with SmoothDamp or
 * Slerp, then turns toward the target smoothly or snaps to look at it.
 */
using UnityEngine;

namespace BrateLix.Scene.CameraControll
{
	public class CameraFollow : MonoBehaviour
	{
		public Transform target;					// 相机跟随的目标
		public Transform playerTarget;				// 玩家头顶目标
		
		public bool staticOffset;					// 相机跟随是否有静态偏移量
		public float distanceX = 7.0f;				// 与目标对象的距离设置
		public float distanceZ = 7.0f;
		public float height = 9.0f;					// 相机高度
		
		public float damping = 10.0f;				// 阻尼(类似于带弹簧) 弃用
		public float smoothTime = 0.01f;			// 平滑旋转的时间系数
		public bool smoothRotation = true;			// 是否平滑旋转 
		
		public bool followBehind = true;			// 摄像机是否在对象的后面
		public float rotationDamping = 7.0f;		// 旋转时的阻尼系数，相当于弹簧系数
	
		private Vector3 cameraVelocity = Vector3.zero;
		/// <summary>
		/// Rebuilt from the distance fields on every Update, so writing it directly has no lasting
		/// effect; use SetPosition(Vector3).
		/// </summary>
		[HideInInspector] public Vector3 offsetVelocity = Vector3.zero;
		private Vector3 wantedPosition; 			// 相机希望到达的理想位置
		private Vector3 lookPosition; 				// 相机镜头观察的位置
		/// <summary>
		/// Stays 0 until SetPosition(Transform) runs, so the followed height is 0 before then.
		/// </summary>
		private float staticY;						// 摄像机的Y位置
		public DelegateEffCamera EffCameraDelegate;
		public float lookAtOffset;
		public bool isShake = false;
		
		// 设置相机的初始位置
		public void SetPosition(Transform tr)
		{
			offsetVelocity.x = distanceX;
			offsetVelocity.y = height;
			offsetVelocity.z = distanceZ;
			transform.position = tr.position + offsetVelocity;
			lookPosition = tr.position;
			lookPosition.y += lookAtOffset;
			staticY = lookPosition.y;
			transform.LookAt(lookPosition, Vector3.up);
		}
		
		/// <summary>
		/// Changes only the offset; the camera moves there gradually in the next Updates.
		/// </summary>
		public void SetPosition(Vector3 pos)
		{
			distanceX = pos.x;
			height = pos.y;
			distanceZ = pos.z;
			offsetVelocity.x = distanceX;
			offsetVelocity.y = height;
			offsetVelocity.z = distanceZ;
		}
		
		private void Start()
		{			
			offsetVelocity.x = distanceX;
			offsetVelocity.y = height;
			offsetVelocity.z = distanceZ;
		}
	
		// 更新相机的位置
		private void Update()
		{
			// 如果目标角色不存在则相机直接返回
			if (target == null || isShake)
				return;
			// While an effect delegate is set, it replaces all normal following until EndEffect
			// clears it.
			if(EffCameraDelegate!=null){
				EffCameraDelegate();
				return;
			}
			offsetVelocity.x = distanceX;
			offsetVelocity.y = height;
			offsetVelocity.z = distanceZ;
			lookPosition = target.position;
			lookPosition.y = staticY;
			
			//最后坐标
			wantedPosition = lookPosition + offsetVelocity;
			
			// 相机有偏移则使用平滑的方式计算位置
			if(staticOffset)
			{
				// Uses a fixed smoothing time of 0.01 seconds, so the camera settles almost
				// immediately.
				transform.position = Vector3.SmoothDamp(transform.position, wantedPosition, ref cameraVelocity, 0.01f);
				
			}else	// 相机沿着玩家视野
			{
				// The interpolation factor is frame-rate based. At 60 fps it is about 0.13, so
				// each frame covers roughly 13% of the remaining gap.
				transform.position = Vector3.Slerp(transform.position, wantedPosition, Time.deltaTime * 8);
			}

			// 平滑旋转旋转的方式
			if(smoothRotation)
			{
				// Guards LookRotation against a zero direction when the camera and target
				// coincide. Note that it aims at the target itself, not at the height-locked look
				// point.
				if(target.position != transform.position)
				{
					Quaternion rotation = Quaternion.LookRotation(target.position-transform.position, Vector3.up);
					transform.rotation	= Quaternion.Slerp (transform.rotation, rotation, Time.deltaTime * rotationDamping);
				}
			}else	// 直接方式
			{
				transform.LookAt(lookPosition, Vector3.up);
			}
		}
		
		public void DoEffect(DelegateEffCamera delegateEvent)
		{
			EffCameraDelegate = delegateEvent;
		}
		
		public void EndEffect()
		{
			EffCameraDelegate = null;
		}
	}
}
