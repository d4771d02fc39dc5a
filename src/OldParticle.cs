using UnityEngine;

public class OldParticle : MonoBehaviour {

    // Use this for initialization
    void Start()
    {
        GetComponent<Renderer>().sortingLayerName = "Eff_Fornt";
    }

}
