/*
 * Enables the on-screen GUITexture buttons, hands them to the car component, scales their sizes to
 * the screen, then removes itself. If no car object or car component is found, it returns early,
 * leaving the buttons active but unassigned and unscaled, and the component stays in place.
 */
using UnityEngine;

public class TouchControls : MonoBehaviour {

	public GUITexture gasButton;
	public GUITexture brakeButton;
	public GUITexture leftTurnButton;
	public GUITexture rightTurnButton;
	public GUITexture camButton;
	public GUITexture muteButton;
	
	public Vector2 defaultResolution = new Vector2(800, 480);

	void Awake()
	{
            gasButton.gameObject.SetActive (true);
			brakeButton.gameObject.SetActive (true);
			leftTurnButton.gameObject.SetActive (true);
			rightTurnButton.gameObject.SetActive (true);
			camButton.gameObject.SetActive (true);
			muteButton.gameObject.SetActive(true);

            GameObject carObject = GameObject.FindGameObjectWithTag (Globals.Tags.CAR);

            if (carObject == null) {
                return;
            }

            Car carScript = carObject.GetComponent<Car> ();

            if (carScript == null) {
                return;
            }

            carScript.gasButton = gasButton;
            carScript.brakeButton = brakeButton;
            carScript.leftTurnButton = leftTurnButton;
            carScript.rightTurnButton = rightTurnButton;
            carScript.camButton = camButton;
            carScript.muteButton = muteButton;
			
		
			scaleUI();
            // Only this component is destroyed after setup, so the work runs once per scene load.
            Destroy(this);
       
	}
	
	void scaleUI()
	{
		float currRes = Screen.width * Screen.height;
		float defRes = defaultResolution.x * defaultResolution.y;
		
		// Scale is screen area relative to the default resolution, then moved halfway toward 1.
		// For example, 1600x960 against 800x480 gives a ratio of 4 and a scale of 2.5, while
		// 400x240 gives 0.25 and a scale of 0.625.
		float scale = currRes/defRes;
		
		if(scale > 1)
		{
			scale = 1 + ((scale - 1)/2);
		} 
		else
		{
			scale += (1-scale)/2;
		}

		// Only width and height are scaled; each inset's x and y offsets stay as authored.
		Rect scaledPixelInset = gasButton.pixelInset;
		scaledPixelInset.width *= scale;
		scaledPixelInset.height *=scale;
		gasButton.pixelInset = scaledPixelInset;
		
		scaledPixelInset = brakeButton.pixelInset;
		scaledPixelInset.width *= scale;
		scaledPixelInset.height *=scale;
		brakeButton.pixelInset = scaledPixelInset;
		
		scaledPixelInset = leftTurnButton.pixelInset;
		scaledPixelInset.width *= scale;
		scaledPixelInset.height *=scale;
		leftTurnButton.pixelInset = scaledPixelInset;

		scaledPixelInset = rightTurnButton.pixelInset;
		scaledPixelInset.width *= scale;
		scaledPixelInset.height *=scale;
		rightTurnButton.pixelInset = scaledPixelInset;

		scaledPixelInset = camButton.pixelInset;
		scaledPixelInset.width *= scale;
		scaledPixelInset.height *=scale;
		camButton.pixelInset = scaledPixelInset;

		scaledPixelInset = muteButton.pixelInset;
		scaledPixelInset.width *= scale;
		scaledPixelInset.height *=scale;
		muteButton.pixelInset = scaledPixelInset;
	}
}
