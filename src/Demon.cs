/*
 * Grows the object uniformly from scale 1 at speed per second. Past 200 it snaps back to 1, and a
 * second later Erase resets it and deactivates the object.
 */
using UnityEngine;

public class Demon : MonoBehaviour
{
    public float speed;
    private float scaleNumber;
    void Start()
    {
        
    }

    private void OnEnable()
    {
        // Each reactivation restarts the growth from 1.
        scaleNumber = 1f;
    }

    // Update is called once per frame
    void Update()
    {
        if (scaleNumber < 200)
        {
            scaleNumber += speed * Time.deltaTime;
        }
        else
        {
            scaleNumber = 1f;
            Invoke("Erase", 1f);
        }
        transform.localScale = new Vector3(scaleNumber, scaleNumber, scaleNumber);
    }

    void Erase()
    {
        scaleNumber = 1f;
        transform.localScale = new Vector3(scaleNumber, scaleNumber, scaleNumber);
        gameObject.SetActive(false);
    }
}
