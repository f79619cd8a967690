/*
 * Keeps one live object per group ID by destroying later copies in Awake. The static registry maps
 * each ID, which defaults to the GameObject's name, to the first instance. Unity's == treats
 * destroyed objects as null, so a stale entry is replaced by the next object that wakes.
 * GetInstance returns the live instance, or null after removing a stale entry.
 */
using UnityEngine;
using System.Collections.Generic;
namespace PrineRen
{
    public class OnlyOne : MonoBehaviour
    {
        /// <summary>
        /// The registry is static, so it outlives scene loads and is shared by every OnlyOne.
        /// </summary>
        private static Dictionary<string, OnlyOne> registry = new Dictionary<string, OnlyOne>();
        public string groupID;

        private void Awake()
        {
            //如果没有设置ID，则以名称作为限制的ID
            if (string.IsNullOrEmpty(groupID))
            {
                groupID = gameObject.name;
            }

            //如果注册表中已经存在一个这种组的物体了
            if (registry.TryGetValue(groupID, out var existingInstance))
            {
                //如果它不是空且它不是自己
                if (existingInstance != null && existingInstance != this)
                {
                    //销毁自己
                    Destroy(gameObject);
                }
                else if (existingInstance == null)//如果它是空，且已经被销毁了
                {
                    registry[groupID] = this;//注册自己为这个组物体
                }
            }
            else
            {
                //如果还没有注册，则将自己添加到注册表
                registry.Add(groupID, this);
            }
        }

        public static OnlyOne GetInstance(string groupID)
        {
            if (registry.TryGetValue(groupID, out var instance))
            {
                if (instance == null)//提供的实例失效了，清理注册表
                {
                    registry.Remove(groupID);
                    return null;
                }
                return instance;
            }
            return null;
        }
    }
}
