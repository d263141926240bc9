/*
 * Loads a ScriptableObject from Resources by path and exposes it untyped or through a typed cast;
 * a load counts as success, otherwise the base init result decides whether Create returns null.
 */
using UnityEngine;

public class ResScriptableObject : ResObject {
    private ScriptableObject mScriptableObject;

    public ScriptableObject pScriptableObject {
        get {
            return mScriptableObject;
        }

        set {
            mScriptableObject = value;
        }
    }

    public static ResScriptableObject Create(string path) {
        ResScriptableObject resScriptableObject = new ResScriptableObject();
        resScriptableObject.pPath = path;

        if (resScriptableObject.Init()) {
            return resScriptableObject;
        }

        return null;
    }

    /// <summary>
    /// Uses as, so asking for a type the asset is not yields null instead of throwing.
    /// </summary>
    public T GetScriptableObject<T>() where T : ScriptableObject {
        return mScriptableObject as T;
    }

    protected override bool OnInit() {
        bool result = base.OnInit();

        if (!string.IsNullOrEmpty(mPath)) {
            mScriptableObject = Resources.Load<ScriptableObject>(mPath);

            if (null != mScriptableObject) {
                result = true;
            }
        }

        return result;
    }

    protected override void OnDestroy() {
        base.OnDestroy();

        mScriptableObject = null;
    }
}
