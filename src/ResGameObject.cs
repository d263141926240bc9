/*
 * Resource wrapper that loads a GameObject prefab from Resources by path and, when asked,
 * instantiates one copy named after the prefab. Create returns null if Init fails; a successful
 * load always counts as success, otherwise the base result stands.
 */
using UnityEngine;

public class ResGameObject : ResObject {
    private GameObject mPrefab;
    private GameObject mGameObject;

    public GameObject pPrefab {
        get {
            return mPrefab;
        }

        set {
            mPrefab = value;
        }
    }

    public GameObject pGameObject {
        get {
            return mGameObject;
        }

        set {
            mGameObject = value;
        }
    }

    public static ResGameObject Create(string path, bool createDefaultInstance = true) {
        ResGameObject resGameObject = new ResGameObject();
        resGameObject.pPath = path;

        if (resGameObject.Init(createDefaultInstance)) {
            return resGameObject;
        }

        return null;
    }

    protected override bool OnInit() {
        bool result = base.OnInit();

        if (!string.IsNullOrEmpty(mPath)) {
            mPrefab = Resources.Load<GameObject>(mPath);

            if (null != mPrefab) {
                if (mCreateDefaultInstance) {
                    mGameObject = GameObject.Instantiate(mPrefab);
                    mGameObject.name = mPrefab.name;
                }

                // Succeeds once the prefab loads even when no instance was requested; pGameObject
                // then stays null.
                result = true;
            }
        }
        return result;
    }

    /// <summary>
    /// Destroy is only called on a live instance; the field is cleared either way, so later calls
    /// do nothing.
    /// </summary>
    public void ReleaseGameObject() {
        if (null != mGameObject) {
            GameObject.Destroy(mGameObject);
        }

        mGameObject = null;
    }

    protected override void OnDestroy() {
        base.OnDestroy();

        ReleaseGameObject();

        mPrefab = null;
    }
}
