/*
 * Destroys its object 20 seconds after spawning, or earlier on touching a Console- or Gem-tagged
 * collider, and meanwhile removes touched Crate objects and the parents of touched Heal objects.
 */
using UnityEngine;

public class HealBox : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        Destroy(gameObject, 20f);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Heal")
            Destroy(other.gameObject.transform.parent.gameObject);
        if (other.gameObject.tag == "Crate")
            Destroy(other.gameObject);
        if (other.gameObject.tag == "Console")
            Destroy(gameObject);
        if (other.gameObject.tag == "Gem")
            Destroy(gameObject);
    }

    private void OnDestroy()
    {
        // Every destruction path, including the timer, ends here, so a parented object also takes
        // its parent with it.
        if(gameObject.transform.parent != null)
            Destroy(gameObject.transform.parent.gameObject);
    }
}
