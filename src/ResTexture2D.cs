/*
 * Loads a Texture2D from Resources by path; Create returns null if Init fails, and OnInit succeeds
 * on a load, otherwise keeps the base result.
 */
using UnityEngine;

public class ResTexture2D : ResObject {
    private Texture2D mTexture;

    public Texture2D pTexture {
        get {
            return mTexture;
        }

        set {
            mTexture = value;
        }
    }

    public static ResTexture2D Create(string path) {
        ResTexture2D resTexture2D = new ResTexture2D();
        resTexture2D.pPath = path;

        if (resTexture2D.Init()) {
            return resTexture2D;
        }

        return null;
    }

    protected override bool OnInit() {
        bool result = base.OnInit();

        if (!string.IsNullOrEmpty(mPath)) {
            // A failed load leaves mTexture null, so pTexture can be null on a returned wrapper
            // when the base result was true.
            mTexture = Resources.Load<Texture2D>(mPath);

            if (null != mTexture) {
                result = true;
            }
        }

        return result;
    }

    protected override void OnDestroy() {
        base.OnDestroy();

        mTexture = null;
    }
}
