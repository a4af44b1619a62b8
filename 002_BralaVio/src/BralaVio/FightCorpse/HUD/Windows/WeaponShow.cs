/*
 * Displays a 3D weapon model inside a GUI window. ShowWeapon replaces the previous model with a
 * fresh root object that WeaponUtils fills from an EquipVO. Change swaps one attachment under that
 * root for a newly loaded model, and OnDrag and RotateWeapon turn the root. ShowWeapon must run
 * before Change, OnDrag or RotateWeapon, because all three use boxTrans.
 */
using UnityEngine;
using BralaVio.FightCorpse.Configs;
using BralaVio.FightCorpse.Utils;
using BralaVio.FightCorpse.VO.Equip;
using BrateLix.Resources;

namespace BralaVio.FightCorpse.HUD.Windows
{
    public class WeaponShow : GameBehaviour
    {
        private GameObject weapon;
        private Transform item;
        private Transform boxTrans;
        private GameObject box;

        public override void OnAwake()
        {
            base.OnAwake();
        }

        public void ShowWeapon(EquipVO vo)
        {
            if (weapon != null)
            {
                Destroy(weapon);
            }

            if(box != null)
            {
                Destroy(box);
            }

            // A new empty root is built on every call. The previous root is destroyed just above,
            // but Destroy only takes effect at the end of the frame.
            box = new GameObject();
            boxTrans = box.transform;
            WeaponUtils.GetWeaponByVO(vo, boxTrans);
            // The root is parented after the model is built, so the layer, turn and local
            // placement below apply to the whole model under this window.
            boxTrans.parent = transform;
            NGUITools.SetChildLayer(boxTrans.transform, LayerType.LayerGUI);
            // The 180 degree turn about Y is the same pose that RotateWeapon restores.
            boxTrans.Rotate(0, 180, 0);
            boxTrans.localPosition = new Vector3(270, 42, -250);
            boxTrans.localScale = new Vector3(450, 450, 450);
        }

        /// <summary>
        /// Same as the overload above, except the caller supplies the local position and scale
        /// instead of (270, 42, -250) and 450.
        /// </summary>
        public void ShowWeapon(EquipVO vo, Vector3 pos, Vector3 scale)
        {
            if (weapon != null)
            {
                Destroy(weapon);
            }

            if (box != null)
            {
                Destroy(box);
            }

            box = new GameObject();
            boxTrans = box.transform;
            WeaponUtils.GetWeaponByVO(vo, boxTrans);
            boxTrans.parent = transform;
            NGUITools.SetChildLayer(boxTrans.transform, LayerType.LayerGUI);
            boxTrans.Rotate(0, 180, 0);
            boxTrans.localPosition = pos;
            boxTrans.localScale = scale;
        }

        public void Change(int type, string modelId, string texture)
        {
            item = null;

            // Maps the slot type to the child name used as that attachment's mount point. Any type
            // outside 0 to 5 leaves item null, and the method then does nothing.
            switch (type)
            {
                case 4:
                    item = boxTrans.FindChild("muffier");
                    break;

                case 1:
                    item = boxTrans.FindChild("finderAdapter");
                    break;

                case 3:
                    item = boxTrans.FindChild("clip");
                    break;

                case 0:
                    item = boxTrans.FindChild("buttstock");
                    break;

                case 5:
                    item = boxTrans.FindChild("guardTimber");
                    break;

                case 2:
                    item = boxTrans.FindChild("sagging");
                    break;
            }

            if (item)
            {
                GameObject push = ResourcesManager.Instance.InstantiateWeapon(modelId, Vector3.zero);

                if (push)
                {
                    Transform trans = push.transform;
                    // The new piece takes the old mount's name, so a later Change with the same
                    // type finds this piece and replaces it.
                    trans.name = item.name;
                    NGUITools.SetLayer(push, LayerType.LayerGUI);
                    trans.parent = boxTrans;
                    // The parent is set first, then the world position and rotation are copied
                    // from the old mount.
                    trans.position = item.position;
                    trans.rotation = item.rotation;
                    trans.localScale = item.localScale;

                    MeshRenderer mr = push.GetComponent<MeshRenderer>();

                    // The renderer is looked for on the root object first, then in its children.
                    if (mr == null)
                    {
                        mr = push.GetComponentInChildren<MeshRenderer>();
                    }

					mr.useLightProbes = false;

					mr.castShadows = false;

					mr.receiveShadows = false;

					// Only a nonempty texture name loads "Weapon/" plus that name. Otherwise the
					// model keeps its own texture.
					if(texture != string.Empty)
					{
						mr.material.mainTexture = ResourcesManager.Instance.LoadTexture("Weapon/" + texture);
					}

					mr.material.shader = RoleUtils.mShader;
					mr.material.color = Color.white;
				}

				// The old mount is detached before Destroy because destruction is deferred to the
				// end of the frame. While it is still a child, a FindChild by the same name in
				// that frame could return it instead of the new piece. This also runs when loading
				// failed, which leaves the slot empty.
				item.parent = null;
				Destroy(item.gameObject);
			}
		}

		public void OnDrag(Vector2 delta)
		{
			// Turns the model about its own up axis by delta.x degrees. For example, a drag of 30
			// units to the right turns it 30 degrees.
			boxTrans.transform.Rotate(Vector3.up, delta.x, Space.Self);
		}

		public void RotateWeapon()
		{
			// Resets the model to the pose ShowWeapon sets, undoing any drag.
			boxTrans.localRotation = Quaternion.Euler(0, 180, 0);
		}
	}
}
