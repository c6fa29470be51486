/*
 * Each frame, copies this object's world position and world Euler angles into public float fields.
 */
using UnityEngine;

public class WorldTransform : MonoBehaviour
{
	public float pos_x;
	public float pos_y;
	public float pos_z;
	public float rot_x;
	public float rot_y;
	public float rot_z;

	void Start()
	{

	}

	void Update()
	{
		pos_x = this.transform.position.x;
		pos_y = this.transform.position.y;
		pos_z = this.transform.position.z;
		rot_x = this.transform.eulerAngles.x;
		rot_y = this.transform.eulerAngles.y;
		rot_z = this.transform.eulerAngles.z;
	}
}
