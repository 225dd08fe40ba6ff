/*
 * Turns pointer input into rotation and scaling of the mTarget object, and turns clicks into an
 * animation restart on an AR model. Start adds an InputTrigger component and assigns three of this
 * class's handlers to it: a drag rotates mTarget, while a scroll or a scale gesture changes its
 * uniform scale and clamps it between minScale and maxScale. Update treats a left press and
 * release at the same screen position as a click and raycasts from the main camera. If the ray
 * hits an ARPrefabEntity and the pointer is not over UI, the model plays "Pose2". Every handler
 * returns early while mTarget is null.
 */
using UnityEngine;
using Vuforia;

public class ModelController : MonoBehaviour {
    public GameObject mTarget;
    public float maxScale=2f;
    public float minScale=0.5f;
    public float moveSpeed=50f;
    public float scaleSpeed=0.2f;
    public bool FreezeX;
    public bool FreezeY=true;
    private InputTrigger IT;
    /// <summary>
    /// Both vectors are built once in Start. The clamp checks read the float fields, but the value
    /// snapped to comes from these vectors.
    /// </summary>
    private Vector3 maxScaleVector;
    private Vector3 minScaleVector;
    /// <summary>
    /// Holds the screen position from the last left-button press. It is compared exactly on
    /// release, so a press that moved even one pixel is not treated as a click.
    /// </summary>
    private Vector3 Postion;
	// Use this for initialization
	void Start () {
        maxScaleVector = new Vector3(maxScale,maxScale,maxScale);
        minScaleVector = new Vector3(minScale, minScale, minScale);
        // The component is created here at runtime, so input can only reach the three handlers
        // after Start has run.
        IT = gameObject.AddComponent<InputTrigger>();
        IT.mMove = OnTouchMove;
        IT.mScroll = OnMouseScroll;
        IT.mScale = OnScale;
    }
	
	// Update is called once per frame
	void Update () {
        if (mTarget != null)
        {
            if (Input.GetMouseButtonDown(0))//鼠标按下事件  
            {
                Postion = Input.mousePosition;
            }
            else if (Input.GetMouseButtonUp(0) && Postion == Input.mousePosition)//鼠标突起事件  
            {
                changeAnimator();
            }
        }
    }

    void changeAnimator()
    {
        //从摄像机发出到点击坐标的射线  
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        //声明一个碰撞器对象  
        RaycastHit hitInfo;
        //如果这条射线碰撞到了对象  
        if (Physics.Raycast(ray, out hitInfo))
        {
            //绘出这条射线  
            Debug.DrawLine(ray.origin, hitInfo.point);
            //如果碰撞到的对象是AR模型而且点击不在UI上  
            if (hitInfo.collider.GetComponent<ARPrefabEntity>()!=null&&!UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
            {
             
                // An Animator must exist under the hit collider, because the lookup is made again
                // for each of the two calls.
                hitInfo.collider.GetComponentInChildren<Animator>().SetTime(0.0f);
                hitInfo.collider.GetComponentInChildren<Animator>().Play("Pose2");
            }
            //在命令行打印碰撞到的对象的名称  
            Debug.Log("hit: " + hitInfo.collider.name);
        }   
    }
    void OnTouchMove(InputData message)
    {
        if (mTarget == null)
            return;
        if (!FreezeX)
        {
            // A horizontal drag spins the target about its local Z axis, because the rotation is
            // multiplied on the right. Example: x = 2, moveSpeed 50 and deltaTime 0.02 give -2
            // degrees this frame.
            mTarget.transform.rotation *= Quaternion.Euler(0f, 0, -message.mVector2.x * moveSpeed * Time.deltaTime);
        }
        if (!FreezeY)
        {
            // A vertical drag spins the target about its local Y axis. FreezeY defaults to true,
            // so this axis is off unless it is cleared in the inspector.
            mTarget.transform.rotation *= Quaternion.Euler(0f, -message.mVector2.y * moveSpeed * Time.deltaTime, 0);
        }
    }

    void OnMouseScroll(InputData message)
    {
        if (mTarget == null)
            return;
        Debug.Log("OnMouseScroll"+ mTarget.transform.localScale);

        // Grows all three axes equally. Example: mFloat 1, scaleSpeed 0.2 and deltaTime 0.02 add
        // 0.004 to each axis.
        mTarget.transform.localScale = mTarget.transform.localScale + new Vector3(message.mFloat, message.mFloat, message.mFloat) * scaleSpeed * Time.deltaTime;
            
        // Only x is tested, which relies on the scale staying uniform. Example: x reaching 2.003
        // snaps the scale to (2, 2, 2).
        if(mTarget.transform.localScale.x >maxScale)
        {
            mTarget.transform.localScale =maxScaleVector;
        }
        else if (mTarget.transform.localScale.x < minScale)
        {
            mTarget.transform.localScale = minScaleVector;
        }
    }

    void OnScale(InputData message)
    {
        if (mTarget == null)
            return;
        Debug.Log("OnMouseScroll" + mTarget.transform.localScale);
        // The value is negated here, unlike the scroll handler, so a positive mFloat shrinks the
        // target. The same clamp follows.
        mTarget.transform.localScale = mTarget.transform.localScale + new Vector3(-message.mFloat, -message.mFloat, -message.mFloat) * scaleSpeed * Time.deltaTime;

        if (mTarget.transform.localScale.x > maxScale)
        {
            mTarget.transform.localScale = maxScaleVector;
        }
        else if (mTarget.transform.localScale.x < minScale)
        {
            mTarget.transform.localScale = minScaleVector;
        }
    }



}
