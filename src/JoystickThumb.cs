/*
 * Moves an on-screen joystick thumb under the player's touch and turns its offset into a
 * direction. OnPress arms or disarms tracking. While it is armed, Update moves the thumb to each
 * began, moved or stationary touch, skipping any touch whose ray from the 2D UI camera hits a
 * collider tagged Button. It then clamps the thumb to m_fRadius and stores the offset in pDir. On
 * release the thumb snaps back to m_center and pDir becomes zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class JoystickThumb : MonoBehaviour
{
    private Vector3 m_center;      
    /// <summary>
    /// Largest allowed distance of the thumb from m_center, in the parent's local units.
    /// </summary>
    public float m_fRadius = 100f;          

    private Color m_thumbColor = new Color(1.0f, 0.42745098f, 0.05882353f);

    private Vector3 m_dir = Vector3.zero;
    public Vector3 pDir
    {
        get { return m_dir; }
    }

    private bool m_bIsPressed = false;
    private Image m_thumbSprite;
    public int pClickGestureID { get; set; }
    private Camera m_uiCamera;

    private void Start()
    {
        m_thumbSprite = transform.GetChild(0).GetComponent<Image>();
        m_uiCamera = GameObject.Find("UICamera").GetComponent<Camera>();
    }

    public Color ThumbColor
    {
        get { return this.m_thumbColor; }
        set { this.m_thumbColor = value; }
    }

    public void OnPress(bool pressed)
    {
        if (enabled && gameObject.activeInHierarchy)
        {
            m_bIsPressed = pressed;
            if (m_bIsPressed)
            {
                // Tracking is measured from the parent's origin, so the clamp in Update, which
                // limits localPosition's own length, agrees with the distance test against
                // m_center.
                m_center = Vector3.zero;
            }
            else
            {
                transform.localPosition = m_center;
                m_dir = Vector2.zero;
            }
        }
    }

    private void Update()
    {
        if (Input.touchCount > 0)
        {
            for (int i = 0; i < Input.touches.Length; i++)
            {
                Touch touch = Input.GetTouch(i);
                if (touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Stationary || touch.phase == TouchPhase.Moved)
                {
                    if (m_bIsPressed)
                    {
                        Ray ray = UIManage.Instance.pCamera2D.ScreenPointToRay(touch.position);
                        RaycastHit hit;
                        if (Physics.Raycast(ray, out hit, float.MaxValue) && hit.transform.tag == "Button")
                        {
                            continue;
                        }

                        // The touch point is converted at the thumb's current depth from the UI
                        // camera, so the thumb stays in its plane. Each qualifying touch moves it
                        // in turn, so the last one in a frame decides where it ends up.
                        Vector3 temp = m_uiCamera.WorldToScreenPoint(transform.position);
                        Vector3 pos = touch.position;
                        pos.z = temp.z;
                        Vector3 vec = m_uiCamera.ScreenToWorldPoint(pos);
                        transform.position = vec;
                        if (Vector3.Distance(m_center, transform.localPosition) > m_fRadius)
                        {
                            // With radius 100, localPosition (120, 160, 0) is 200 away, so it
                            // becomes (60, 80, 0), and pDir becomes (60, 0, 80), with screen y
                            // mapped to world z.
                            Vector3 dir = Vector3.ClampMagnitude(transform.localPosition, m_fRadius);
                            transform.localPosition = dir;
                        }
                        Vector3 ve = transform.localPosition - m_center;
                        m_dir = new Vector3(ve.x, 0, ve.y);
                    }
                }
            }
        }
    }

    private bool RayCheck(Vector3 _pos)
    {
        Ray ray = m_uiCamera.ScreenPointToRay(_pos);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, float.MaxValue) && hit.transform.tag == "RadialJoy")
        {
            return true;
        }
        return false;
    }
}
