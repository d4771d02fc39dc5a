/*
 * Shows a tutorial pointer that loops a drag gesture between two points and, once tapped,
 * dismisses itself. MoveBetweenPoint places it, disables the Animator and starts MoveIcon. OnClick
 * ignores taps until one full loop has finished, then destroys the object, hides the mask,
 * re-enables input and calls StopAllEnemy(false).
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Finger : MonoBehaviour
{
    public Transform Icon;
    Vector3 V2;
    bool AniNotDone;

    public void OnClick()
    {
        if (AniNotDone)
        { return; }
        Destroy(gameObject);
        TopBar.Instance.ShowMask(false);
        InputManager.Instance.Disable = false;
        EnemyManager.StopAllEnemy(false);
    }

    public void MoveBetweenPoint(Vector3 v1, Vector3 v2)
    {
        AniNotDone = true;
        V2 = v2;
        transform.position = v1;
        GetComponent<Animator>().enabled = false;
        StartCoroutine(MoveIcon());
    }

    /// <summary>
    /// Each loop slides the icon from local (40, 50) to its origin at 100 units per second and
    /// waits 0.3 s. It then moves the icon in world space to V2 at 6 units per second and waits 0.5
    /// s before allowing the tap.
    /// </summary>
    IEnumerator MoveIcon()
    {
        while (true)
        {
            Icon.localPosition = new Vector3(40, 50, 0);
            while (Vector3.Distance(Icon.localPosition, Vector3.zero) > 2)
            {
                Icon.localPosition += (Vector3.zero - Icon.localPosition).normalized * Time.deltaTime * 100f;
                yield return null;
            }
            yield return new WaitForSeconds(0.3f);
            while (Vector3.Distance(Icon.position, V2) > 0.1f)
            {
                Icon.position += (V2 - Icon.position).normalized * Time.deltaTime * 6f;
                yield return null;
            }
            yield return new WaitForSeconds(0.5f);
            AniNotDone = false;
        }
    }
}
