/*
 * Third-person orbit camera: the camera sits on a pitch pivot that follows the player, and that
 * pivot's parent turns for yaw. The camera's local offset eases toward one of three offsets taken
 * from its starting position, chosen by Zoomed and ExtraZoomed. It sets ExtraZoomed itself from
 * Fire2, and other scripts read it through the static instance.
 */
using UnityEngine;

public class CameraScript : MonoBehaviour {

    public static CameraScript instance;
    public Transform Target;
    public Vector3 Offset;
    public Vector3 ZoomedOffset;
    public Vector3 ExtraZoomedOffset;
    public bool Zoomed;
    public bool ExtraZoomed;
    public float YSensitivity = 2;
    public float XSensitivity = 2;
    private float YRot;

    private void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start () {

        // Unset prefs read as 0, so each axis defaults to a multiplier of 1.
        if (PlayerPrefs.GetInt("InvertX") == 0)
            PlayerPrefs.SetInt("InvertX", 1);
        if (PlayerPrefs.GetInt("InvertY") == 0)
            PlayerPrefs.SetInt("InvertY", 1);

        // From a start of (0,3,-6), the offsets come out as (0,2,-4), (0,1.5,-3) and (0.75,1,-2).
        Offset = transform.localPosition / 1.5f;
        ZoomedOffset = transform.localPosition / 2;
        ExtraZoomedOffset = transform.localPosition / 3 + new Vector3(0.75f, 0, 0);

        Target = FindObjectOfType<PlayerScript>().transform;

        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
    }

    void FixedUpdate()
    {
        if(!ExtraZoomed)
        {
            transform.localPosition = Vector3.Lerp(transform.localPosition, (Zoomed) ? ZoomedOffset : Offset, 0.1f);
        }
        else
        {
            transform.localPosition = Vector3.Lerp(transform.localPosition, ExtraZoomedOffset, 0.1f);
        }
        
        transform.parent.position = Vector3.Lerp(transform.parent.position, Target.position + Target.up * 1.25f, 0.75f);

        YRot += Input.GetAxis("Mouse Y") * XSensitivity * PlayerPrefs.GetInt("InvertY");
        // Vector3.left flips the sign, so the pivot's x angle stays between -10 and 75.
        YRot = Mathf.Clamp(YRot, -75, 10);

        transform.parent.localEulerAngles = Vector3.left * YRot;
        transform.parent.parent.Rotate(Vector3.up * (Input.GetAxis("Mouse X") * YSensitivity * PlayerPrefs.GetInt("InvertX")));

        if(Input.GetButton("Fire2"))
        {
            ExtraZoomed = true;
        }
        else
        {
            ExtraZoomed = false;
        }
    }
}
