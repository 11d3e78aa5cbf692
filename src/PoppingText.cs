using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Damage number that rises and then goes back to the red or green pool in ResourceProvider, chosen
/// by isRed.
/// </summary>
public class PoppingText : MonoBehaviour
{
	public bool isRed;

	void Start () {
		
	}
	
	void Update () {
	
	}

	public void StartMoving() {
		// Rises 0.8 world units above where it starts.
		float distanceToTravel = 0.8f;
		StartCoroutine(MoveFromTo(gameObject.transform, gameObject.transform.position, 
			new Vector3(gameObject.transform.position.x, gameObject.transform.position.y+distanceToTravel, gameObject.transform.position.z), 1.5f));
	}

	IEnumerator MoveFromTo(Transform objectToMove, Vector3 a, Vector3 b, float speed)
	{
		// Step per physics tick is speed over distance times the fixed timestep: with speed 1.5,
		// distance 0.8 and a 0.02 s step, that is about 0.0375, so the move takes roughly 27
		// ticks.
		float step = (speed / (a - b).magnitude) * Time.fixedDeltaTime;
		float t = 0;
		// The last pass can push t past 1; Lerp clamps it, so the text stops exactly at b.
		while (t <= 1.0f)
		{
			t += step; // Goes from 0 to 1, incrementing by step each time
			objectToMove.position = Vector3.Lerp(a, b, t); // Move objectToMove closer to b
			yield return new WaitForFixedUpdate();         // Leave the routine and return here in the next frame
		}
		// The object must go back to the pool it came from, so isRed has to match the pool that
		// handed it out.
		if (isRed) {
			ResourceProvider.sharedInstance.ReturnPoppingTextRed(gameObject);
		} else {
			ResourceProvider.sharedInstance.ReturnPoppingTextGreen(gameObject);
		}
	}
}
