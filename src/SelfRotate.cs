using UnityEngine;
using UnityEngine.UI;

public class SelfRotate : MonoBehaviour
{

    public float RoSpeed;
    // Update is called once per frame
    void Update()
    {
        transform.Rotate(new Vector3(0,0,RoSpeed*Time.deltaTime));
    }
}
