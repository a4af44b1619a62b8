// Stand-in of the Unity engine: the enums of platform, reachability, keys and touches that the code compares.
namespace UnityEngine
{
	public enum RuntimePlatform
	{
		IPhonePlayer = 8,
		Android = 11
	}

	public enum NetworkReachability
	{
		NotReachable = 0,
		ReachableViaLocalAreaNetwork = 2
	}

	public enum KeyCode
	{
		Escape = 27
	}

	public enum TouchPhase
	{
		Ended = 3
	}
}
