/*
 * Builds and poses a character model for an equipment preview inside the GUI. ShowPlayer creates a
 * base role from role config 1 and playerBaseVo's sex, applies the stored cloth and weapon-part
 * IDs, and instantiates it under this transform on the GUI layer. It then picks the animator
 * controller for the weapon subtype and sex, and positions, scales and turns the model.
 * ChangeEquip creates the model on demand and swaps one piece of equipment onto it. OnDragMove
 * spins the model around its vertical axis. SetPlayerTop and OnDragMove use playerTrans, so
 * ShowPlayer must have run before either is called.
 */
using UnityEngine;
using BralaVio.FightCorpse.Audio;
using BralaVio.FightCorpse.Configs;
using BralaVio.FightCorpse.HUD.Windows;
using BralaVio.FightCorpse.VO.Equip;
using BralaVio.FightCorpse.VO.Role;
using BralaVio.FightCorpse.Utils;
using BrateLix.HUD;
using BrateLix.Resources;
using BrateLix.Scene;
using BrateLix.Scene.VO.Player;


// 用于选择性可穿换装备的预览界面中的人物
namespace BralaVio.FightCorpse.HUD.Windows
{
	public class RehandlingPlayer : GameBehaviour {
		// 衣架人物对象
		private GameObject player;
		private Transform playerTrans;
		
		public PlayerBaseVo playerBaseVo;
		
		public void ShowPlayer() {
			// A previous model is destroyed before a new one is built, so only one preview exists
			// at a time.
			if (player != null) {
				Destroy(player);
			}

			// 人物创建
			RoleVO olPlayer = RoleBasicConfig.Instance.GetBasicRoleById(1, playerBaseVo.sex);
			olPlayer.bodyUp.basicId = playerBaseVo.Cloth;
			// The IDs are copied onto the config role first and loadBasic runs afterwards, so the
			// loaded data matches those IDs.
			olPlayer.bodyUp.loadBasic();
			
			olPlayer.weapon.basicId = playerBaseVo.gunBodyId;
			olPlayer.weapon.gunBodyId = playerBaseVo.gunBodyId;
			olPlayer.weapon.mufflerId = playerBaseVo.mufflerId;
			olPlayer.weapon.cartridgeId = playerBaseVo.cartridgeId;
			olPlayer.weapon.buttstockId = playerBaseVo.buttstockId;
			olPlayer.weapon.saggingId = playerBaseVo.saggingId;
			olPlayer.weapon.finderAdapterId = playerBaseVo.finderAdapterId;
			olPlayer.weapon.guardTimberId = playerBaseVo.guardTimberId;

			olPlayer.weapon.loadBasic();
			
			player = RoleUtils.CreateRole(olPlayer);	
			
			player.transform.localPosition = Vector3.zero;
			player.transform.localRotation = Quaternion.Euler(Vector3.zero);
			player.tag = "Player";
			playerTrans = player.transform;
			// The model is parented after its local position was reset. The final local position,
			// scale and rotation are applied further down.
			playerTrans.parent = transform;
			NGUITools.SetChildLayer( player.transform, LayerType.LayerGUI);
			
			// 设置理枪的动画
			SetAnimatorController(olPlayer.weapon.subtype);
			
			// The model is placed below the center and toward the camera, and scaled by 220
			// because GUI units are much smaller than world units.
			playerTrans.localPosition = new Vector3(0, -210, -150);
			playerTrans.localScale = Vector3.one * 220f;
			// Turns the model half a turn around its vertical axis.
			playerTrans.Rotate(0, 180, 0);	
			
			// 设置影子为与NGUI层不影响
			playerTrans.FindChild("Shadow(Clone)/Shadow").GetComponent<Projector>().ignoreLayers = (1 << LayerType.LayerGUI) | (1<<18);
		}
		
		// 设置人物的Z坐标
		public void SetPlayerTop(float z) {
			Vector3 vet3 = playerTrans.localPosition;
			vet3.z = z;
			playerTrans.localPosition = vet3;
		}
		
		
		private void SetAnimatorController(int subtype) {
			// The controller path depends on both the weapon subtype and the sex. If the model has
			// no Animator, the path is fetched but not used.
			string animatorPath = SceneManager.Instance.WeaponManager.GetAnimationControll(subtype, playerBaseVo.sex);
			Animator animator = playerTrans.GetComponent<Animator>();
			if(animator != null){
				animator.runtimeAnimatorController =  ResourcesManager.Instance.InstantiateAnimatorController(animatorPath);
			}
		}
		
		public void WearFashion(int id) {
		}
		
		public void ChangeEquip(EquipVO vo) {
			if (player == null) {
				ShowPlayer();
			}
			
			// The equipment takes the previewed player's sex so that RoleUtils can pick the
			// matching variant.
			vo.sex = playerBaseVo.sex;
			RoleUtils.ChangeRole(vo, player);
			// Parts that were just attached are moved onto the GUI layer too. Otherwise they could
			// drop out of the preview camera.
			NGUITools.SetChildLayer(player.transform, LayerType.LayerGUI);
		}
		
		public void OnDragMove(Vector2 delta) {
			// Each unit of horizontal drag turns the model -0.5 degrees. The turn is multiplied on
			// the left, so it happens around the parent's Y axis; a drag of 40 turns the model by
			// -20 degrees.
			playerTrans.localRotation = Quaternion.Euler(0f, -0.5f * delta.x, 0f) * playerTrans.localRotation;
		}
	}
}
