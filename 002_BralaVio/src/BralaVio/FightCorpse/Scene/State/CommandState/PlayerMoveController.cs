/*
 * Reads the move stick of the fight HUD (the Joystick window's joystickMove) each frame and turns it,
 * rotated by the camera's yaw, into the player's move direction. Releasing the stick stops the
 * player once. PlayerCharacter locks it while its MOVE input is locked.
 */
using UnityEngine;
using BralaVio.FightCorpse.HUD.Windows;
using BralaVio.FightCorpse.Scene.Characters.Player;

namespace BralaVio.FightCorpse.Scene.State.CommandState
{
	public class PlayerMoveController : MonoBehaviour
	{
		public PlayerCharacter owner;
		private bool locked;
		private bool moving;

		void Update()
		{
			if (locked || owner == null || owner.attackPanel == null)
				return;
			JoystickThumb stick = owner.attackPanel.joystickMove;
			if (stick != null && stick.mPressed && stick.position != Vector2.zero)
			{
				moving = true;
				owner.OnPlayerMoveByJoy(TileUtil.TranWorldVector(stick.position));
			}
			else if (moving)
			{
				moving = false;
				owner.OnPlayerMoveByJoy(Vector3.zero);
			}
		}

		public void Lock()
		{
			locked = true;
			moving = false;
		}

		public void UnLock()
		{
			locked = false;
		}
	}
}
