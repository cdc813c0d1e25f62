using UnityEngine;

public class GemCol : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter(Collider other)
    {
        // Fires only when one collider is a trigger and either object has a Rigidbody.
        if (other.gameObject.tag == "Crate" || other.gameObject.tag == "Gem")
            Destroy(other.gameObject);
    }
}
