/*
 * Keeps Unity objects in one string-keyed dictionary shared through the static Instance, so code
 * that registered an object with Add can later fetch it by name through a typed getter. Remove
 * drops one entry and Clean empties the whole cache.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BrateLix.Core
{
    public class PoolUtils
    {
        private static readonly PoolUtils _instance = new PoolUtils();
        public static PoolUtils Instance { get { return _instance; } }
        private Dictionary<string, UnityEngine.Object> _dict;
        public PoolUtils()
        {
            _dict = new Dictionary<string, Object>();
        }
        /// <summary>
        /// Dictionary.Add throws ArgumentException when the name is already present, so a name has
        /// to be removed before it is registered again.
        /// </summary>
        public void Add(string name, UnityEngine.Object obj)
        {
            _dict.Add(name, obj);
        }

        /// <summary>
        /// The as cast returns null both for an unknown name and for an entry of another type, e.g.
        /// a GameObject stored under this name; the other two getters work the same way.
        /// </summary>
        public Texture GetTexture(string name)
        {
            if(_dict.ContainsKey(name))
                return _dict[name] as Texture;
            return null;
        }

        public GameObject GetGameObject(string name)
        {
            if(_dict.ContainsKey(name))
                return _dict[name] as GameObject;
            return null;
        }

        public AudioClip GetAudioClip(string name)
        {
            if(_dict.ContainsKey(name))
                return _dict[name] as AudioClip;
            return null;
        }

        public void Remove(string name)
        {
            _dict.Remove(name);
        }

        public void Clean()
        {
            _dict.Clear();
        }
    }
}
