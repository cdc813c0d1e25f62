/*
 * Destroys Crate-tagged objects that enter this trigger at any time. While GameManager1 reports
 * the game as not started, it also destroys Enemy and Flag objects, and removes itself when the
 * Player touches it.
 */
using UnityEngine;

public class RaderCol : MonoBehaviour
{
    private GameObject gameManager;
    private GameManager1 manager;
    private bool gameStart;
    void Start()
    {
        gameManager = GameObject.Find("GameManager");
        manager = gameManager.GetComponent<GameManager1>();
    }

    // Update is called once per frame
    void Update()
    {
        // gameStart is polled each frame from the GameManager object that Start finds by name.
        gameStart = manager.GameStart();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Crate")
        {

            Destroy(other.gameObject);
        }
        if (gameStart == false && other.gameObject.tag == "Enemy")
        {
            Destroy(other.gameObject);
        }
        if (gameStart == false && other.gameObject.tag == "Flag")
        {
            Destroy(other.gameObject);
        }

        if (gameStart == false && other.gameObject.tag=="Player")
        {
            Destroy(gameObject);
        }
    }

}
