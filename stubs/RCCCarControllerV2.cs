// A stand-in for the car controller of a third-party Unity asset that can't be had here: only the
// engine switch that Health turns off. It drives nothing.
using UnityEngine;

public class RCCCarControllerV2 : MonoBehaviour
{
	public bool engineRunning = true;
}
