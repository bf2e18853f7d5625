using UnityEngine;

public class CRotate : MonoBehaviour
{
	// 角度 / 放大器
	public float speed;
	// Update is called once per frame
	void Update () 
	{
		// speed is degrees per second around z, independent of frame rate.
		transform.Rotate(Vector3.forward * Time.deltaTime * speed);
	}
}
