/*
 * Pulls a trailer guide onto the hook. MakeConnection makes it kinematic, and FixedUpdate lerps it
 * from its start toward the moving hook position, then parents it to the hook. Each frame
 * Game.connected mirrors the kinematic flag, so the connection is reported as soon as the pull
 * starts.
 */
using UnityEngine;

public class Guide : MonoBehaviour 
{
	[HideInInspector]
	public bool connect;

	Vector3 cPos;
	Vector3 hookPos;
	float timer;
	float connectSpeed = 0.4f;

	GameObject hookObj;
	Game gameScript;

	// Use this for initialization
	void Start () 
	{
		gameScript = GameObject.FindGameObjectWithTag(Globals.Tags.GAME).GetComponent<Game>();
		hookObj = GameObject.FindGameObjectWithTag(Globals.Tags.HOOK);
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(gameObject.rigidbody.isKinematic){
			gameScript.connected = true;
		}
		else
		{
			gameScript.connected = false;
		}
	}

	void FixedUpdate()
	{
		ConnectTrailer();
	}

	public void MakeConnection()
	{
		rigidbody.isKinematic = true;
		cPos = transform.position;
		hookPos = hookObj.transform.position;
		connect = true;
	}

	public void DisconnectTrailer()
	{
		gameObject.transform.parent = null;
		rigidbody.isKinematic = false;
		connect = false;
		timer = 0;
	}

	void ConnectTrailer()
	{
		if(connect)
		{
			if(timer < 1)
			{
				// At 0.4 per second the pull takes about 2.5 seconds; hookPos is resampled each
				// step so the guide follows a moving hook.
				timer += connectSpeed * Time.deltaTime;
				hookPos = hookObj.transform.position;
				transform.position = Vector3.Lerp (cPos, hookPos, timer);
			}
			else
			{
				transform.position = hookPos;
				connect = false;
				timer = 0;
				gameObject.transform.parent = hookObj.transform;
			}
		}
	}
}
