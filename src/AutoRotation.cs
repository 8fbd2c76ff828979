using UnityEngine;

public class AutoRotation : MonoBehaviour
{
    public float angle;

    // Update is called once per frame
    void Update()
    {

        // Multiplying by deltaTime keeps the spin at angle degrees per second whatever the frame
        // rate.
        transform.rotation *= Quaternion.Euler(0, 0, angle * Time.deltaTime);
    }
}
