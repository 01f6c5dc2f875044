using UnityEngine;

public class LansatixScript : MonoBehaviour
{
    /// <summary>
    /// Default launch elevation is 30 degrees; BallisticVel treats the value as degrees.
    /// </summary>
    public float shootAngle = 30;
    public GameObject cannonball;
    public Transform myTarget;

    public void Start()
    {
    }

    public Vector3 BallisticVel(Transform target, float angle)
    {
        Vector3 dir = target.position - this.transform.position;  // get target direction
        float h = dir.y;  // get height difference
        dir.y = 0;  // retain only the horizontal direction
        float dist = dir.magnitude;  // get horizontal distance
        float a = angle * Mathf.PI / 180;  // convert angle to radians
        dir.y = dist * Mathf.Tan(a);  // set dir to the elevation angle
        // Lengthening the range by h/tan(a) folds the height difference into a flat-ground range
        // formula, so it is only approximate.
        dist += h / Mathf.Tan(a);  // correct for small height differences

       // calculate the velocity magnitude    
        float vel = Mathf.Sqrt(dist * Physics.gravity.magnitude / Mathf.Sin(2 * a)); 
        // Example: 10 units flat at 30 degrees with gravity 9.81 gives speed sqrt(10*9.81/0.866),
        // about 10.6.
        return vel * dir.normalized;
    }   


    public void Update()
    {
        if(Input.GetKeyDown("b")){
            GameObject javelin = Instantiate(cannonball, transform.position, Quaternion.identity);
            javelin.GetComponent<Rigidbody>().velocity = BallisticVel(myTarget, shootAngle);
            // Each javelin is removed ten seconds after launch whether or not it hits.
            Destroy(javelin, 10);
        }
    }
}
