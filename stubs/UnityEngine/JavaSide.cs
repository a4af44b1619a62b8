// Stand-in of the Android Java side, reached through AndroidJavaClass: the Java classes the game calls, each doing the plain thing its name says; no billing call ever answers paid.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	internal static class JavaSide
	{
		private static readonly Dictionary<string, object> Classes = new Dictionary<string, object> {
			{ "com.unity3d.player.UnityPlayer", new JavaUnityPlayer() },
			{ "com.bribevo.gameutils.Helper", new JavaGameUtilsHelper() },
			{ "com.bribevo.scode.GiftController", new JavaGiftController() },
			{ "com.bribevo.zombiebane.SMSPayMent", new JavaSMSPayMent() }
		};

		internal static object FindClass(string className)
		{
			object java;
			if (className != null && Classes.TryGetValue(className, out java)) return java;
			Debug.Log("AndroidJava: no stand-in for class " + className);
			return null;
		}

		// UnityPlayer.UnitySendMessage: delivered to the named GameObject's scripts on the next frame.
		internal static void SendMessage(string gameObjectName, string methodName, string message)
		{
			GameObject go = GameObject.Find(gameObjectName);
			MonoBehaviour owner = go == null ? null : go.GetComponent<MonoBehaviour>();
			if (owner == null)
			{
				Debug.Log("AndroidJava: UnitySendMessage: object " + gameObjectName + " not found");
				return;
			}
			owner.StartCoroutine(Deliver(go, methodName, message ?? string.Empty));
		}

		private static IEnumerator Deliver(GameObject go, string methodName, string message)
		{
			yield return null;
			go.SendMessage(methodName, message);
		}
	}

	internal class JavaUnityPlayer
	{
		public JavaActivity currentActivity { get { return JavaActivity.Current; } }
	}

	// com.unity3d.player.UnityPlayerActivity
	internal class JavaActivity
	{
		internal static readonly JavaActivity Current = new JavaActivity();

		public void runOnUiThread(AndroidJavaRunnable runnable)
		{
			if (runnable != null) runnable();
		}

		// MM billing: the purchase is not made; the game hears "0" (failed).
		public void order(JavaActivity activity, string paycode, string gameObjectName, string methodName)
		{
			Debug.Log("Android: billing order " + paycode + " not paid");
			JavaSide.SendMessage(gameObjectName, methodName, "0");
		}
	}

	internal class JavaGameUtilsHelper
	{
		private JavaActivity _activity;

		public void setMainActvity(JavaActivity activity) { _activity = activity; }

		// The back key's exit: the activity finishes.
		public void onExit()
		{
			if (_activity != null) Application.Quit();
		}
	}

	internal class JavaGiftController
	{
		// Code billing: the purchase is not made; GameMain hears PayFailed.
		public void payment(int paycode)
		{
			Debug.Log("Android: billing payment " + paycode + " not paid");
			JavaSide.SendMessage("GameMain", "PayFailed", paycode.ToString());
		}

		public bool getDropA() { return false; }
		public bool getDropB() { return false; }
		public bool getIsView() { return true; }
		public bool getBuy() { return true; }
		public bool getAct() { return false; }
		public string VersionFuntion() { return "1.0"; }
		public string AboutFuntion() { return string.Empty; }

		// Gift code: no gift is granted, so no ShowGift callback.
		public void getGift()
		{
		}
	}

	internal class JavaSMSPayMent
	{
		// SMS billing: no message is sent; the game hears "0" (failed).
		public void Order(JavaActivity activity, string code, string telnum, string gameObjectName, string methodName)
		{
			Debug.Log("Android: SMS billing " + code + " not paid");
			JavaSide.SendMessage(gameObjectName, methodName, "0");
		}
	}
}
