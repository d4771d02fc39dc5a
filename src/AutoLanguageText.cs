/*
 * Sets this object's Text to Target's language string on every enable.
 */
using UnityEngine;
using UnityEngine.UI;

public class AutoLanguageText : MonoBehaviour
{

	
	public Eu_Text Target;
    void OnEnable()
    {
        GetComponent<Text>().text = ConfigManager.Instance.GetLanguageText(Target, -1);
        
    }
   
}
