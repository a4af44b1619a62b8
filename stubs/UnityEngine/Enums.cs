// Stand-in of the Unity engine: the enums of platform, reachability, keys and touches that the code compares.
namespace UnityEngine {
	public enum RuntimePlatform {
		IPhonePlayer = 8,
		Android = 11
	}

	public enum NetworkReachability {
		NotReachable = 0,
		ReachableViaCarrierDataNetwork = 1,
		ReachableViaLocalAreaNetwork = 2
	}

	public enum KeyCode {
		None = 0,
		Escape = 27
	}

	public enum TouchPhase {
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4
	}
}
