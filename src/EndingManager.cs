/*
 * Runs the ending: once the player passes z 6.5 they are hidden, and Warp runs a second later,
 * hiding the warp zone and starting ShipA. ShipA hides the tire after 5 seconds and starts the
 * ship rising 5 seconds later. The ship climbs 2 units per second; above y 40 it is hidden and the
 * end texts appear. The first key press then plays the button sound and loads the Title scene 2
 * seconds later.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class EndingManager : MonoBehaviour
{
    public GameObject player;

    public GameObject warpZone;

    public GameObject tire;

    public GameObject spaceShip;

    public GameObject endText;

    public GameObject pushAnyKeyText;

    public AudioClip buttonSound;

    private AudioSource audioSouce;

    private bool endOK;

    private bool shipGo;

    private bool buttonOnce;

    // Start is called before the first frame update
    private void Start()
    {
        // An AudioSource must be on this object for the button sound.
        audioSouce = GetComponent<AudioSource>();
        endText.SetActive(false);
        pushAnyKeyText.SetActive(false);
    }

    // Update is called once per frame
    private void Update()
    {
        if (player.transform.position.z > 6.5f)
        {
            player.SetActive(false);
            Invoke("Warp", 1f);
        }

        if (shipGo)
        {
            spaceShip.transform.position += new Vector3(0, 2f * Time.deltaTime, 0);
            if (spaceShip.transform.position.y > 40f && !endOK)
            {
                endOK = true;
                endText.SetActive(true);
                pushAnyKeyText.SetActive(true);
                spaceShip.SetActive(false);
            }
        }

        // buttonOnce limits the key press to one sound and one scene load.
        if (endOK && Input.anyKeyDown && !buttonOnce)
        {
            buttonOnce = true;
            audioSouce.PlayOneShot(buttonSound);
            Invoke("ToStart", 2f);
        }
    }

    private void ToStart()
    {
        SceneManager.LoadScene("Title");
    }

    private void Warp()
    {
        warpZone.SetActive(false);
        StartCoroutine("ShipA");
    }

    private IEnumerator ShipA()
    {
        yield return new WaitForSeconds(5f);
        tire.SetActive(false);
        yield return new WaitForSeconds(5f);
        shipGo = true;
    }
}
