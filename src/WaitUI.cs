using UnityEngine;

public class WaitUI : MonoBehaviour {
	public Transform waitImg;
	public float rotateSpeed = 4f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (waitImg) {
			// Rotates a fixed amount per frame, so spin speed depends on frame rate.
			waitImg.Rotate (Vector3.back * rotateSpeed);
		}
		
	}
}
