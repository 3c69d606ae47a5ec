/*
 * A player entering this trigger stops the rising water and the level timer, then destroys the
 * goal.
 */
using UnityEngine;

public class Goal : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == (int)Layer.Player)
        {
            SingletonBehaviour<Water>.Instance.StopRising();
            SingletonBehaviour<LevelTimer>.Instance.Stop();
            Destroy(gameObject);
        }
    }
}
