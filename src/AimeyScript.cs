/*
 * Fades this Image in while the camera is extra zoomed and out otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class AimeyScript : MonoBehaviour {

    private Image img;

	// Use this for initialization
	void Start () {
        img = GetComponent<Image>();
	}
	
	// Update is called once per frame
	void Update () {
	    // Each frame alpha moves 10% of the way toward a target past 1 or 0, so it passes full
	    // opacity or transparency in a finite number of frames; from 0 it reaches 0.11 after one
	    // frame.
	    if(CameraScript.instance.ExtraZoomed)
        {
            if (img.color.a < 1.1f)
            {
                Color col = img.color;
                col.a = Mathf.Lerp(col.a, 1.1f, 0.1f);
                img.color = col;
            }
        }
        else
        {
            if (img.color.a > -0.1f)
            {
                Color col = img.color;
                col.a = Mathf.Lerp(col.a, -0.1f, 0.1f);
                img.color = col;
            }
        }
	}
}
