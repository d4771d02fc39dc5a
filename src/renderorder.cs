using UnityEngine;

public class renderorder : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
        GetComponent<MeshRenderer>().sortingLayerName = "Eff_Fornt2";
	}
}
