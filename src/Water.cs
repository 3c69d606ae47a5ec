using UnityEngine;
using UnityEngine.SceneManagement;

public class Water : SingletonBehaviour<Water>
{
    [SerializeField]
    private float _riseSpeed;

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == (int)Layer.Player)
        {
            // Reloading the active scene resets the level, the water and the timer.
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
    }

    private void Update()
    {
        transform.AddY(Time.deltaTime * _riseSpeed);
    }

    public void StopRising()
    {
        // Zero speed leaves Update running but stops the water in place.
        _riseSpeed = 0f;
    }
}
