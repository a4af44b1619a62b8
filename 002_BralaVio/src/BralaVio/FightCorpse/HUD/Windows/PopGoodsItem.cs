/*
 * Moves an icon to a target point and, when a value item is given, tells that item the amount it
 * just gained before the icon destroys itself. SetData sets the target, the sprite and the amount
 * and must run before Start, which runs on the first frame after the object is enabled. Start runs
 * a linear iTween move lasting movetime. At movetime it calls ValueItemEffect, and at movetime +
 * 0.5s DoDestory removes the object. With the default 0.5s, that is 0.5s and 1.0s.
 */
using UnityEngine;
using BralaVio.FightCorpse.HUD.Windows;
using BrateLix.Scene.Characters;

/// <summary>
/// 飘动的物品
/// </summary>
namespace BralaVio.FightCorpse.HUD.Windows
{
    public class PopGoodsItem : MonoBehaviour
    {
        /// <summary>
        /// 物品的icon对象
        /// </summary>
        public UISprite icon;
        /// <summary>
        /// 飘动的目标点
        /// </summary>
        private Vector3 targetPos;
        /// <summary>
        /// 物品的父物体ValueItem 用于动态改变item的值
        /// </summary>
        private ValueItem valueItem;
        /// <summary>
        /// 当前的值
        /// </summary>
        public int curValue;
        /// <summary>
        /// 值的改变
        /// </summary>
        private int changeValue;
        /// <summary>
        /// 目标 运动时间
        /// </summary>
        private float movetime = 0.5f;
        /// <param name="pos">目标位置</param>
        /// <param name="type">物品类型 1 为金币 2 为items</param>
        /// <param name="item">所对应的ValueItem  GamePlayerExpItem GamePlayerCoinItem</param>
        /// <param name="value">物品的值</param>
        public void SetData(Vector3 pos, int type, ValueItem item, int value)
        {
            valueItem = item;
            changeValue = value;
            // Adds to the running total instead of replacing it, so calling SetData twice on one
            // item adds both values.
            curValue += changeValue;

            targetPos = pos;
            // Type 1 uses the 34x34 coin sprite. Every other type uses the 49x37 box sprite.
            if (type == 1)
            {
                icon.spriteName = "xiaocoin";
                icon.width = 34;
                icon.height = 34;
            }
            else
            {
                icon.spriteName = "lbox01";
                icon.width = 49;
                icon.height = 37;
            }
        }

        void Start()
        {
            // The move always starts from the parent's origin, whatever position the object was
            // created at.
            transform.localPosition = Vector3.zero;

            MoveToTargetPos();
            Invoke("DoDestory", movetime + 0.5f);
            //如果valueItem 不为空的  应该让他动态变化
            if (valueItem != null)
            {
                // The value change is scheduled for the moment the icon arrives, not for the
                // moment it is spawned.
                Invoke("ValueItemEffect", movetime);
            }

        }
        void ValueItemEffect()
        {
            valueItem.ValueChangeEffct(changeValue);
        }
        /// <summary>
        /// 向目标点移动
        /// </summary>
        private void MoveToTargetPos()
        {
            iTween.MoveTo(gameObject,
            iTween.Hash(
                "position", targetPos,//目标位置
                    "time", movetime,//运动时间
                     "easetype", iTween.EaseType.linear
            ));

        }
        /// <summary>
        /// 销毁自身
        /// </summary>
        private void DoDestory()
        {
            // Any scheduled calls are cancelled before the object is destroyed.
            CancelInvoke("DoDestory");
            CancelInvoke("ValueItemEffect");
            Destroy(gameObject);
        }

    }






}
