/*
 * Pulses the attached Text's opacity every frame while keeping its color white.
 */
using UnityEngine;
using UnityEngine.UI;

public class BlinkText : MonoBehaviour
{
    Text fontText;
    public float BlinkDispTime = 1.6f;

    void Start()
    {
        fontText = this.GetComponent<Text>();
    }

    void Update()
    {
        // Absolute sine stays within 0..1; at rate 1.6 one fade cycle lasts about 1.96 seconds.
        float abs = Mathf.Abs(Mathf.Sin(Time.time * BlinkDispTime));
        fontText.color = new Color(1f, 1f, 1f, abs);
    }
}
