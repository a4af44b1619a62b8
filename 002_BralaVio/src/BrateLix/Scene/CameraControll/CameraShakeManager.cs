/*
 * A singleton that finds the CameraShake and CameraFollow on the camera object and starts shakes
 * for skills. SetCamera must run before Play, which otherwise does nothing.
 */
using UnityEngine;

namespace BrateLix.Scene.CameraControll
{
	public class CameraShakeManager
	{
		private static readonly CameraShakeManager _instance = new CameraShakeManager();
		
		private CameraShake shake;
		private CameraFollow follow;
		
		private int _skillId;

		public static CameraShakeManager Instance
		{
			get	{return _instance;}
		}

		public void SetCamera(Transform trans) 
		{
			shake = trans.gameObject.GetComponent<CameraShake>();
			follow = trans.gameObject.GetComponent<CameraFollow>();
			
			if(shake != null)
			{
				shake.SetFollow(follow);
			}
			
			if(follow != null) 
            {
              	follow.isShake = false;
            }
		}
		
		public void Play(int count, int mod, float sk, float cd, int skillId)
		{
			if(shake == null) return; 
			
			// A new skill id restarts the shake at once. A repeat of the last id only starts a
			// shake when none is playing, so rapid triggers from one skill don't restart it. The
			// stored id starts at 0.
			if(_skillId != skillId) 
			{
				if(shake.isplaying) 
                {
                  shake.Stop();
                }
               shake.Play(count, mod, sk, cd);
			} 
			else
			{
				if(!shake.isplaying)
				{
					shake.Play(count, mod, sk, cd);
				}
			}
			_skillId = skillId;
		}
	}
}
