using UnityEngine;

public class NotRotaWord : MonoBehaviour
{
	// Update is called once per frame
	void Update ()
    {
        transform.eulerAngles = Vector3.zero;
	}
}
