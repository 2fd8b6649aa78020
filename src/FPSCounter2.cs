/*
 * Shows frames per second on this Text, averaged over each updateInterval, with the screen size.
 * The text is red below 10, yellow below 30 and blue otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class FPSCounter2 : MonoBehaviour {
	
	public float updateInterval = 0.5f;
	float accum = 0;
	int frames = 0;
	float timeleft;
			
	Text TextComp;
	
	// Use this for initialization
	void Start () {
	    TextComp = GetComponent<Text>();
		
		// Without a Text, the component turns itself off.
		if( !TextComp)
		{
			Debug.Log("UtilityFramesPerSecond needs a Text component!");
			enabled = false;
			return;
		}
		timeleft = updateInterval;
	}

	// Update is called once per frame
	void Update ()
	{
		timeleft -= Time.deltaTime;
		// Each frame adds its own rate; 30 frames of 1/60 second sum to 1800, which averages to
		// 60.
		accum += Time.timeScale/Time.deltaTime;
		++frames;
		
		// Interval ended - update GUI text and start new interval
		if( timeleft <= 0.0 )
		{
			float fps = accum/frames;
			
			TextComp.text = System.String.Format("{0:F2} FPS " + Screen.width + "x" + Screen.height,fps);
			
			if(fps < 10)
				TextComp.color = Color.red;
			else 
                if(fps < 30)
					TextComp.color = Color.yellow;
				else
					TextComp.color = Color.blue;

            timeleft = updateInterval;
            accum = 0.0F;
            frames = 0;
        }
	}
}
