/*
 * An empty component whose Start and Update do nothing.
 */
using UnityEngine;

public class ShipDeliver : MonoBehaviour {

	void Start () {
		
	}
	
	void Update () {
		
	}
}
