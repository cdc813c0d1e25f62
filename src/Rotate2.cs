using UnityEngine;

public class Rotate2 : MonoBehaviour
{
    public float speed = 10;
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Scaling by deltaTime makes speed degrees per second, whatever the frame rate.
        transform.Rotate(-Vector3.up * speed * Time.deltaTime);
    }
}
