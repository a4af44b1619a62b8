/*
 * Stores item attributes as a string-keyed property bag. Each typed property reads and writes
 * through GetProperty and SetProperty under a fixed key, and other keys can be stored beside them.
 */
using UnityEngine;

using System.Collections.Generic;

namespace BrateLix.LocalData
{
    public class ItemBase
    {
        public ItemBase()
        {
            data = new Dictionary<string, object>();
        }

        /// <summary>
        /// Shared store for all properties, keyed by name; for example, Name lives under "Name".
        /// </summary>
        protected Dictionary<string, object> data;

        public string Type
        {
            // The getter casts to string, so a non-string value stored under "Type" through
            // SetProperty throws InvalidCastException. An unset key returns null.
            get { return (string)GetProperty("Type"); }
            set { SetProperty("Type", value); }
        }
        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            get { return (string)GetProperty("Name"); }
            set { SetProperty("Name", value); }
        }
        /// <summary>
        /// 价格
        /// </summary>
        public string Price
        {
            get { return (string)GetProperty("Price"); }
            set { SetProperty("Price", value); }
        }
        /// <summary>
        /// 介绍
        /// </summary>
        public string Memo
        {
            get { return (string)GetProperty("Memo"); }
            set { SetProperty("Memo", value); }
        }
        /// <summary>
        /// 文件名称
        /// </summary>
        public string TextureName
        {
            get { return (string)GetProperty("TextureName"); }
            set { SetProperty("TextureName", value); }
        }

        /// <summary>
        /// 设置属性
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        public void SetProperty(string key, object value)
        {
            // Adds the key or overwrites it, so setting a key twice keeps only the last value.
            if (data.ContainsKey(key))
            {
                data[key] = value;
            }
            else
            {
                data.Add(key, value);
            }
        }

        /// <summary>
        /// 获取属性
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public object GetProperty(string key)
        {
            // A missing key yields null instead of throwing KeyNotFoundException.
            if (data.ContainsKey(key))
            {
                return data[key];
            }
            return null;
        }
    }
}
