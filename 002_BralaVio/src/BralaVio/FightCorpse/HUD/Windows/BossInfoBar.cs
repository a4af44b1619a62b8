/*
 * Shows a boss's name, HP text and a four-layer health bar while a MonsterVo is attached. Show
 * binds the monster, restores each layer to full width, turns each layer on and activates the
 * object. FixedUpdate then reads hp and maxHp on every physics step, picks the layer for the
 * current quarter of health and shrinks that layer's width. It calls Hide once hp is zero or
 * below. proSpriteArr needs at least four sprites: index 0 covers the top quarter of health and
 * index 3 the bottom quarter.
 */
using UnityEngine;
using BrateLix.Scene.VO;

namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// BOSS 头像
    /// </summary>
    public class BossInfoBar: GameBehaviour
    {
        /// <summary>
        /// 控件  
        /// </summary>
        public UILabel labName;

        public UISlider HPBar;

        public UILabel labHp;

        public UISprite[] proSpriteArr;

        
        /// <summary>
        /// 当前是否显示血条
        /// </summary>
        [HideInInspector]
        public bool isShow = false;

        /// <summary>
        /// 怪物信息
        /// </summary>
        private MonsterVo monsterVo = null;

        private UISprite proSprite;

        private UISprite preProSprite;

        /// <summary>
        /// One quarter of max HP. Each of the four sprite layers stands for one such slice.
        /// </summary>
        private float step = 1f / 4f;//表示2份血的间隔

        public override void OnAwake()
        {
            // The bar stays inactive until Show is called.
            this.gameObject.SetActive(false);
            base.OnAwake();
        }

        /// <summary>
        /// 显示血条 在下一针时显示，
        /// 更新时使用fixUpdate防止血条闪烁
        /// </summary>
        public void Show(MonsterVo vo)
        {
            this.monsterVo = vo;
            labName.text = monsterVo.name;
            for (int i = 0; i < proSpriteArr.Length; i++)
            {
                // 248 is the full width of a layer. FixedUpdate uses the same constant as the base
                // for its width math.
                proSpriteArr[i].width = 248;
                proSpriteArr[i].gameObject.SetActive(true);
            }
            proSprite = null;
            preProSprite = null;
            this.gameObject.SetActive(true);
            isShow = true;
        }

        /// <summary>
        /// 血条
        /// </summary>
        public void Hide()
        {
            this.monsterVo = null;
            isShow = false;
            this.gameObject.SetActive(false);
        }

        /// <summary>
        /// 血条更新时使用Fixupdate防止闪烁 
        /// </summary>
        public void FixedUpdate()
        {
            // Nothing is drawn until Show has bound a monster, and nothing after Hide has cleared
            // it.
            if (!isShow || null == monsterVo)
            {
                return;
            }

            if (monsterVo.hp > 0)//角色没有死掉
            {
                // At full HP the layers keep the widths Show gave them, and only the label below
                // is refreshed.
                if (monsterVo.hp < monsterVo.maxHp)//血量有变化
                {
                    // Example: hp 600 of 1000 gives a ratio of 0.6, which falls in (0.5, 0.75].
                    // Layer 1 is then used with width ceil(248 * (1 - (0.75 - 0.6) / 0.25)) =
                    // ceil(99.2) = 100.
                    float ratio = (float)monsterVo.hp / (float)monsterVo.maxHp;
                    if (ratio >= 0 && ratio <= step)
                    {
                        proSprite = proSpriteArr[3];
                        proSprite.width = Mathf.CeilToInt(248 * (1 - (step - ratio) / step));
                        // If a layer recorded on an earlier step differs from the current one,
                        // that earlier layer is hidden and the current one becomes the record.
                        if (preProSprite != proSprite && preProSprite != null)
                        {
                            preProSprite.gameObject.SetActive(false);
                            preProSprite = proSprite;
                        }
                    }
                    else if (ratio > step && ratio <= 2 * step)
                    {
                        proSprite = proSpriteArr[2];
                        proSprite.width = Mathf.CeilToInt(248 * (1 - (2 * step - ratio) / step));
                        if (preProSprite != proSprite && preProSprite != null)
                        {
                            preProSprite.gameObject.SetActive(false);
                            preProSprite = proSprite;
                        }
                    }
                    else if (ratio > 2 * step && ratio <= 3 * step)
                    {
                        proSprite = proSpriteArr[1];
                        proSprite.width = Mathf.CeilToInt(248 * (1 - (3 * step - ratio) / step));
                        if (preProSprite != proSprite && preProSprite != null)
                        {
                            preProSprite.gameObject.SetActive(false);
                            preProSprite = proSprite;
                        }
                    }
                    else if (ratio > 3 * step && ratio <= 4 * step)
                    {
                        proSprite = proSpriteArr[0];
                        // The top quarter rounds down where the other quarters round up. This
                        // branch always records its layer as the previous one for later switches.
                        proSprite.width = Mathf.FloorToInt(248 * (1 - (4 * step - ratio) / step));
                        preProSprite = proSprite;
                    }
                   
                }
                // The label shows current and max HP, for example "600 /1000".
                labHp.text = monsterVo.hp + " /" + monsterVo.maxHp;
            }
            else //死掉了隐藏血条
            {
                // Hide clears monsterVo, so the guard at the top skips every later step until Show
                // is called again.
                Hide();
            }

        }

       
    }
}
