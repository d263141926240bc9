/*
 * Shows a 3D model inside a RawImage through a render texture. The constructor runs Init, which
 * asks RenderTextureManager for a camera and texture sized to the image, makes the camera
 * orthographic with size 0.7, puts the texture on the image and builds an empty Idles root beside
 * the camera. ShowCar and AddIdle load a prefab from Prefabs/Car, place it under that root and
 * remember it as pIdleTrans. ReleaseSourse hands the render object back to the manager and
 * destroys the root.
 */
using UnityEngine;
using UnityEngine.UI;


public class RenderIdleUnit
{
    private const string IDLE_PATH = "Prefabs/Car/{0}";
    private const string arms_PATH = "Prefabs/Weapon/{0}";

    UnityEngine.UI.RawImage rawImg;
    Transform camRoot;
    public RenderIdleUnit(RawImage rImg)
    {
        rawImg = rImg;
        Init();
    }

    public RenderTexture pTexture
    {
        get; set;
    }

    public RenderTexObj pRenderTexObj
    {
        get; set;
    }

    Transform IdleRoot;
   
    Transform IdleTrans;
    public Transform pIdleTrans
    {
        get
        {
            return IdleTrans;
        }
    }
    public void Init()
    {
        // Rect sizes are truncated, so a 256.7-pixel-wide image gets a 256-pixel texture.
        int texWidth = (int)rawImg.rectTransform.rect.width;
        int texHeight = (int)rawImg.rectTransform.rect.height;

        pRenderTexObj = RenderTextureManager.Instance.CreateRenderTexObjectForUI(texWidth, texHeight);
        pRenderTexObj.pCameraOrthographic = true;
        pRenderTexObj.pCameraOrthographicSize = 0.7f;
        rawImg.texture = pRenderTexObj.pRenderTexture;
        camRoot = pRenderTexObj.pCamera.transform;
        pTexture = pRenderTexObj.pRenderTexture;

        ClearIdles();
    }

    public void setRenderCamera(Vector3 pos)
    {
        // The argument becomes the camera's local Euler angles, and its local position is always
        // reset to (10, 0, 0).
        camRoot.localPosition = new Vector3(10, 0, 0);
        camRoot.localEulerAngles = pos;
    }

    //设置IDLE根结点方法
    public void ClearIdles(float idleYoffset = -0.5f)
    {
        // Object.Destroy takes effect at the end of the frame, so the old root can still exist
        // briefly after IdleRoot points at the new one.
        if (IdleRoot != null)
        {
            Object.Destroy(IdleRoot.gameObject);
        }

        IdleRoot = new GameObject("Idles").transform;
        IdleRoot.parent = camRoot.parent;
        // The root shares the camera's parent and sits 10 units along local z, lowered by
        // idleYoffset.
        IdleRoot.localPosition = new Vector3(0, idleYoffset, 10);
        IdleRoot.localRotation = Quaternion.identity;
    }

    //显示车辆
    public void ShowCar(string CarName, Vector3 CarPos, Vector3 CarScalePos)
    {
        ResGameObject res = ObjectLoader.LoadGameObject(string.Format(IDLE_PATH, CarName), true);
        GameObject go = null;
        if (res != null)
        {
            go = Object.Instantiate(res.pPrefab);
            if (null != go)
            {
                go.name = CarName;
            }
            res.Destroy();
        }
        // Rotation is set while the instance has no parent, and SetParent keeps the world pose, so
        // the model keeps zero world rotation. The position set afterwards is relative to
        // IdleRoot.
        go.transform.localRotation = Quaternion.Euler(0, 0, 0);
        go.transform.SetParent(IdleRoot);
        go.transform.localPosition = CarPos;
        // The scale goes on the whole root, so it also affects every model already under it.
        IdleRoot.transform.localScale = CarScalePos;
        IdleTrans = go.transform;
    }

    //增加IDLE方法
    public Animator AddIdle(int id, Vector3 posFix)
    {
        // The id fills IDLE_PATH, so id 3 loads Prefabs/Car/3; when the loader returns null, this
        // method returns null before anything is parented.
        ResGameObject res = ObjectLoader.LoadGameObject(string.Format(IDLE_PATH, id), true);
        GameObject go = null;
        if (res != null)
        {
            go = Object.Instantiate(res.pPrefab);
            if (null != go)
            {
                go.name = id.ToString();
            }
            res.Destroy();
        }
        else
        {
            return null;
        }

        #region 设置角色
        //设置角色的方位
        go.transform.localRotation = Quaternion.Euler(0, 0, 0);
        go.transform.SetParent(IdleRoot);
        go.transform.localPosition = posFix;

        // The Animator is read from the prefab's first child, not from its root.
        Animator anim = go.transform.GetChild(0).GetComponent<Animator>();

        
        IdleTrans = go.transform;
        return anim;
        #endregion
    }

    public void CreateEffect(int id, Vector3 posFix)
    {
    }

    public void ShowHideRenderIdle(bool isShow)
    {
        if (pRenderTexObj == null)
        {
            return;
        }

        if (pRenderTexObj.pCamera == null)
        {
            return;
        }
        //NOTIFY:导致画面上有时候直接不显示任何东西.修改隐藏相机组件
        pRenderTexObj.pCamera.gameObject.SetActive(isShow);
    }

    //获取当前的idle 值
    public string GetIdleName()
    {
        string name = null;
        if (IdleRoot != null)
        {
            name = IdleRoot.transform.GetChild(0).name;
        }
        return name;
    }

    //释放资源
    public void ReleaseSourse()
    {
        RenderTextureManager.Instance.DestroyRenderObj(pRenderTexObj.pId);

        if (IdleRoot != null)
        {
            Object.Destroy(IdleRoot.gameObject);
        }
    }

}
