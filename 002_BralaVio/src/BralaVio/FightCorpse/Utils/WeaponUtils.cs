/*
 * Builds a gun model from an equipment record: each nonzero attachment slot id is looked up in the
 * gun body's part list, its model is instantiated with lighting and shader settings applied, and
 * it is placed under a parent at a local position and rotation read from that part entry. LoadPart
 * instantiates a model and writes the part's pose into shared static fields, and GetWeaponByVO
 * reads that pose straight back, so each load must be followed by its placement before the next
 * load. MakePart instantiates and parents a single item without using any part list or stored
 * pose.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.VO.Goods;
using BralaVio.FightCorpse.VO.Equip;
using BrateLix.Scene.BackPack;
using BrateLix.Resources;
using BrateLix.Scene.Characters;
using BrateLix.Scene.VO.BackPack;

namespace BralaVio.FightCorpse.Utils
{
    public class WeaponUtils
    {
        /// <summary>
        /// Basic item data for the part most recently matched by LoadPart; it is overwritten on
        /// each match.
        /// </summary>
        private static GoodsBasic itemBasic = null;
        private static GameObject weapon = null;
        /// <summary>
        /// Part list of the gun body being assembled, set by GetWeaponByVO and searched by
        /// LoadPart, so LoadPart depends on GetWeaponByVO having run first.
        /// </summary>
        private static List<PartVO> parts = null;
        /// <summary>
        /// Local position of the part just loaded, parsed by LoadPart and read by GetWeaponByVO
        /// right after each call.
        /// </summary>
        private static Vector3 vec3 = Vector3.zero;
        /// <summary>
        /// Position passed to InstantiateWeapon by LoadPart; the code shown never changes it from
        /// zero.
        /// </summary>
        private static Vector3 gunVec3 = Vector3.zero;
        /// <summary>
        /// Local rotation of the part just loaded, built by LoadPart from Euler angles and paired
        /// with vec3.
        /// </summary>
        private static Quaternion quaternion;

        /// <summary>
        /// Looks up the equipment record by id, then assembles it under parent with no VIP effect.
        /// </summary>
        public static void GetWeaponByVO(int id ,Transform parent)
        {
            EquipVO vo = EquipManager.Instance.GetEquipById(id);
            GetWeaponByVO(vo, parent);
        }

        public static void GetWeaponByVO(EquipVO vo, Transform parent)
        {
            GetWeaponByVO(vo, parent,false);
        }

        /// <summary>
        /// Sets the record's basicId to the gun body id before loadBasic, which changes the
        /// caller's record, so the part list taken from basic belongs to the gun body. Slots are
        /// built in a fixed order, and each child gets a fixed name.
        /// </summary>
        public static void GetWeaponByVO(EquipVO vo, Transform parent,bool vipGun)
        {
            vo.basicId = vo.gunBodyId;
            vo.loadBasic();
            GoodsBasic basic = vo.basic;
            parts = basic.parts;

            // A slot id of zero means the slot is empty and is skipped. A nonzero id missing from
            // the part list makes LoadPart return null, and that slot is also skipped.
            if (vo.cartridgeId != 0)
            {
                weapon = LoadPart(vo.cartridgeId);

                if (weapon != null)
                {
                    weapon.name = "clip";

                    // The parent is set before the local pose is applied, so vec3 and quaternion
                    // are taken relative to parent. The child then gets the parent's layer.
                    weapon.transform.parent = parent;

                    weapon.transform.localPosition = vec3;
                    weapon.transform.localRotation = quaternion;
                    NGUITools.SetChildLayer(weapon.transform, parent.gameObject.layer);
                }
            }
            if (vo.buttstockId != 0)
            {
                weapon = LoadPart(vo.buttstockId);
                
                if (weapon != null)
                {
                    weapon.name = "buttstock";

                    weapon.transform.parent = parent;

                    weapon.transform.localPosition = vec3;
                    weapon.transform.localRotation = quaternion;
                    NGUITools.SetChildLayer(weapon.transform, parent.gameObject.layer);
                }
            }
            if (vo.otherId != 0)
            {
                weapon = LoadPart(vo.otherId);
                
                if (weapon != null)
                {
                    weapon.name = "other";

                    weapon.transform.parent = parent;

                    weapon.transform.localPosition = vec3;
                    weapon.transform.localRotation = quaternion;
                    NGUITools.SetChildLayer(weapon.transform, parent.gameObject.layer);
                }
            }
            if (vo.gunBodyId != 0)
            {
                weapon = LoadPart(vo.gunBodyId);
            
                if (weapon != null)
                {
                    weapon.name = "gunBody";

                    weapon.transform.parent = parent;

                    weapon.transform.localPosition = vec3;
                    weapon.transform.localRotation = quaternion;
                    NGUITools.SetChildLayer(weapon.transform, parent.gameObject.layer);

                    // The VIP effect is added only on the gun body, and only when the caller asks
                    // for it and the current role is VIP.
                    if (vipGun && RoleManager.Instance.roleBaseInfo.isVip)
                    {
                        GameObject eff = EffectManager.Instance.CreateEffect(Vector3.zero, "qiangVIP", weapon.transform.forward);
                        if (eff != null)
                        {
                            // The effect is made a child of the gun body with zero local offset,
                            // so it moves with the gun.
                            eff.transform.parent = weapon.transform;
                            eff.transform.localPosition = Vector3.zero;

                        }
                    }
                }
            }
            if (vo.finderAdapterId != 0)
            {
                weapon = LoadPart(vo.finderAdapterId);
                
                if (weapon != null)
                {
                    weapon.name = "finderAdapter";

                    weapon.transform.parent = parent;

                    weapon.transform.localPosition = vec3;
                    weapon.transform.localRotation = quaternion;
                    NGUITools.SetChildLayer(weapon.transform, parent.gameObject.layer);
                }
            }
            if (vo.mufflerId != 0)
            {
                weapon = LoadPart(vo.mufflerId);
                
                if (weapon != null)
                {
                    weapon.name = "muffier";
                    weapon.transform.parent = parent;

                    weapon.transform.localPosition = vec3;
                    weapon.transform.localRotation = quaternion;
                    NGUITools.SetChildLayer(weapon.transform, parent.gameObject.layer);
                }
            }
            if (vo.guardTimberId != 0)
            {
                weapon = LoadPart(vo.guardTimberId);
                if (weapon != null)
                {
                    weapon.name = "guardTimber";
                    weapon.transform.parent = parent;

                    weapon.transform.localPosition = vec3;
                    weapon.transform.localRotation = quaternion;
                    NGUITools.SetChildLayer(weapon.transform, parent.gameObject.layer);
                }
            }
            if (vo.saggingId != 0)
            {
                weapon = LoadPart(vo.saggingId);

                if (weapon != null)
                {
                    weapon.name = "sagging";
                    weapon.transform.parent = parent;

                    weapon.transform.localPosition = vec3;
                    weapon.transform.localRotation = quaternion;
                    NGUITools.SetChildLayer(weapon.transform, parent.gameObject.layer);
                }
            }
        }

        /// <summary>
        /// Instantiates one item by id and sets its renderer up the same way LoadPart does. It
        /// skips the part list lookup and sets no local pose, so the object keeps the placement it
        /// had when it was parented.
        /// </summary>
        public static GameObject MakePart(int partId, Transform parent)
        {
            GoodsBasic itemBasic = GoodsListManage.Instance.getBasicGood(partId);

            GameObject weapon = ResourcesManager.Instance.InstantiateWeapon(itemBasic.modelId, Vector3.zero);

            if (weapon)
            {
                // The renderer is looked for on the root first, then on the first child that has
                // one.
                MeshRenderer renderer = weapon.GetComponent<MeshRenderer>();

                if (renderer == null)
                {
                    renderer = weapon.GetComponentInChildren<MeshRenderer>();
                }

                // Light probes and shadows are turned off on the renderer.
                renderer.useLightProbes = false;
                renderer.castShadows = false;
                renderer.receiveShadows = false;

                // The texture is replaced only when the basic item names one, loaded from under
                // "Weapon/".
                if (itemBasic.texture != string.Empty)
                {
                    renderer.material.mainTexture = ResourcesManager.Instance.LoadTexture("Weapon/" + itemBasic.texture);
                }
                renderer.material.shader = RoleUtils.mShader;
                renderer.material.color = Color.white;

                weapon.transform.parent = parent;
            }
            return weapon;
        }

        /// <summary>
        /// Returns a new instance only when partId matches a goods_id in parts, and null otherwise.
        /// When a model is created it also writes the part's pose into vec3 and quaternion.
        /// </summary>
        private static GameObject LoadPart(int partId)
        {
            foreach (PartVO pvo in parts)
            {
                if (partId == pvo.goods_id)
                {
                    itemBasic = GoodsListManage.Instance.getBasicGood(partId);

                    GameObject weapon = ResourcesManager.Instance.InstantiateWeapon(itemBasic.modelId, gunVec3);

                    if (weapon != null)
                    {
                        MeshRenderer renderer = weapon.GetComponent<MeshRenderer>();

                        if (renderer == null)
                        {
                            renderer = weapon.GetComponentInChildren<MeshRenderer>();
                        }

                        renderer.useLightProbes = false;
                        renderer.castShadows = false;
                        renderer.receiveShadows = false;

                        if (itemBasic.texture != string.Empty)
                        {
                            renderer.material.mainTexture = ResourcesManager.Instance.LoadTexture("Weapon/" + itemBasic.texture);
                        }
                        renderer.material.shader = RoleUtils.mShader;
                        renderer.material.color = Color.white;

                        // The position string is split into three comma-separated floats in
                        // invariant culture, so '.' is the decimal mark whatever the locale. For
                        // example, "0.1,-0.2,0.5" gives vec3 (0.1, -0.2, 0.5). Fewer than three
                        // fields throws an index exception, and a non-numeric field throws a
                        // format exception.
                        string[] s = pvo.v.Split(',');
                        vec3.x = float.Parse(s[0], CultureInfo.InvariantCulture);
                        vec3.y = float.Parse(s[1], CultureInfo.InvariantCulture);
                        vec3.z = float.Parse(s[2], CultureInfo.InvariantCulture);

                        s = pvo.r.Split(',');
                        // The rotation string holds Euler angles in degrees. For example, "0,90,0"
                        // gives a 90 degree turn about Y.
                        quaternion = Quaternion.Euler(float.Parse(s[0], CultureInfo.InvariantCulture), float.Parse(s[1], CultureInfo.InvariantCulture), float.Parse(s[2], CultureInfo.InvariantCulture));
                    }
                    // If instantiation fails, null is returned and vec3 and quaternion keep their
                    // previous values, but the caller skips null parts.
                    return weapon;
                }
            }
            return null;
        }
    }
}
