using UnityEngine;

/// <summary>
/// The player ball. Held, its collider is a trigger and it smashes the floors it meets; released,
/// it bounces on them. The ground wins.
/// </summary>
public class StackBall_PlayerBall : MonoBehaviour
{
    public Rigidbody playerRigibody;
    public Collider playerCollider;
    public int moveKillCount;
    public int killCount;
    public bool isInvincible;
    public bool isCamFollow;
    /// <summary>Set by the win only, so a revive (which leaves it as it is) still plays on.</summary>
    public bool isGameOver;
    public float playerHight;
    public float bounceSpeed = 10;
    /// <summary>Pitch of the smash sound; rises with each smash of one hold.</summary>
    public static float pitch = 1;

    void Awake()
    {
        playerRigibody = GetComponent<Rigidbody>();
        playerCollider = GetComponent<Collider>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.transform == MonoSingleton<GroundControl>.Instance.ground)
        {
            Win();
        }
        else if (other.gameObject.tag == "black" && !isInvincible)
        {
            gameObject.SetActive(false);
            MonoSingleton<StackBall_GameManager>.Instance.GameOver(EndGameType.Fail);
        }
        else
        {
            // A smash breaks the whole floor the piece belongs to.
            Destroy(other.transform.parent.gameObject);
            killCount++;
            moveKillCount++;
            Singleton<StackBall_DataManager>.Instance.currentCount++;
            pitch = Mathf.Min(pitch + 0.05f, 2f);
            AudioManager.Instance.PlaySound(11, pitch);
            if (Singleton<StackBall_DataManager>.Instance.data.isShake)
            {
                Handheld.Vibrate();
            }
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.transform == MonoSingleton<GroundControl>.Instance.ground)
        {
            Win();
        }
        else
        {
            playerRigibody.velocity = new Vector3(0, bounceSpeed, 0);
            playerHight = collision.gameObject.transform.position.y;
            AudioManager.Instance.PlaySound(12);
        }
    }

    private void Win()
    {
        if (!isGameOver)
        {
            isGameOver = true;
            MonoSingleton<StackBall_GameManager>.Instance.GameOver(EndGameType.Win);
        }
    }
}
