/*
 * Stores one player's level, attributes, currencies, scores and membership record, mostly as
 * public fields or properties that just wrap a private field. A few setters also keep a companion
 * value. When lingli, xiuwei or exp actually changes, the setter copies a value into curLingli,
 * curXiuWei or curExp, so readers can compare an earlier figure with the new one. Copper is split
 * between copper and lockCopper; allcopper both sums the two and splits a newly assigned total
 * back across them. Nothing here raises events or checks ranges, so any caller may assign any
 * value.
 */
using System.Collections.Generic;

namespace BrateLix.Scene.VO.Player
{
    public class PlayerInfoVo
    {
        public int level = 10;
        private int _exp;
        private int _expLim;
        public int liliang;
        public int minjie;
        public int zhili;
        public int fightingValue;
        public int lastSceneId;
        public int palyerId;
        private int _rongyu;
        private int _fentshentai_rongyu;
        private int _gongxun;
        public int xiuweijingjie;
        public string guangzhi;
        public int attackSpeed;
        private int _glod;
        private int _copper;
        private int _lockCopper;
        private int _jifen;
        public int tired = 20;
        public int curExp;
        public float curLingli;
        private float _lingli;
        private VipVo _vipVo;
        private int _xiuwei;
        public int curXiuWei;
        /// <summary>
        /// Created empty with the object, so callers can add weapons without a null check; the keys
        /// are whatever the caller supplies.
        /// </summary>
        public Dictionary<int, WeaponVo> weaponList = new Dictionary<int, WeaponVo>();
        public int reSetTime = 100000;
        private int _allcopper;
        private int _jingjiScore;
        private int _prestigeScore;
        private int _zhuXianRongru;
        public VipVo vipVo
        {
            get { return _vipVo; }
            set
            {
                this._vipVo = value;
            }
        }
        public float lingli
        {
            get { return _lingli; }
            set
            {
                // Assigning the same value again does nothing, so curLingli is touched only on a
                // real change.
                if (this._lingli != value)
                {
                    // While curLingli is still zero or below, it takes the new value; after that
                    // it takes the previous lingli. Example: starting from 0 and 0, setting 50
                    // gives curLingli 50; setting 80 next gives curLingli 50 and lingli 80.
                    if (curLingli > 0)
                        curLingli = _lingli;
                    else
                        curLingli = value;
                    this._lingli = value;
                }
            }
        }

        public int xiuwei
        {
            get { return _xiuwei; }
            set
            {
                if (this._xiuwei != value)
                {
                    // Same rule as lingli. The first change, while curXiuWei is not yet positive,
                    // copies the new value; later changes copy the old one.
                    if (curXiuWei > 0)
                        curXiuWei = _xiuwei;
                    else
                        curXiuWei = value;
                    this._xiuwei = value;
                }
            }
        }
        public int exp
        {
            get { return _exp; }
            set
            {
                if (this._exp != value)
                {
                    // Unlike lingli, curExp always receives the old exp. Changing exp from 0 to
                    // 120 leaves curExp at 0, and a later change to 200 sets curExp to 120.
                    curExp = _exp;
                    this._exp = value;
                }
            }
        }

        public int expLim
        {
            get { return _expLim; }
            set
            {
                if (this._expLim != value)
                {
                    Dictionary<string, int> dic = new Dictionary<string, int>();
                    dic.Add("preExpLim", _expLim);            
                    this._expLim = value;
                }
            }
        }

        public void change()
        {
         
        }

        public int glod
        {
            get { return _glod; }
            set { _glod = value; }
        }

        public int silver
        {
            get { return _copper; }
            set { }
        }

        public int copper
        {
            get { return _copper; }
            set { this._copper = value; }
        }

        public int lockCopper
        {
            get { return _lockCopper; }
            set { this._lockCopper = value; }
        }

        public int jifen
        {
            get { return _jifen; }
            set { this._jifen = value; }
        }

        public int allcopper
        {
            // The getter recomputes the total on every read and refreshes the cached field, so
            // _allcopper is current only after a read or write through this property.
            get { _allcopper = copper + lockCopper; return _allcopper; }
            set
            {
                _allcopper = value;
                // t is how far the new total exceeds the unlocked copper.
                int t = value - copper;
                // Example with copper 50 and lockCopper 30: setting 60 gives t = 10, so lockCopper
                // becomes 10 and copper stays 50. Setting 40 gives t = -10, so lockCopper drops to
                // 0 and copper to 40. A total equal to copper (t = 0) takes the else branch and
                // clears lockCopper.
                if (t > 0)
                {
                    lockCopper = t;
                }
                else
                {
                    lockCopper = 0;
                    copper += t;
                }                
            }
        }

        public int jingjiScore
        {
            get { return _jingjiScore; }
            set 
            {               
                // The equality checks in these score setters only skip writing an equal value;
                // there is no event or other side effect either way.
                if (this._jingjiScore != value)
                { 
                    this._jingjiScore = value;                   
                }
            }
        }

        public int prestigeScore
        {
            get 
            { 
                return _prestigeScore; 
            }
            set 
            {
                if (this._prestigeScore == value)
                {
                    return;
                }
                else
                {
                    this._prestigeScore = value;
                }
            }
        }

        public int rongyu
        {
            get { return _rongyu; }
            set 
            {
                if (this._rongyu != value)
                {
                    this._rongyu = value;
                }
            }
        }

        public int fengshentaiRrongyu
        {
            get { return _fentshentai_rongyu; }
            set
            {
                if (this._fentshentai_rongyu != value)
                {
                    this._fentshentai_rongyu = value;
                }
            }
        }

        public int gongxun
        {
            get { return _gongxun; }
            set
            {
                if (this._gongxun != value)
                {
                    this._gongxun = value;
                }
            }
        }

        public int zhuXianRongru
        {
            get { return _zhuXianRongru; }
            set { _zhuXianRongru = value; }
        }
    }
}
