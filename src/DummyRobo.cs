using UnityEngine;

public class DummyRobo : MonoBehaviour
{
    // Start is called before the first frame update
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }

    /// <summary>
    /// Empty handlers with the same names as the creature's methods, so animation events and
    /// messages sent to a dummy find a receiver.
    /// </summary>
    public void ShieldE()
    {
    }

    public void DamageDelay()
    {
    }

    public void AttackDelay()
    {
    }

    public void UpdateAttack()
    {
    }

    public void DodgeA()
    {
    }
}
