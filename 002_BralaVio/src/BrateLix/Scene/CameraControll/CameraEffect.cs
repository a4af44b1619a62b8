/*
 * A singleton hub that carries camera effect requests from game code to the registered handlers,
 * which EffectCameraControll sets up. Each Run method invokes its delegate and does nothing when
 * no handler is registered. Init drops all handlers.
 */
using UnityEngine;

namespace BrateLix.Scene.CameraControll
{
	public class CameraEffect
	{
		private static readonly CameraEffect _instance = new CameraEffect();
		
		public delegate void DelegateShowEffCamera(Transform target, bool first, float dir, bool lerp, Vector3 far, float scale);
		public delegate void DelegateHideEffCamera();
		public delegate void DelegateShowEffect(Transform target, Vector3 far, float scale);
		
		private DelegateShowEffCamera effectShowEvent;
		private DelegateHideEffCamera effectHideEvent;
		private DelegateShowEffect simpleEffectEvent;
		
		private Vector3 defSimp = new Vector3(2f, 4f, 3f);
		private Vector3 def45 = new Vector3(4f, 3f, 4f);

		public static CameraEffect Instance
		{
			get	{return _instance;}
		}

		public void Init()
		{
			effectShowEvent = null;
			effectHideEvent = null;
			simpleEffectEvent = null;
		}

		public void AddShowEffect(DelegateShowEffCamera func)
		{
			effectShowEvent+=func;
		}

		public void RemoveShowEffect(DelegateShowEffCamera func)
		{
			effectShowEvent-=func;
		}
		
		/// <summary>
		/// The overloads fill in defaults in turn: first true, dir BEHIND, lerp false, far def45
		/// (4,3,4) and scale 1. With lerp false, EffectCameraControll's handler applies no time
		/// scale.
		/// </summary>
		public void RunShowEffect(Transform target)
		{
			RunShowEffect(target, true);
		}

		public void RunShowEffect(Transform target, bool first)
		{
			RunShowEffect(target, first, Direction.BEHIND);
		}
		
		public void RunShowEffect(Transform target, bool first, float dir)
		{
			RunShowEffect(target, first, dir, false);
		}

		public void RunShowEffect(Transform target, bool first, float dir, bool lerp)
		{
			RunShowEffect(target, first, dir, lerp, def45);
		}
		
		public void RunShowEffect(Transform target, bool first, float dir, bool lerp, Vector3 far)
		{
			RunShowEffect(target, first, dir, lerp, far, 1f);
		}

		public void RunShowEffect(Transform target, bool first, float dir, bool lerp, Vector3 far, float scale)
		{
			if(effectShowEvent != null) 
				effectShowEvent.Invoke(target, first, dir, lerp, far, scale);
		}
		
        public void AddHideEffect(DelegateHideEffCamera func)
		{
			effectHideEvent+=func;
		}
		
		public void RemoveHideEffect(DelegateHideEffCamera func)
		{
			effectHideEvent-=func;
		}

		public void RunHideEffect()
		{
			if(effectHideEvent != null) effectHideEvent.Invoke();
		}

		public void AddSimpleEffect(DelegateShowEffect func)
		{
			simpleEffectEvent+=func;
		}
		
		public void RemoveSimpleEffect(DelegateShowEffect func)
		{
			simpleEffectEvent-=func;
		}

		/// <summary>
		/// This defaults to scale 0.5 and far defSimp (2,4,3). The parameters here come in the
		/// order scale then far, while the delegate takes far then scale.
		/// </summary>
		public void RunSimpleEffect(Transform target)
		{
			RunSimpleEffect(target, 0.5f, defSimp);
		}

		public void RunSimpleEffect(Transform target, float scale, Vector3 far)
		{
			if(simpleEffectEvent != null) 
				simpleEffectEvent.Invoke(target, far, scale);
		}
	}
}
