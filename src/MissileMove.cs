using UnityEngine;

public class MissileMove : MonoBehaviour
{
    private float moveSpeed;

    // Start is called before the first frame update
    void Start()
    {
        transform.Rotate(90, 0, 0);
        // Integer overload, so the speed is a whole number from 55 to 84 inclusive.
        moveSpeed = Random.Range(55, 85);
    }

    // Update is called once per frame
    void Update()
    {
        // Local up, tilted 90 degrees in Start, is the flight direction.
        transform.position += transform.up * moveSpeed * Time.deltaTime;
    }

    private void OnTriggerEnter(Collider other)
    {
        
    }
}
