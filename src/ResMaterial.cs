/*
 * Loads a Material from Resources by path; Create returns null if Init fails, and OnInit succeeds
 * on a load or falls back to the base result.
 */
using UnityEngine;

public class ResMaterial : ResObject {
    private Material mMaterial;

    public Material pMaterial {
        get {
            return mMaterial;
        }

        set {
            mMaterial = value;
        }
    }

    public static ResMaterial Create(string path) {
        ResMaterial resMaterial = new ResMaterial();
        resMaterial.pPath = path;

        if (resMaterial.Init()) {
            return resMaterial;
        }

        return null;
    }

    protected override bool OnInit() {
        bool result = base.OnInit();

        if (!string.IsNullOrEmpty(mPath)) {
            mMaterial = Resources.Load<Material>(mPath);

            if (null != mMaterial) {
                result = true;
            }
        }

        return result;
    }

    /// <summary>
    /// Base cleanup runs first, then only the reference is cleared here.
    /// </summary>
    protected override void OnDestroy() {
        base.OnDestroy();

        mMaterial = null;
    }
}
