/*
 * Pairs one camera with one render texture, identified by pId. Init must run first: it creates the
 * camera object and a texture with a 24-bit depth buffer, and points the camera at the texture
 * only when Create succeeds. The camera properties all read or write mCamera. SetParent places the
 * camera, SetCameraDefaultParam sets a transparent clear and a Character-only culling mask, and
 * Destroy tears both down.
 */
using UnityEngine;

public class RenderTexObj
{
    private const string RENDER_CAMERA_NAME = "RenderCamera_{0}";

    private uint mId;

    private RenderTexture mRenderTexture;
    private Camera mCamera;

    public uint pId
    {
        get { return mId; }
        set { mId = value; }
    }

    public RenderTexture pRenderTexture
    {
        get { return mRenderTexture; }
        set { mRenderTexture = value; }
    }

    public Camera pCamera
    {
        get { return mCamera; }
        set { mCamera = value; }
    }

    public CameraClearFlags pClearFlags
    {
        get { return mCamera.clearFlags; }
        set { mCamera.clearFlags = value; }
    }

    public Color pCameraColor
    {
        get { return mCamera.backgroundColor; }
        set { mCamera.backgroundColor = value; }
    }

    public int pCullingMask
    {
        get { return mCamera.cullingMask; }
        set { mCamera.cullingMask = value; }
    }

    public bool pCameraOrthographic
    {
        get { return mCamera.orthographic; }
        set { mCamera.orthographic = value; }
    }

    public float pCameraOrthographicSize
    {
        get { return mCamera.orthographicSize; }
        set { mCamera.orthographicSize = value; }
    }

    public float pCameraNear
    {
        get { return mCamera.nearClipPlane; }
        set { mCamera.nearClipPlane = value; }
    }

    public float pCameraFar
    {
        get { return mCamera.farClipPlane; }
        set { mCamera.farClipPlane = value; }
    }

    public Vector3 pCameraPosition
    {
        get { return mCamera.transform.position; }
        set { mCamera.transform.position = value; }
    }

    public Vector3 pCameraEulerAngles
    {
        get { return mCamera.transform.eulerAngles; }
        set { mCamera.transform.eulerAngles = value; }
    }

    public RenderTexObj()
    {
        
    }

    public bool Init(int texWidth, int texHeight, uint id)
    {
        mId = id;
        string name = string.Format(RENDER_CAMERA_NAME, mId);
        GameObject go = new GameObject(name);
        mCamera = go.AddComponent<Camera>();
        mRenderTexture = new RenderTexture(texWidth, texHeight, 24, RenderTextureFormat.ARGB32);

        // On failure mCamera is already set and its object exists, so Destroy is still needed to
        // remove it.
        if (mRenderTexture.Create())
        {
            mRenderTexture.name = "RenderTexture_" + mId;
            mCamera.targetTexture = mRenderTexture;
            return true;
        }
        return false;
    }

    public void SetParent(Transform parent)
    {
        mCamera.transform.SetParent(parent, false);
        mCamera.transform.localScale = Vector3.one;
        // Each id gets its own x offset (id 3 sits at x = 30), so cameras under one parent do not
        // stack. worldPositionStays is false, so these values are local.
        mCamera.transform.localPosition = new Vector3(mId * 10, 0, 0);
        mCamera.transform.localRotation = Quaternion.identity;
    }

    public void SetCameraDefaultParam()
    {
        mCamera.clearFlags = CameraClearFlags.SolidColor;
        mCamera.backgroundColor = new Color(0, 0, 0, 0);
        // If no Character layer exists, NameToLayer returns -1, and C# masks the shift count,
        // giving 1 << 31.
        mCamera.cullingMask = 1 << LayerMask.NameToLayer("Character");
    }

    public void Destroy()
    {
        if (null != mCamera)
        {
            // Object.Destroy is deferred to the end of the frame, so disabling first stops further
            // rendering at once. Nulling both fields makes a second Destroy call do nothing.
            mCamera.enabled = false;
            Object.Destroy(mCamera.gameObject);
            mCamera = null;
        }

        if (null != mRenderTexture)
        {
            mRenderTexture.Release();
            Object.Destroy(mRenderTexture);
            mRenderTexture = null;
        }
    }
}
