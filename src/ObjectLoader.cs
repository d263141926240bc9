using UnityEngine;

public class ObjectLoader
{
	#region GameObject

	/// <summary>
	/// 加载GameObject
	/// </summary>
	/// <param name="objPath"></param>
	/// <returns></returns>
	public static ResGameObject LoadGameObject(string objPath, bool createDefaultInstance = true)
	{
		ResGameObject res = ResGameObject.Create(objPath, createDefaultInstance);
		return res;
	}

	#endregion

	#region Texture2D
	/// <summary>
	/// 加载Texture2D
	/// </summary>
	/// <param name="objPath"></param>
	/// <returns></returns>
	public static ResTexture2D LoadTexture2D(string objPath)
	{
		ResTexture2D res = ResTexture2D.Create(objPath);
		return res;
	}
	#endregion

	#region Material
	/// <summary>
	/// 加载Material
	/// </summary>
	/// <param name="objPath"></param>
	/// <returns></returns>
	public static ResMaterial LoadMaterial(string objPath)
	{
		ResMaterial res = ResMaterial.Create(objPath);
		return res;
	}
	#endregion

	#region TextAsset
	/// <summary>
	/// 加载TextAsset
	/// </summary>
	/// <param name="objPath"></param>
	/// <returns></returns>
	public static ResTextAsset LoadTextAsset(string objPath)
	{
		ResTextAsset res = ResTextAsset.Create(objPath);
		return res;
	}
	#endregion

	#region Sprite

	/// <summary>
	/// 加载Sprite
	/// </summary>
	/// <param name="objPath"></param>
	/// <returns></returns>
	public static ResSprite LoadSprite(string objPath)
	{
		ResSprite res = ResSprite.Create(objPath);
		return res;
	}

    #endregion

    #region ScriptableObject

    /// <summary>
    /// 加载ScriptableObject
    /// </summary>
    /// <param name="objPath"></param>
    /// <returns></returns>
    public static ResScriptableObject LoadScriptableObject(string objPath)
    {
        ResScriptableObject res = ResScriptableObject.Create(objPath);
        return res;
    }

    #endregion

    /// <summary>
    /// 根据Path路径获取SpriteHolder里面的Sprite
    /// </summary>
    /// <param name="objPath"></param>
    /// <returns></returns>
    public static Sprite GetSpriteBySpriteHolder(string objPath)
    {
        // The resource wrapper is destroyed whether or not a holder is found; the returned sprite
        // is read from the holder after that.
        ResScriptableObject res = LoadScriptableObject(objPath);
        if(res != null)
        {
            SpriteHolder sh = res.GetScriptableObject<SpriteHolder>();
            res.Destroy();
            if(null != sh)
            {
                return sh.pSprite;
            }
        }

        return null;
    }
}
