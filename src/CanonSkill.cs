/*
 * A MonoBehaviour whose Start and Update contain no statements.
 */
using UnityEngine;

public class CanonSkill : MonoBehaviour
{
    
	void Start ()
	{
		
	}
	
	void Update ()
	{
		
	}
}
