/*
 * Base of a character's state components (move, attack, AI, hurt, die). Character.AddState wires
 * owner and animationContrl. A locked state is disabled, so its Update and FixedUpdate stop until
 * it is unlocked; a state that takes over (hurt, die) locks others and keeps them in mLockStateList
 * to unlock them when it ends.
 */
using System.Collections.Generic;
using UnityEngine;
using BrateLix.Scene.Animations;
using BrateLix.Scene.Characters;

public class BaseCharacterState : MonoBehaviour
{
    public Character owner;
    public BaseAnimationCtrl animationContrl;
    public List<BaseCharacterState> mLockStateList = new List<BaseCharacterState>();
    /// <summary>Set while automatic play moves the character, so the state leaves the body alone.</summary>
    public bool stopRun;

    public virtual void StartState()
    {
    }

    public virtual void EndState()
    {
    }

    public virtual void Lock()
    {
        enabled = false;
    }

    public virtual void UnLock()
    {
        enabled = true;
    }
}
