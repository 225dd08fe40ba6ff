/*
 * Counts a left-button press and release at the same screen position as a click. It then casts a
 * ray from the main camera, and if the hit object has ARPrefabEntity, restarts its child Animator
 * on Pose2.
 */
using UnityEngine;

public class MakeSound : MonoBehaviour
{
    public GameObject target;
    public Vector3 Postion;

	// Use this for initialization
	void Start ()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Postion = Input.mousePosition;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            // Uses exact Vector3 equality, so any pointer movement between press and release
            // cancels the click.
            if (Postion == Input.mousePosition)
                getTarget();
        }
	}

    void getTarget()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit))
        {
            Debug.DrawLine(ray.origin, hit.point);    //划出射线，只有在scene视图中才能看到
            if (hit.collider.GetComponent<ARPrefabEntity>() != null)
            {
                hit.collider.GetComponentInChildren<Animator>().SetTime(0);
                hit.collider.GetComponentInChildren<Animator>().Play("Pose2");
            }
        }
    }
}
