/*
 * Each frame, snaps this object onto one of three cars, chosen once at start by the RaceLogic
 * index on the raceLogic object.
 */
using UnityEngine;

public class CarFollow1 : MonoBehaviour {
	
	public GameObject Car1;
	public GameObject Car2;
	public GameObject Car3;
    public int CarFolNmb;
	
	// Use this for initialization
	void Start () 
	{
		// Read only once, so later changes to VeniclWP are ignored.
		CarFolNmb = GameObject.Find("raceLogic").GetComponent<RaceLogic> ().VeniclWP;
	}
	
	// Update is called once per frame
	void Update ()
		
	{
		// Any value outside 0 to 2 leaves the position unchanged.
		if (CarFolNmb == 0)
			transform.position = Car1.transform.position;
		if (CarFolNmb == 1)
			transform.position = Car2.transform.position;
		if (CarFolNmb == 2) 
			transform.position = Car3.transform.position;
	}
}
