using UnityEngine;

// One on each half of the court: the ball touching it ends the rally.
public class CourtHalf : MonoBehaviour {
  // Whose half this is: "player" or "opponent".
  public string side;

public void OnTriggerEnter(Collider other)
{
    var gameManager = GameManager.gameMangaerScript;
    if (other.gameObject != gameManager.ball || gameManager.isPaused)
    {
        return;
    }
    // The foul coroutines set isPaused back when the next serve is laid out.
    gameManager.isPaused = true;
    if (side == "player")
    {
        GameManager.opponentScore++;
    }
    else
    {
        GameManager.playerScore++;
    }
    gameManager.playerScoreTxt.text = GameManager.playerScore.ToString();
    gameManager.opponentScoreTxt.text = GameManager.opponentScore.ToString();
    gameManager.foulFrom(side);
}
}
