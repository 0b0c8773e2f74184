/*
 * Puts a renderer on a named sorting layer at Start, falling back to this object's TrailRenderer
 * when none is assigned. In that fallback case, OnEnable clears the trail so a re-enabled object
 * does not draw its old trail.
 */
using UnityEngine;

public class ChangeRenderOrder : MonoBehaviour
{
	public string sortingLayerName = "Bullets";
	public int layerIndex;
	public Renderer render;

	void Start ()
	{
		if (render != null)
		{
			render.sortingLayerName = sortingLayerName;
		}else
		{
			GetComponent<TrailRenderer> ().sortingLayerName = sortingLayerName;
		}
	}
	void OnEnable () {
		if (render == null)
        {
            GetComponent<TrailRenderer>().Clear();
        }
	}
}
