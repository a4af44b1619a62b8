/*
 * A monster's spawn: for aniTime seconds the monster stands locked in its birth animation, then
 * the animation ends, unLockEvent frees it and the component removes itself.
 */
using UnityEngine;
using BrateLix.Scene.Characters;

namespace BralaVio.FightCorpse.Scene.Skill
{
    public class BirthSkill : MonoBehaviour
    {
        public float aniTime;
        public DelegateEvent unLockEvent;
        private Character character;

        public void OnStart()
        {
            character = GetComponent<Character>();
            character.IsBirth = true;
            character.LockMove(true);
            if (character.AnimationCtrl != null)
                character.AnimationCtrl.BeginBirth();
            Invoke("OnEnd", aniTime);
        }

        void OnEnd()
        {
            character.IsBirth = false;
            if (character.AnimationCtrl != null)
                character.AnimationCtrl.EndBirth();
            if (unLockEvent != null)
                unLockEvent();
            Destroy(this);
        }
    }
}
