/*
 * Collects game-wide constants: sex codes, movement and scaling values, Unity tag and layer names,
 * and an input-interval limit.
 */
using UnityEngine;

public class SexType{
	public const int BOY	= 1;
	public const int GIRL	= 2;
}

public class DataTran{
	public const float MOVE_SPEED = 300f;
	public const float BASE_PER = 10000.0f;
}


/// <summary>
/// These strings must match tags defined in the Unity project. The map block tag is BLOCK, while
/// Layers.MAP_BLOCK is mapsystem.
/// </summary>
public class Tags 
{
	public const string PLAYER					= "Player";
	public const string OTHER_PLAYER			= "OtherPlayer";
	public const string MONSTER					= "Monster";
	public const string NPC						= "NPC";
	public const string TERRAIN					= "Terrain";
	public const string OTHER_ELEMENT			= "OtherElement";
	public const string MAP_BLOCK				= "BLOCK";
	
	public const string DEATH					= "Death";
	public const string BULLET					= "Bullet";
	public const string PROPS					= "Props";
}



public class Layers
{
	public const string PLAYER						= "Player";
	public const string OTHER_PLAYER				= "OtherPlayer";
	public const string MONSTER						= "Monster";
	public const string NPC							= "NPC";
	public const string TERRAIN						= "Terrain";
	public const string OTHER_ELEMENT				= "OtherElement";
	/// <summary>
	/// TileUtil.CheckCanMove turns this name into a layer mask with LayerMask.NameToLayer, so it
	/// must stay in step with the layer name in the project.
	/// </summary>
	public const string MAP_BLOCK					= "mapsystem";
	
	
	public const string ROBOT						= "Robot";
	public const string GUI							= "GUI";
	
	public const string UI							= "UI";
	public const string DH = "DH";
	public const string PROPS						= "Props";
}

public class NET_LIMIT 
{
	public const float MAX_INPUT_INTERVAL = 0.05f;
}
