/*
 * Loads a Sprite from Resources by path; Create returns null when Init fails, and a loaded sprite
 * always makes OnInit succeed.
 */
using UnityEngine;

public class ResSprite : ResObject {
    private Sprite mSprite;

    public Sprite pSprite {
        get {
            return mSprite;
        }

        set {
            mSprite = value;
        }
    }

    public static ResSprite Create(string path) {
        ResSprite resSprite = new ResSprite();
        resSprite.pPath = path;

        if (resSprite.Init()) {
            return resSprite;
        }

        return null;
    }

    protected override bool OnInit() {
        bool result = base.OnInit();

        // With an empty path no load is tried and the base result is returned unchanged.
        if (!string.IsNullOrEmpty(mPath)) {
            mSprite = Resources.Load<Sprite>(mPath);

            if (null != mSprite) {
                result = true;
            }
        }

        return result;
    }

    protected override void OnDestroy() {
        base.OnDestroy();

        mSprite = null;
    }
}
