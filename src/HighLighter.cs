/*
 * Moves the assigned highlighter object under whichever object calls highlightSekected, centred on
 * it.
 */
using UnityEngine;

public class HighLighter : MonoBehaviour
{
    public GameObject highligter;
    void Start()
    {
    }

    void Update()
    {

    }
    public void highlightSekected()
    {
        highligter.transform.parent = this.gameObject.transform;
        highligter.transform.localPosition = Vector3.zero;
    }
}
