/*
 * Base lookup for weapons and their animator controller names. These virtual methods return null
 * and an empty string, and BaseWeapon treats the empty string as no controller.
 */
namespace BrateLix.Scene.Weapon
{
    public class WeaponManager
    {

        public virtual BaseWeapon GetWeaponById(int id)
        {
            BaseWeapon weapon = null;
            return weapon;
        }

        public virtual string GetAnimationControll(int type, int sex)
        {
            return string.Empty;
        }
    }
}
