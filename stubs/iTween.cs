// Stand-in for the iTween animation library: only ShakePosition, which shakes the object's position
// within the amount for that time and then puts it back.
using UnityEngine;

public class iTween : MonoBehaviour
{
    private Vector3 origin;
    private Vector3 amount;
    private float endTime;

    public static void ShakePosition(GameObject target, Vector3 amount, float time)
    {
        iTween shake = target.AddComponent<iTween>();
        shake.origin = target.transform.position;
        shake.amount = amount;
        shake.endTime = Time.time + time;
    }

    private void Update()
    {
        if (Time.time >= endTime)
        {
            transform.position = origin;
            Destroy(this);
            return;
        }
        transform.position = origin + new Vector3(Random.Range(-amount.x, amount.x), Random.Range(-amount.y, amount.y), Random.Range(-amount.z, amount.z));
    }
}
