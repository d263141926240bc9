/*
 * Loads a TextAsset from Resources by path, exposed as pText; Create returns null when Init fails,
 * and a successful load always marks OnInit successful.
 */
using UnityEngine;

public class ResTextAsset : ResObject {
    private TextAsset mTextAsset;

    public TextAsset pText {
        get {
            return mTextAsset;
        }

        set {
            mTextAsset = value;
        }
    }

    public static ResTextAsset Create(string path) {
        ResTextAsset resTextAsset = new ResTextAsset();
        resTextAsset.pPath = path;

        if (resTextAsset.Init()) {
            return resTextAsset;
        }

        return null;
    }

    protected override bool OnInit() {
        bool result = base.OnInit();

        if (!string.IsNullOrEmpty(mPath)) {
            mTextAsset = Resources.Load<TextAsset>(mPath);

            if (null != mTextAsset) {
                result = true;
            }
        }

        return result;
    }

    /// <summary>
    /// Base cleanup runs first, then the text reference is dropped; nothing here unloads the asset
    /// itself.
    /// </summary>
    protected override void OnDestroy() {
        base.OnDestroy();

        mTextAsset = null;
    }
}
