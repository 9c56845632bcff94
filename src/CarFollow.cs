using UnityEngine;

public class CarFollow : MonoBehaviour {
	
	public GameObject Car;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Copies position only, so rotation stays as set; Car must be assigned.
		transform.position = Car.transform.position;
	}
}
