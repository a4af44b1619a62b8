/*
 * Builds and dresses role models. CreateRole instantiates the model of the cloth, applies its skin
 * and shader, optionally parents a shadow under it, and mounts the gun at a fixed bone path in the
 * right hand. ChangeRole later swaps the gun or the fashion skin on an existing model. Both look
 * up that bone path by name, so a model without it gets no gun.
 */
using UnityEngine;
using BralaVio.FightCorpse.VO.Equip;
using BralaVio.FightCorpse.VO.Role;
using BrateLix.Resources;

namespace BralaVio.FightCorpse.Utils
{
    // builds a role model (Prefab/Role/<cloth modelId>) with its skin, shadow and gun
    public class RoleUtils
    {
        /// <summary>
        /// Shader.Find runs once, when the class is initialized; every skinned renderer of a
        /// dressed role is switched to this shader.
        /// </summary>
        public static Shader mShader = Shader.Find("Mobile/Diffuse");

        /// <summary>
        /// The full path from the model root to the right-hand mount; FindChild returns null if any
        /// step of the name differs.
        /// </summary>
        private const string GUN_PATH = "B_root/Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Neck/Bip001 R Clavicle/Bip001 R UpperArm/Bip001 R Forearm/Bip001 R Hand/B_gun";

        public static GameObject CreateRole(RoleVO vo)
        {
            return CreateRole(vo, null, false, false);
        }

        public static GameObject CreateRole(RoleVO vo, Transform parent, bool noShadow, bool vipGun)
        {
            // bodyUp takes the role's sex first, because SetSkin picks the texture by bodyUp's
            // sex.
            vo.bodyUp.sex = vo.sex;
            GameObject role = ResourcesManager.Instance.InstantiatePlayerObject(vo.bodyUp.getModelId(vo.sex), Vector3.zero);
            // Without a parent, the model stays at the scene root.
            if (parent != null) role.transform.parent = parent;
            SetSkin(vo.bodyUp, role);
            if (!noShadow)
            {
                //keeps its clone name: Shadow(Clone)/Shadow is looked up by the callers
                GameObject shadow = ResourcesManager.Instance.InstantiatePlayerObject("Shadow", Vector3.zero);
                if (shadow != null)
                {
                    shadow.transform.parent = role.transform;
                    shadow.transform.localPosition = Vector3.zero;
                }
            }
            Transform gun = role.transform.FindChild(GUN_PATH);
            // A gunBodyId of 0 means no gun is mounted.
            if (gun != null && vo.weapon.gunBodyId != 0)
            {
                WeaponUtils.GetWeaponByVO(vo.weapon, gun, vipGun);
            }
            return role;
        }

        // puts a weapon in the role's hand or a fashion's skin on the role
        public static void ChangeRole(EquipVO vo, GameObject role)
        {
            if (vo.isWeapon())
            {
                Transform gun = role.transform.FindChild(GUN_PATH);
                if (gun == null) return;
                // Every existing child of the mount is destroyed before the new weapon is
                // attached.
                for (int i = gun.childCount - 1; i >= 0; i--)
                {
                    Object.Destroy(gun.GetChild(i).gameObject);
                }
                WeaponUtils.GetWeaponByVO(vo, gun);
            }
            else if (vo.isFasion())
            {
                // Equipment that is neither a weapon nor a fashion item is ignored.
                SetSkin(vo, role);
            }
        }

        private static void SetSkin(EquipVO vo, GameObject role)
        {
            string texture = vo.getTexture(vo.sex);
            foreach (Renderer renderer in role.GetComponentsInChildren<SkinnedMeshRenderer>())
            {
                // An empty texture name keeps the current texture but still switches the shader.
                // Reading material gives each renderer its own material instance, so the shared
                // asset is not changed.
                if (texture != string.Empty)
                {
                    renderer.material.mainTexture = ResourcesManager.Instance.LoadTexture("Role/" + texture);
                }
                renderer.material.shader = mShader;
            }
        }
    }
}
