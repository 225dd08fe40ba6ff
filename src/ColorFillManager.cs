/*
 * Lets the user pan and zoom a colouring picture (mTarget) and tap its parts to fill them with
 * currentColor. Start adds an InputTrigger whose move, scroll and pinch callbacks drive the pan
 * and zoom, clamped to edge and scale limits. Update treats a press and release less than 0.02
 * world units apart as a tap. A tap inside the mask rectangle raycasts for a sprite, recolours it
 * and records the colour index in colorFillView.fillingRecord. ScreenShotAndShare resets the
 * picture to origin and unit scale, asks SceneUtil for a capture of its central area, and
 * getSceneShot restores the saved transform and, when sharing, shows the captured image.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorFillManager : MonoBehaviour {

    public GameObject mTarget;
    InputTrigger IT;
    Vector3 maxScaleVector;
    Vector3 minScaleVector;
    float imgWidth;
    float imgHeight;
    float screenScale;
    Vector3 Postion;

    public Color currentColor;
    public Image shareImg;
    public GameObject shareGroup;
    public ColorFillView colorFillView;
    public ColorListEntity colorListEntity;
    public RectTransform mask;
    /// <summary>
    /// World-space corners of the mask, computed in Start; until then both are zero and
    /// isPosInDrawingPlane rejects every point.
    /// </summary>
    Vector2 maskLeftBottom;
    Vector2 maskRightTop;

    public float LeftEdge = -4.0f;
    public float RightEdge = 4.0f;
    public float TopEdge = 4.0f;
    public float BottomEdge = -4.0f;

    public float maxScale = 2.0f;
    public float minScale = 0.5f;

    public float moveSpeed = 0.04f;
    public float scaleSpeed = 0.02f;

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Postion = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }
        else if (Input.GetMouseButtonUp(0))
        {
            // Release within 0.02 world units of the press counts as a tap; a longer drag is left
            // to the InputTrigger move callback.
            if ((Postion - Camera.main.ScreenToWorldPoint(Input.mousePosition)).magnitude < 0.02f)
            {
                if (isPosInDrawingPlane(Postion))
                    RayCast2D();
            }

        }
    }

    private bool isPosInDrawingPlane(Vector2 pos)
    {
        // Strict comparisons, so a point lying exactly on the mask border counts as outside.
        return pos.x < maskRightTop.x && pos.y < maskRightTop.y && pos.x > maskLeftBottom.x && pos.y > maskLeftBottom.y;
    }

    void RayCast2D()
    {
        Postion.z = -5;
        // A zero direction makes the cast test only colliders overlapping the press point itself.
        RaycastHit2D hit = Physics2D.Raycast(Postion, Vector2.zero);
        Debug.Log("input");
        // Colliders tagged "bg" are skipped, so the background cannot be painted.
        if (hit.collider == null || hit.collider.tag == "bg")
            return;
        Debug.Log("get something");
        if (hit.collider.GetComponent<SpriteRenderer>() != null)
        {
            hit.collider.GetComponent<SpriteRenderer>().color = currentColor;
            // Keyed by collider name, so sprites with the same name share one record entry holding
            // the latest colour index.
            colorFillView.fillingRecord[hit.collider.name] = colorListEntity.currentColorIndex;
        }
    }

    // Use this for initialization
    void Start () {

        maxScaleVector = new Vector3(maxScale, maxScale, maxScale);
        minScaleVector = new Vector3(minScale, minScale, minScale);
        IT = gameObject.AddComponent<InputTrigger>();
        IT.mMove = OnTouchMove;
        IT.mScroll = OnMouseScroll;
        imgWidth = mTarget.GetComponent<RectTransform>().sizeDelta.x;
        imgHeight = mTarget.GetComponent<RectTransform>().sizeDelta.y;
        IT.mScale = OnScale;

        // Aspect ratio relative to 4:3. For example, 1920x1080 gives 1.7778 / 1.3333 = 1.3333, so
        // LeftEdge -4 becomes -5.333.
        screenScale = (float)Screen.width / (float)Screen.height / 1.3333334f;

        // Only the horizontal limits widen with the screen; TopEdge and BottomEdge keep their
        // inspector values.
        LeftEdge *= screenScale;
        RightEdge *= screenScale;

        // Mask x offsets get the same horizontal widening, while y offsets are used as they are.
        maskLeftBottom = new Vector2(mask.offsetMin.x * screenScale, mask.offsetMin.y);
        maskRightTop = new Vector2(mask.offsetMax.x * screenScale, mask.offsetMax.y);



    }

    void OnTouchMove(InputData message)
    {
        if (!isPosInDrawingPlane(Camera.main.ScreenToWorldPoint(Input.mousePosition)))
        {
            Debug.Log("is no PosInDrawingPlane");
            return;
        }

        // The input delta is scaled by moveSpeed and then each axis is clamped to the edges; for
        // example, a delta of (10, 0) moves 0.4 units before clamping.
        mTarget.transform.position += new Vector3(message.mVector2.x, message.mVector2.y, 0) * moveSpeed;
        Vector3 tempPostion = mTarget.transform.position;
        if (tempPostion.x < LeftEdge)
        {
            tempPostion.x = LeftEdge;
        }
        else if (tempPostion.x > RightEdge)
        {
            tempPostion.x = RightEdge;
        }

        if (tempPostion.y > TopEdge)
        {
            tempPostion.y = TopEdge;
        }
        else if (tempPostion.y < BottomEdge)
        {
            tempPostion.y = BottomEdge;
        }
        mTarget.transform.position = tempPostion;
    }

    void OnMouseScroll(InputData message)
    {
        // Only the x component is tested, and an out-of-range scale is replaced by the full
        // uniform limit vector.
        mTarget.transform.localScale += new Vector3(message.mFloat, message.mFloat, message.mFloat) * scaleSpeed;
        if (mTarget.transform.localScale.x > maxScale)
        {
            mTarget.transform.localScale = maxScaleVector;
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
        // The pinch value is negated, so it zooms in the opposite direction to the same sign from
        // the scroll wheel, with the same clamping.
        mTarget.transform.localScale += new Vector3(-message.mFloat, -message.mFloat, -message.mFloat) * scaleSpeed;
        if (mTarget.transform.localScale.x > maxScale)
        {
            mTarget.transform.localScale = maxScaleVector;
        }
        else if (mTarget.transform.localScale.x < minScale)
        {
            mTarget.transform.localScale = minScaleVector;
        }
    }

    /// <summary>
    /// Hold the user's pan, zoom and share choice between ScreenShotAndShare and getSceneShot.
    /// </summary>
    Vector3 posTemp;
    Vector3 scaleTemp;
    bool isShareTemp;
    public void ScreenShotAndShare(bool isShare)
    {
        posTemp = mTarget.transform.position;
        scaleTemp = mTarget.transform.localScale;
        // The picture is reset to origin and unit scale so the capture rectangle is measured on
        // the unzoomed, centred picture.
        mTarget.transform.position = Vector3.zero;
        mTarget.transform.localScale = Vector3.one;
        Vector3 OffsetMin = Camera.main.WorldToScreenPoint(new Vector3(mTarget.GetComponent<RectTransform>().offsetMin.x, mTarget.GetComponent<RectTransform>().offsetMin.y, 0));
        Vector3 OffsetMax = Camera.main.WorldToScreenPoint(new Vector3(mTarget.GetComponent<RectTransform>().offsetMax.x, mTarget.GetComponent<RectTransform>().offsetMax.y, 0));
        Vector3 sceneScreenShotSize = OffsetMax - OffsetMin;
        // Keeps the inner 70% of the picture's screen rectangle, inset 15% on each side; for
        // example, a 1000x800 area starting at (100, 50) gives a rect at (250, 170) sized 700x560.
        Rect rect = new Rect((int)(OffsetMin.x + 0.15f * sceneScreenShotSize.x), (int)(OffsetMin.y+ 0.15f * sceneScreenShotSize.y), sceneScreenShotSize.x * 0.7f, sceneScreenShotSize.y * 0.7f);
        isShareTemp = isShare;
        if (!isShare)
        {
            // A plain save goes to a per-model file named after Global.modelIndex.
            SceneUtil.instance.sceneShot(PathConfig.localFilePath + "ScreenTemp_" + Global.modelIndex + ".png", rect, gameObject);
        }
        else
        {
            SceneUtil.instance.sceneShot(PathConfig.FillingShareImgPath, rect, gameObject);
        }
    }

    void getSceneShot(Texture2D texture)
    {
        mTarget.transform.position = posTemp;
        mTarget.transform.localScale = scaleTemp;
        Debug.Log("getSceneShot: " + (isShareTemp ? "true" : "false"));
        // Only a share capture is shown in shareImg; a plain save just restores the transform.
        if (isShareTemp)
        {
            shareImg.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            shareGroup.SetActive(true);
        }
    }
}
