using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class GameManager : MonoBehaviour
{
    // Use this for initialization
    void Start ()
    {
        // Caps rendering at 60 frames per second so tween speed and battery use stay the same
        // across devices.
        Application.targetFrameRate = 60;
    }
	
	// Update is called once per frame
	void Update ()
    {
		
	}
}
