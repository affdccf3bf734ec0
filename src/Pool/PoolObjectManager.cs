/*
 * Singleton registry that maps an integer typeID to a PooledObjectData pool of inactive GameObject
 * copies. AddPooledObject builds the pool and its copies at registration, SpawnObject hands out an
 * instance from the matching pool, and CacheObject returns one to it. Every method looks the
 * typeID up first and logs a warning instead of throwing when it is missing or already taken.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace VELLAVEL
{
    /// <summary>
    /// ゲーム中のGameObjectをプールしておくManagerクラス
    /// </summary>
    public class PoolObjectManager
    {
        /// <summary>
        /// One pool per typeID; the manager only routes calls, and the instances themselves live in
        /// PooledObjectData.
        /// </summary>
        private Dictionary<int, PooledObjectData> PooledObjectDict = new Dictionary<int,PooledObjectData>();
        #region singleton

        private PoolObjectManager()
            : base()
        {
            Init();
        }

        private static PoolObjectManager _Instance = null;

        public static void CreateInstance()
        {
            if (_Instance != null)
            {
                DebugConsole.LogWarning("WARNING: PoolObjectManager already has an instance! " + "METHOD: " + MethodBase.GetCurrentMethod().ToString());
                return;
            }

            _Instance = new PoolObjectManager();
            if (_Instance == null)
            {
                DebugConsole.LogError("ERROR: PoolObjectManager failed to create an instance! " + "METHOD: " + MethodBase.GetCurrentMethod().ToString());
            }
        }

        public static void DestroyInstance()
        {
            if (_Instance == null)
            {
                DebugConsole.LogWarning("WARNING: PoolObjectManager has no instance! " + "METHOD: " + MethodBase.GetCurrentMethod().ToString());
                return;
            }
        }

        public static PoolObjectManager Instance
        {
            get
            {
                // Lazy creation: the first access without CreateInstance logs a warning and then
                // builds the instance.
                if (_Instance == null)
                {
                    DebugConsole.LogWarning("WARNING: PoolObjectManager has no instance " + "METHOD: " + MethodBase.GetCurrentMethod().ToString());

                    // インスタンスがなかったら、新たに作成する
                    CreateInstance();
                }

                return _Instance;
            }
        }

        #endregion

        /// <summary>
        /// プールされたオブジェクトを登録する
        /// </summary>
        /// <param name="typeID"> TypeID </param>
        /// <param name="objectKind"> オブジェクトの実態 </param>
        /// <param name="cacheSize"> キャッシュするサイズ</param>
        public void AddPooledObject(int typeID,GameObject objectKind,int cacheSize)
        {
            // A duplicate typeID keeps the existing pool and ignores the new prefab and size;
            // AddPooledObject(3, a, 10) followed by AddPooledObject(3, b, 5) leaves ten copies of
            // a.
            if (PooledObjectDict.ContainsKey(typeID))
            {
                // The format puts the method at {0} and typeID at {1}, so typeID 3 gives "WARNING:
                // TypeID = 3 already existed! METHOD: ...".
                DebugConsole.LogWarning(string.Format("WARNING: TypeID = {1} already existed! " + "METHOD: {0}", MethodBase.GetCurrentMethod().ToString(), typeID));
                return;
            }
            // Building the pool instantiates cacheSize copies right away, so registration is when
            // the instantiation cost is paid.
            var newData = new PooledObjectData(objectKind,cacheSize);
            PooledObjectDict.Add(typeID, newData);
        }

        /// <summary>
        /// プールされたオブジェクトを消す
        /// </summary>
        /// <param name="typeID"> TypeID </param>
        public void RemovePooledObject(int typeID)
        {
            if (!PooledObjectDict.ContainsKey(typeID))
            {
                DebugConsole.LogWarning(string.Format("WARNING: TypeID = {1} not found! " + "METHOD: {0}", MethodBase.GetCurrentMethod().ToString(), typeID));
                return;
            }
            // Only the dictionary entry goes; this method does not touch the GameObjects that the
            // pool created or handed out.
            PooledObjectDict.Remove(typeID);
        }

        /// <summary>
        /// プールされたオブジェクトを取り出す
        /// </summary>
        /// <param name="typeID"> TypeID </param>
        public GameObject SpawnObject(int typeID)
        {
            if (!PooledObjectDict.ContainsKey(typeID))
            {
                DebugConsole.LogWarning(string.Format("WARNING: TypeID = {1} not found! " + "METHOD: {0}", MethodBase.GetCurrentMethod().ToString(), typeID));
                // Null also comes back when the pool exists but is empty, so callers must check
                // for null in both cases.
                return null;
            }
            
            var spawnData = PooledObjectDict[typeID];

            return spawnData.SpawnObject();
        }

        public void CacheObject(int typeID,GameObject cacheObject)
        {
            if (!PooledObjectDict.ContainsKey(typeID))
            {
                DebugConsole.LogWarning(string.Format("WARNING: TypeID = {1} not found! " + "METHOD: {0}", MethodBase.GetCurrentMethod().ToString(), typeID));
                // With an unknown typeID the object is neither deactivated nor stored; it stays as
                // the caller left it.
                return;
            }

            var cacheData = PooledObjectDict[typeID];

            cacheData.CacheObject(cacheObject);
        }

        private void Init()
        {
            
        }

        /// <summary>
        /// ここでは解放しない
        /// </summary>
        private void Release()
        {

        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~PoolObjectManager()
        {
            Release();
        }
    }
}
