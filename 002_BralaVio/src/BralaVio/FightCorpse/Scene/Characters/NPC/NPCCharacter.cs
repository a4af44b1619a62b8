/*
 * Character whose nickname colour is yellow from construction; it adds no other behaviour.
 */
using UnityEngine;
using BralaVio.FightCorpse.Scene.State;
using BrateLix.Scene.Characters;
using BrateLix.Scene.VO.Player;

namespace BralaVio.FightCorpse.Scene.Characters.NPC
{
    public class NPCCharacter : Character
    {
       PlayerBaseVo _playerVo;
        public NPCCharacter() {
            this.nickNameColor = Color.yellow;
        }
    }
}
