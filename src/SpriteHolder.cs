/*
 * Keeps one Sprite in an asset, and pSprite gives read-only access to it.
 */
using UnityEngine;

/// <summary>
/// 存放一张Sprite
/// </summary>
public class SpriteHolder : ScriptableObject
{
    public Sprite mSprite;

    public Sprite pSprite
    {
        get { return mSprite; }
    }
}
