/*
 * Keeps a stack of inactive copies of one prefab: copies are made up front, SpawnObject pops and
 * activates one, and CacheObject(GameObject) deactivates and pushes one back. The pool never
 * instantiates on demand, so once the stack is empty SpawnObject returns null until objects are
 * returned or CacheObject(int) adds more.
 */
using UnityEngine;

namespace VELLAVEL
{
    /// <summary>
    /// プールされたオブジェクトのData定義クラス
    /// </summary>
    public class PooledObjectData
    {
        private GameObject m_ObjectKind;
        private int m_CachedSize;
        /// <summary>
        /// LIFO: the most recently returned object is the next one spawned.
        /// </summary>
        private System.Collections.Stack m_SleepingObjList = new System.Collections.Stack();

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="objectKind"> オブジェクトの実態 </param>
        /// <param name="size"> キャッシュするサイズ</param>
        public PooledObjectData(GameObject objectKind, int size)
        {
            if (objectKind == null)
            {
                DebugConsole.LogWarning("WARNING: ObjectKind == null! " + "METHOD: " + System.Reflection.MethodBase.GetCurrentMethod().ToString());
                // Returning here leaves the pool empty, so SpawnObject returns null until objects
                // are pushed with CacheObject(GameObject).
                return;
            }

            m_ObjectKind = objectKind;

            CacheObject(size);
        }

        public void CacheObject(int size)
        {
            if (size <= 0)
            {
                DebugConsole.LogWarning("WARNING: Size <= 0! " + "METHOD: " + System.Reflection.MethodBase.GetCurrentMethod().ToString());
                return;
            }
            // Each call adds size more copies on top of those already stacked, so 10 then 5 gives
            // 15 sleeping objects, while m_CachedSize keeps only the last value, 5.
            m_CachedSize = size;
            for (int i = 0; i < m_CachedSize; i++)
            {
                GameObject newObj = (GameObject)Object.Instantiate(m_ObjectKind);
                // Deactivated before pushing, so every stacked object stays inactive until
                // SpawnObject turns it on.
                newObj.SetActive(false);
                m_SleepingObjList.Push(newObj);
            }
        }

        /// <summary>
        /// プールされているものを使う
        /// </summary>
        public GameObject SpawnObject()
        {
            if (m_SleepingObjList.Count <= 0)
            {
                DebugConsole.LogWarning("WARNING: Count <= 0! " + "METHOD: " + System.Reflection.MethodBase.GetCurrentMethod().ToString());
                return null;
            }


            var spawnObj = (GameObject)m_SleepingObjList.Pop();
            spawnObj.SetActive(true);

            DebugConsole.Log(string.Format("SpawnObject() = {0}", m_SleepingObjList.Count));   
            return spawnObj;
        }

        /// <summary>
        /// 使い終わったGameObjectをプールに戻す
        /// </summary>
        /// <param name="cacheObject"> 保存したいGameObject </param>
        public void CacheObject(GameObject cacheObject)
        {
            // Any GameObject passed in is accepted and pushed, so the stack can grow beyond the
            // initial size.
            cacheObject.SetActive(false);
            m_SleepingObjList.Push(cacheObject);
            DebugConsole.Log(string.Format("CacheObject() = {0}", m_SleepingObjList.Count));
        }
    }
}
