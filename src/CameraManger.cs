/*
 * Keeps a camera rig at an offset from the player after each frame's movement while following is
 * on. Awake registers the instance and takes the Camera from the first child. LevelManager sets
 * pPlayer, SetFollow switches following on and off, and FollowDir chooses the offset that
 * LateUpdate adds to the player's position.
 */
using UnityEngine;

/// <summary>
/// 相机管理：挂在UI/CameraManger上，第一个子物体是相机；跟随时LateUpdate里移到玩家身边
/// </summary>
public class CameraManger : MonoBehaviour
{
    private static CameraManger mInstance = null;
    public static CameraManger Instance
    {
        get { return mInstance; }
    }

    /// <summary>
    /// With this offset the rig stands 3.2 above the player and 15.87 back along z.
    /// </summary>
    public Vector3 mOffset = new Vector3(0, 3.2f, -15.87f);//相机离玩家的距离
    public float mAheadX = 3;//朝跑的方向多看的距离
    public Vector3 mWinOffset = new Vector3(0, 1.5f, -8f);//面向胜利玩家时的距离

    private Camera mCamera;
    private Transform mPlayer;
    private bool mIsFollow;
    private Vector3 mCurOffset;

    public Camera pCamera
    {
        get { return mCamera; }
    }

    public Transform pPlayer
    {
        get { return mPlayer; }
        set { mPlayer = value; }
    }

    void Awake()
    {
        mInstance = this;
        mCamera = transform.GetChild(0).GetComponent<Camera>();
        mCurOffset = mOffset;
    }

    public void SetFollow(bool isFollow)
    {
        mIsFollow = isFollow;
    }

    /// <summary>
    /// 1朝右 2朝左 3面向胜利的玩家
    /// </summary>
    public void FollowDir(int dir)
    {
        if (dir == 1)
        {
            // Facing right gives (3, 3.2, -15.87), so the view leads the player by mAheadX along
            // x.
            mCurOffset = mOffset + Vector3.right * mAheadX;
        }
        else if (dir == 2)
        {
            mCurOffset = mOffset + Vector3.left * mAheadX;
        }
        else if (dir == 3)
        {
            // Dir 3 replaces the whole offset; any other value leaves the current one unchanged.
            mCurOffset = mWinOffset;
        }
    }

    void LateUpdate()
    {
        if (mIsFollow && mPlayer != null)
        {
            // Running in LateUpdate places the rig after the player has moved in Update this
            // frame.
            transform.position = mPlayer.position + mCurOffset;
        }
    }
}
