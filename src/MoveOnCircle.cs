using UnityEngine;

public class MoveOnCircle : MonoBehaviour
{
	public float currentAngle; //当前偏移角度
	public Transform center; //圆点
	public float radius= 1; //半径
	public float speed = 1; //旋转速度
	// Update is called once per frame
	void Update () 
	{
		// currentAngle is in radians: speed 1 makes a full circle in about 6.28 s.
		currentAngle += Time.deltaTime * speed;
		transform.position = new Vector3(center.position.x + Mathf.Cos(currentAngle) * radius, center.position.y + Mathf.Sin(currentAngle) * radius);
	}
}
