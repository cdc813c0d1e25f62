/*
 * Resolves crate overlaps by tag: it removes another crate it touches, and removes itself on
 * touching a Console, Gem or Bat. A Heal object's parent is removed. The player removes this crate
 * only while the GameManager1 found in Start reports the game has not started; Update refreshes
 * that flag every frame.
 */
using UnityEngine;

public class Crate : MonoBehaviour
{
    GameObject gameManager;
    GameManager1 manager;
    bool gameStart;
    void Start()
    {
        gameManager = GameObject.Find("GameManager");
        manager = gameManager.GetComponent<GameManager1>();
    }

    // Update is called once per frame
    void Update()
    {
        gameStart = manager.GameStart();
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Crate")
        {
            Destroy(other.gameObject);
        }
        if (other.gameObject.tag == "Console" || other.gameObject.tag == "Gem" || other.gameObject.tag == "Bat")
        {
            Destroy(gameObject);
        }
        if (other.gameObject.tag == "Heal")
        {
            Destroy(other.gameObject.transform.parent.gameObject);
        }
        if(!gameStart && other.gameObject.tag == "Player")
        {
            Destroy(gameObject);
        }
    }
}
