/*
 * Returns the ball when it reaches the opponent: any other collider is ignored, the ball is freed
 * and given an impulse of the manager's force toward a randomly picked target, and the turn passes
 * to the player with the hit sound.
 */
using UnityEngine;

public class Opponent : MonoBehaviour {

public void OnTriggerEnter(Collider other)
{
    var gameManager = GameManager.gameMangaerScript;
    if (other.gameObject != gameManager.ball)
    {
        return;
    }
    // Returns the ball toward one of its targets, with the impulse shootMethod gives the player's shot.
    var badminton = GetComponent<Badminton>();
    badminton.randomIndex = Random.Range(0, badminton.forceLookAtDirections.Length);
    var target = badminton.forceLookAtDirections[badminton.randomIndex].position;
    var ballBody = other.GetComponent<Rigidbody>();
    ballBody.isKinematic = false;
    // Zeroing first makes the result depend on the impulse alone.
    ballBody.velocity = Vector3.zero;
    ballBody.AddForce((target - other.transform.position).normalized * gameManager.force, ForceMode.Impulse);
    badminton.myTurn = false;
    gameManager.player.GetComponent<Badminton>().myTurn = true;
    gameManager.hitAudioSource.Play();
}
}
