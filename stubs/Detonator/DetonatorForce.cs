// Stand-in for the Detonator explosion kit's force part: when it starts, it pushes each
// non-kinematic Rigidbody within radius away from it, by power (nothing at power or radius 0).
using UnityEngine;

public class DetonatorForce : MonoBehaviour
{
	public float power;
	public float radius;

	void Start()
	{
		foreach (Rigidbody body in Engine.All<Rigidbody>())
		{
			Vector3 away = body.transform.position - transform.position;
			if (body.isKinematic || away.magnitude >= radius) continue;
			body.velocity += away.normalized * power * (1 - away.magnitude / radius) * Time.deltaTime;
		}
	}
}
