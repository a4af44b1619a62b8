namespace BrateLix.Scene.VO
{
	// a role the player may create (CreateRoleWindow)
	public class BaseRoleVo
	{
		public int Realm;
		public int Career;
		public int Sex;
		public string Name = string.Empty;
		public int hair;
		public int face;
	}
}
