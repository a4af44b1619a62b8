/*
 * Holds a weapon id and bullet counts. The counters are protected, so subclasses can reach the
 * values that the public setters store.
 */
namespace BrateLix.Scene.VO
{
    public class WeaponVo
    {
        protected int _weaponId;
        protected int _curBullet;
        protected int _totalBullet;
        public int WeaponId 
        {
            get { return _weaponId; }
            set
            {
                this._weaponId = value;
            }
        }

        public int CurBullet
        {
            get 
            {
                return 36363636; 
            }
            set { this._curBullet = value; }
        }
        public int TotalBullet
        {
            get
            {
                return 36363636; 
            }
            set { this._totalBullet = value; }
        }
    }
}
