using UnityEngine;

public class CopyCamera : MonoBehaviour
{
    public Camera target;
    public bool copySize;

    private Camera cam;

	// Use this for initialization
	void Start ()
    {
	    cam = GetComponent<Camera>();
    }
	
	// Update is called once per frame
	void Update ()
    {
	    if (copySize)
        {
            // The size is copied every frame while copySize is set, so target must be assigned.
            cam.orthographicSize = target.orthographicSize;
        }
	}
}
