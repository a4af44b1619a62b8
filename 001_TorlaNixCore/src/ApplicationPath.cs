/*
 * Exposes Unity's persistent data path through a static property, reading it once and caching it.
 */
using UnityEngine;


namespace TorlaNix.Core {
	public class ApplicationPath {

		static string _dataPath = string.Empty;

		public static string dataPath{
			get{
				return path;
			}
		}

		static string path {
			get {
				// Empty means not yet read, so an empty platform path is read again on every
				// access.
				if(_dataPath == string.Empty) {
					_dataPath = Application.persistentDataPath;
				}
				return _dataPath;
			}
		}
	}
}
