using UnityEngine;

// La flèche du joueur, tournée vers l'objectif suivant.
public class Arrow : MonoBehaviour
{
	private Transform _target;

	private void UpdateTarget(Transform target)
	{
		_target = target;
	}

	private void Update()
	{
		if (_target)
			transform.LookAt(_target.position);
	}
}
