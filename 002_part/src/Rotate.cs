using UnityEngine;

[System.Serializable]
public class Rotate : MonoBehaviour {

	public Vector3 speed;
	
	/// <summary>
	/// Random starting offset so copies of this object do not spin in step.
	/// </summary>
	public void Start () {
		transform.Rotate(speed * Random.Range(0.0f,1.0f));		
	}
	
	public void Update () {
		transform.Rotate(speed*Time.deltaTime);
	}
}
