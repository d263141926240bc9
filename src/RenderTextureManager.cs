/*
 * Lazily created singleton that makes RenderTexObj instances, gives each an id from a counter and
 * keeps them in a list until they are destroyed by id or the system is destroyed. UI objects are
 * parented under a shared root placed at (1000,1000,1000) and get default camera settings; plain
 * ones are only tracked. OnSystemDestroy destroys every tracked object and then the root.
 */
using System.Collections.Generic;
using UnityEngine;

public class RenderTextureManager : SystemBase {
    private static object mLock = new object();
    private static RenderTextureManager mInstance = null;

    /// <summary>
    /// The lock keeps concurrent first accesses from creating two instances.
    /// </summary>
    public static RenderTextureManager Instance {
        get {
            lock (mLock) {
                if (null == mInstance) {
                    mInstance = new RenderTextureManager();
                }

                return mInstance;
            }
        }
    }

    private const string RENDERTEXTURE_ROOT = "RenderTextureRoot";
    /// <summary>
    /// Ids are pre-incremented, so the first object created gets 1.
    /// </summary>
    private uint mIdCount = 0;

    private GameObject mRenderTextureRoot = null;
    private List<RenderTexObj> mRenderTexObjList = new List<RenderTexObj>();

    protected override void OnSystemInit() {
        base.OnSystemInit();

        if (null == mRenderTextureRoot) {
            mRenderTextureRoot = new GameObject(RENDERTEXTURE_ROOT);
            mRenderTextureRoot.transform.position = new Vector3(1000.0f, 1000.0f, 1000.0f);
            mRenderTextureRoot.transform.rotation = Quaternion.Euler(new Vector3(0.0f, -90.0f, 0.0f));
            GameObject.DontDestroyOnLoad(mRenderTextureRoot);
        }
    }

    public RenderTexObj CreateRenderTexObjectForUI(int width, int height) {
        RenderTexObj renderTexObj = new RenderTexObj();
        renderTexObj.Init(width, height, ++mIdCount);

        // Recreates the root if init has not run or the system was destroyed; unlike OnSystemInit
        // this path sets no rotation and does not mark it DontDestroyOnLoad.
        if (null == mRenderTextureRoot) {
            mRenderTextureRoot = new GameObject(RENDERTEXTURE_ROOT);
            mRenderTextureRoot.transform.position = new Vector3(1000.0f, 1000.0f, 1000.0f);
        }

        renderTexObj.SetParent(mRenderTextureRoot.transform);

        renderTexObj.SetCameraDefaultParam();

        mRenderTexObjList.Add(renderTexObj);

        return renderTexObj;
    }

    public RenderTexObj CreateRenderTexObject(int width, int height) {
        RenderTexObj renderTexObj = new RenderTexObj();
        renderTexObj.Init(width, height, ++mIdCount);

        mRenderTexObjList.Add(renderTexObj);

        return renderTexObj;
    }

    /// <summary>
    /// Destroys and removes the tracked object whose pId equals id; an unknown id does nothing.
    /// </summary>
    public void DestroyRenderObj(uint id) {
        for (int i = 0; i < mRenderTexObjList.Count; i++) {
            if (mRenderTexObjList[i].pId == id) {
                mRenderTexObjList[i].Destroy();
                mRenderTexObjList.RemoveAt(i);
            }
        }
    }

    protected override void OnSystemDestroy() {
        base.OnSystemDestroy();

        for (int i = 0; i < mRenderTexObjList.Count; i++) {
            mRenderTexObjList[i].Destroy();
        }

        mRenderTexObjList.Clear();

        GameObject.Destroy(mRenderTextureRoot);
        mRenderTextureRoot = null;
    }
}
