/*
 * The game's weapon lookup. A weapon id is the gun's subtype (0 for monsters, 100 without a gun);
 * each character gets its own BaseWeapon, and a player's animator controller is chosen by gun
 * subtype and sex: Animations/Player/<Boy|Girl><subtype>.
 */
using BrateLix.Scene.Weapon;

namespace BralaVio.FightCorpse.Scene.Weapon
{
	public class NWeaponManager : WeaponManager
	{
		public override BaseWeapon GetWeaponById(int id)
		{
			BaseWeapon weapon = new BaseWeapon();
			weapon.Id = id;
			return weapon;
		}

		public override string GetAnimationControll(int type, int sex)
		{
			return "Player/" + (sex == SexType.GIRL ? "Girl" : "Boy") + type;
		}
	}
}
