/*
 * Converts between world positions and a square tile grid on the X–Z plane, and turns directions
 * into angles or eight-way codes. Joystick input passes through TranWorldVector, which rotates it
 * by the main camera's yaw. The angle and GetDir methods then flatten it to the ground plane and
 * measure it against a fixed axis. GetMoveStep turns direction codes back into one-tile steps, and
 * CheckCanMove tests a tile against map-block colliders.
 */
using UnityEngine;

public class TileUtil 
{
		public static float CharacterBottom = 0.1f;
		/// <summary>
		/// Every conversion scales by this value, so changing it resizes the whole grid.
		/// </summary>
		public static float tileWidth = 1f;
		public const float FloatPrecision = 1000f;
		public const float PrecisionFactor = 0.001f;
		public static int noDir = 0;
		public static int STOP_ATTACK = 361;
	    public static  int ATTACK = 1;
		public static int MaxPathNum = 100;
						
		public static Vector3 HIDEN_POS = new Vector3 (1000, 0, 0);
						
		
		
		/// <summary>
		/// World X becomes tile x and world Z becomes tile y. Floor division rounds negatives down,
		/// so (2.7, 5, -0.3) gives (2, -1).
		/// </summary>
		public static Vector2 changePixsToTile(Vector3 pos){
				Vector2 result = Vector2.zero;
				result.x = changeXToTile(pos.x);
				result.y = changeYToTile(pos.z);
				return result;
		}
		
		/// <summary>
		/// Returns the tile centre at ground height, so (2, -1) becomes (2.5, 0, -0.5). Components
		/// are truncated to int first.
		/// </summary>
		public static Vector3 changeTileToPixs(Vector2 pos){
				Vector3 result = Vector3.zero;
				result.x = changeXToPixs((int)pos.x);
				result.z = changeYToPixs((int)pos.y);
				result.y = 0;
				return result;
		}
		
		public static int changeXToTile(float num)
		{
				return Mathf.FloorToInt (num / tileWidth);
		}
		
		public static int changeYToTile(float num)
		{
				return Mathf.FloorToInt (num / tileWidth);
		}
		
		public static float changeXToPixs(int num)
		{
				return num * tileWidth + tileWidth / 2;
		}
		
		public static float changeYToPixs(int num)
		{
				return num * tileWidth + tileWidth / 2;
		}	
		
		/// <summary>
		/// Measures from +X and uses the reflex angle unless Z is positive: +Z gives 90, -X gives
		/// 180, -Z gives 270, and +X itself gives 360 rather than 0.
		/// </summary>
		public static int GetAttackRotation (Vector3 dirF)
		{
				Vector3 mf = dirF - Vector3.Project(dirF, Vector3.up);
				Vector3 mt = Vector3.right - Vector3.Project(Vector3.right, Vector3.up);
				float angle = 0;
				if (mf.z > 0) {
						angle = Vector3.Angle (mf, mt);
				} else {
						angle = 360 - Vector3.Angle (mf, mt);   				
				}
				return (int)angle;
		}
		
		private static Quaternion screenMovementSpace;
		private static Vector3 screenMovementForward;
		private static Vector3 screenMovementRight;
		/// <summary>
		/// Rotates stick input by the main camera's yaw so that stick up points where the camera
		/// faces: at yaw 90, (0, 1) becomes (1, 0, 0). The three static fields are overwritten on
		/// every call.
		/// </summary>
		public static Vector3 TranWorldVector(Vector2 dir){
				screenMovementSpace = Quaternion.Euler (0, Camera.main.transform.eulerAngles.y, 0);
				screenMovementForward = screenMovementSpace * Vector3.forward;
				screenMovementRight = screenMovementSpace * Vector3.right;
				Vector3 fireRot=Vector3.zero;
				fireRot = dir.x * screenMovementRight + dir.y * screenMovementForward;
				return fireRot;
		}
		
		//dirT to dirF--dirT+
		public static int GetRotation2 (Vector3 dirF, Vector3 dirT)
		{
				// Only dirF's Z sign picks the reflex branch, so with dirT = +X this runs
				// counter-clockwise seen from above: +X gives 0, +Z gives 90 and -Z gives 270.
				Vector3 mf = dirF - Vector3.Project(dirF, Vector3.up);
				Vector3 mt = dirT - Vector3.Project(dirT, Vector3.up);
				float angle = 0;
				if (mf.z < 0) {
						angle = 360 - Vector3.Angle (mf, mt);
				} else {
						angle = Vector3.Angle (mf, mt);
				}
				return (int)angle;
		}
		
		//dirF to dirT+
		public static int GetRotation (Vector3 dirF, Vector3 dirT)
		{
				// Here dirF's X sign picks the branch, so with dirT = +Z the result is a clockwise
				// bearing: +X gives 90, -Z 180, -X 270, and +Z itself 360.
				Vector3 mf = dirF - Vector3.Project(dirF, Vector3.up);
				Vector3 mt = dirT - Vector3.Project(dirT, Vector3.up);
				float angle = 0;
				if (mf.x > 0) {
						angle = Vector3.Angle (mf, mt);
				} else {
						angle = 360 - Vector3.Angle (mf, mt);   				
				}
				return (int)angle;
		}
		
		public static int GetFireAngle (Vector2 dir)
		{
				// At camera yaw 0, stick right gives 90 and stick up gives 360.
				Vector3 fireRot=TranWorldVector(dir);
				return TileUtil.GetRotation (fireRot, Vector3.forward); 
		}
		
		public static int GetMoveAngle(Vector2 dir){
				// At camera yaw 0, stick up gives 90 and stick right gives 0.
				Vector3 moveRot=TranWorldVector(dir);
				return TileUtil.GetRotation2 (moveRot, Vector3.right); 
		}
		
		//dirF to dirT+
		public static int GetJostickMoveDir(Vector2 dir){
			// Buckets the same camera-relative vector into codes 1 to 8.
			Vector3 moveRot=TranWorldVector(dir);
            return TileUtil.GetDir(moveRot,Vector3.right);
		}
		
		
	 
	  public static int GetMoveTypeDir (Vector3 dirF, Vector3 dirT)
    {
        Vector3 mf = dirF - Vector3.Project(dirF, Vector3.up);
        Vector3 mt = dirT - Vector3.Project(dirT, Vector3.up);
        // mf is rounded down to tenths before measuring, so 0.99 counts as 0.9. The side of mt
        // that mf lies on picks the branch.
        mf.x = Mathf.Floor(mf.x*10)/10;
        mf.z = Mathf.Floor(mf.z*10)/10;
        dirT.x = Mathf.Floor (dirT.x*10)/10;
        dirT.z = Mathf.Floor (dirT.z*10)/10;
        int res = 3;
        int angle = 0;
        if (Vector3.Cross(mt, mf).y < 0)
        {
            angle = Mathf.FloorToInt(Vector3.Angle(mf, mt));
        }
        else
        {
            angle = Mathf.FloorToInt(360 - Vector3.Angle(mf, mt));
        }
        int offset = 45;
        // An mf 90° to the left of mt gives 90, in the Left band, one 90° to the right gives
        // 270, in the Right band, and one opposite mt gives 180, in the Back band. Angles up to 45
        // and from 315 keep the default 3.
        if (angle > (1 * 90 - offset) && angle < (1 * 90 + offset))
        {
            res = (int)MoveAniType.Left;
        }
        else if (angle >= (1 *90 +offset) && angle <=  (2 * 90)+offset)
        {
            res = (int)MoveAniType.Back;
        }
        else if (angle >(2 * 90) + offset && angle <(3 * 90) + offset)
        {
            res = (int)MoveAniType.Right;
        }
        else if (angle >= (3 * 90)+offset && angle <= (4 * 90))
        {
            res = 3;

        }
        else if (angle >= offset && angle <= (1 * 90) - offset)
        {
            res = 3;
        }
        return res;

    }
		
		
			/// <summary>
			/// Uses 45° steps counter-clockwise from right: up is 90 and down_right is 315. Unknown
			/// values return 0, the same as right.
			/// </summary>
			public static int GetAngleByDir(int dir)
		{
				int angle = 0;
				switch (dir) {
						case (int)CharDir.right:
				angle = 0;
				break;
						case (int)CharDir.up_right:
				angle = 45;
				break;
						case (int)CharDir.up:
				angle = 90;
				break;
						case (int)CharDir.up_left:
				angle = 135;
				break;
						case (int)CharDir.left:
				angle = 180;
				break;
						case (int)CharDir.down_left:
				angle = 225;
				break;
						case (int)CharDir.down:
				angle = 270;
				break;
						case (int)CharDir.down_right:
				angle = 315;
				break;
				}
				return angle;
		}


		
		//dirF to dirT+
		public static int GetDir (Vector3 dirF, Vector3 dirT)
		{
				// Cardinal sectors are only 20° wide (within 10° of 0, 90, 180 and 270), while
				// diagonal sectors span 70°. Boundary angles such as 10 or 80 go to the diagonal
				// code. With dirT = +X, flattened (1, 0, 1) gives 2, +Z gives 3, -Z gives 7, and
				// +X gives 1.
				Vector3 mf = dirF - Vector3.Project (dirF, Vector3.up);
				Vector3 mt = dirT - Vector3.Project (dirT, Vector3.up);
				int res = 0;
				float angle = 0;
				if (mf.z > 0) {
						angle = Vector3.Angle (mf, mt);
				} else {
						angle = 360 - Vector3.Angle (mf, mt);   				
				}
				
				int offset = 10;
				if (angle > (1 * 90 - offset) && angle < (1 * 90 + offset)) {
						res = 3;
				} else if (angle >= (1 * 90 + offset) && angle <= (2 * 90) - offset) {
						res = 4;
				} else if (angle > (2 * 90) - offset && angle < (2 * 90) + offset) {
						res = 5;
				} else if (angle >= (2 * 90) + offset && angle <= (3 * 90) - offset) {
						res = 6;
				} else if (angle > (3 * 90) - offset && angle < (3 * 90) + offset) {
						res = 7;
				} else if (angle >= (3 * 90) + offset && angle <= (4 * 90) - offset) {
						res = 8;
				} else if (angle > (4 * 90) - offset || angle < offset) {
						res = 1;
				} else if (angle >= offset && angle <= (1 * 90) - offset) {
						res = 2;
				} else {
						res = noDir;
				}
				
				return res;

		}
		
		/// <summary>
		/// Diagonals return (±1, ±1), not a unit vector. Any value outside the eight CharDir
		/// directions gives (0, 0).
		/// </summary>
		public static Vector2 GetMoveStep (int dir)
		{
				int x = 0;
				int y = 0;
				if (dir == (int)CharDir.up_left || dir == (int)CharDir.left || dir == (int)CharDir.down_left) {
						x = -1;
				} else if (dir == (int)CharDir.right || dir == (int)CharDir.up_right || dir == (int)CharDir.down_right) {
						x = 1;
				}
				
				if (dir == (int)CharDir.down_left || dir == (int)CharDir.down || dir == (int)CharDir.down_right) {
						y = -1;
				} else if (dir == (int)CharDir.up_right || dir == (int)CharDir.up || dir == (int)CharDir.up_left) {
						y = 1;
				}
				return new Vector2 (x, y);
		}
		
		/// <summary>
		/// A sign-only inverse of GetMoveStep using exact zero tests: (0.3, 2) gives up_right, and
		/// (0, 0) gives noDir.
		/// </summary>
		public static int GetDir (Vector2 dirPos)
		{
				int res = noDir; 
				if (dirPos.x > 0 && dirPos.y == 0) {
						res = (int)CharDir.right;
				} else if (dirPos.x > 0 && dirPos.y > 0) {
						res = (int)CharDir.up_right;
				} else if (dirPos.x == 0 && dirPos.y > 0) {
						res = (int)CharDir.up;
				} else if (dirPos.x < 0 && dirPos.y > 0) {
						res = (int)CharDir.up_left;
				} else if (dirPos.x < 0 && dirPos.y == 0) {
						res = (int)CharDir.left;
				} else if (dirPos.x < 0 && dirPos.y < 0) {
						res = (int)CharDir.down_left;
				} else if (dirPos.x == 0 && dirPos.y < 0) {
						res = (int)CharDir.down;
				} else if (dirPos.x > 0 && dirPos.y < 0) {
						res = (int)CharDir.down_right;
				}
				return res;
		}
		
		/// <summary>
		/// Stands a capsule of radius 0.25 from the tile centre up 2 units. The tile counts as free
		/// only when no collider on the mapsystem layer overlaps it.
		/// </summary>
		public static bool CheckCanMove (Vector2 targetPos)
		{
				float height = 2.0f;
				float radius = 0.25f;
				Vector3 localCenter = TileUtil.changeTileToPixs(targetPos);
				localCenter.y = 0;
				
				Vector3 point1 = localCenter + Vector3.up * height;
				
				LayerMask layer = (1 << LayerMask.NameToLayer (Layers.MAP_BLOCK));
				
				bool gameOver = Physics.CheckCapsule (localCenter, point1, radius, layer.value);
				return !gameOver;
		}
		
		
		/// <summary>
		/// With axis up, +X to +Z gives -90 and +Z to +X gives 90, because the cross product's sign
		/// follows the turn.
		/// </summary>
		public static float AngleAroundAxis (Vector3 dirA, Vector3 dirB, Vector3 axis)
    {
        // Project A and B onto the plane orthogonal target axis
        dirA = dirA - Vector3.Project(dirA, axis);
        dirB = dirB - Vector3.Project(dirB, axis);

        // Find (positive) angle between A and B
        float angle = Vector3.Angle(dirA, dirB);
        // Return angle multiplied by sign of dot product between target axis and cross product of A and B
        return angle * (Vector3.Dot(axis, Vector3.Cross(dirA, dirB)) < 0 ? -1 : 1);
    }
}
