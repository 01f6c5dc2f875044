using UnityEngine;

public class Badminton : MonoBehaviour {
  public bool myTurn;
  public int randomIndex;
  // The shot targets on the other half of the court.
  public Transform[] forceLookAtDirections;
  public float speed;
}
