/*
 * Runs the AR colouring flow for one tracked image target. onFound shows the target's marker quad
 * and sets finding. Update waits until all four edge objects lie in the camera frustum, then calls
 * showObj after 0.5 s. showObj computes the quad's model-view-projection matrix, hides the quad,
 * the model and the UI, and asks SceneUtil for a screenshot. getSceneShot applies a texture and
 * that matrix to colorMixMaterial, then creates the model under the target. When tracking is lost,
 * setFocus moves the model under the ModelController target and LateUpdate pins the camera rig
 * looking at the origin. Preview mode skips tracking and shows the model with a texture loaded
 * from disk, or with its sample rendering.
 */
using UnityEngine;
using System.Collections;
using Vuforia;
using System.Collections.Generic;
using UnityEngine.UI;

public class TrackerManger : MonoBehaviour 
{

    public Material partTrackingMark;
    public Material fullTrackingMark;

    public Material colorMixMaterial;
    public Material colorFillerMaterial;
    Texture2D colorFillerTexture;

    public GameObject arModelPrefab;
  
    public ModelController modelController;


    /// <summary>
    /// Holds names of targets found while no model existed; entries are removed on loss. The list
    /// is read only for the logged count.
    /// </summary>
    ArrayList trackingList;
    Renderer renderer_quad;
    TrackableBehaviour currentTarget;
    
    GameObject model;
    GameObject[] edgeGroup;


    /// <summary>
    /// finding is true from onFound until all four edges are visible. focusing is true while the
    /// model is shown under mTarget and the camera is pinned. isPreviewing blocks the tracking
    /// path.
    /// </summary>
    bool finding;
    bool focusing;
    bool isPreviewing;
    /// <summary>
    /// The camera rig's position at Start. LateUpdate restores it each frame while focusing.
    /// </summary>
    Vector3 cameraStartPos;
    Quaternion cameraStartRotation;
    /// <summary>
    /// Computed in showObj before the capture and read in getSceneShot. Between the two calls it
    /// must describe the quad as it was when the capture was requested.
    /// </summary>
    Matrix4x4 MVP;
    Transform qcar;

    public Text debug;
    public Button previewBtn;
    public Button arBtn;
    public Button nameBtn;

    public GameObject UIGroup;

    void Start()
    {

        // The main camera must have a parent transform. That parent is the rig that gets moved.
        qcar = Camera.main.transform.parent;
        cameraStartPos = qcar.position;
        cameraStartRotation = qcar.rotation;
        StartCoroutine(loadTexture());
        nameBtn.gameObject.SetActive(false);
        nameBtn.onClick.AddListener(() => {
            if (model != null)
            {
                // stopOther is true, so any clips still playing stop before the model's own clip
                // starts.
                Global.soundEffectManager.playAndDestroy(model.GetComponent<ARPrefabEntity>().audioClip, true);
            }
        });
    }
    IEnumerator loadTexture()
    {
        // The file name comes from Global.modelIndex. Example: index 3 reads "ScreenTemp_3.png"
        // under PathConfig.localFilePath.
        WWW www = new WWW("file:///" + PathConfig.localFilePath + "ScreenTemp_"+ Global.modelIndex + ".png");
        yield return www;
        if (www.error == null)
        {
            Debug.Log("loadTexture");
            colorFillerTexture=www.texture;
            colorFillerMaterial.SetTexture("_MainTex", colorFillerTexture);
            debug.text = "loadTexture";
        }
        else
        {
            Debug.Log("www.error: " + www.error);
            debug.text = www.error;
            // On failure colorFillerTexture stays null, so changeToPreViewMode falls back to
            // renderSample.
            colorFillerMaterial = null;
        }
    }
	void Awake ()
    {
        // Awake runs before Start, so the list exists before any found callback can use it.
        trackingList = new ArrayList();
        finding = false;
        isPreviewing = false;
    }
	void Update ()
    {
        
        if (finding)
        {
            // edgeGroup must have at least four entries. A return leaves finding set, so the test
            // repeats next frame until all four are in view.
            for (int i = 0; i < 4; i++)
            {
                // The main camera's frustum planes are rebuilt for each edge, each frame.
                if (!IsVisibleFrom(edgeGroup[i].GetComponent<Renderer>(), Camera.main))
                    return;
            }
            Debug.Log("found");
            renderer_quad.GetComponent<Renderer>().material = fullTrackingMark;
            // The 0.5 s delay gives onLost a window to cancel the capture if the target drops out.
            Invoke("showObj",0.5f);
            finding = false;
        }
    }
    bool IsVisibleFrom(Renderer renderer, Camera camera)
    {
        Plane[] planes = GeometryUtility.CalculateFrustumPlanes(camera);
        // Tests the renderer's world-space bounding box, so an edge object that is only partly
        // inside the frustum counts as visible.
        return GeometryUtility.TestPlanesAABB(planes, renderer.bounds);
    }
    void onFound(TrackableBehaviour target)
    {
        if (isPreviewing)
            return;
        Debug.Log("onFound: " + target.TrackableName);
        edgeGroup = target.GetComponentInChildren<ImgTargetEntity>().cubeGroup;
        finding = true;
        renderer_quad = target.GetComponentInChildren<ImgTargetEntity>().quad;
        renderer_quad.gameObject.SetActive(true);
        renderer_quad.GetComponent<Renderer>().material = partTrackingMark;
        // Finding a target again while a model exists destroys the model and clears focusing, so
        // LateUpdate stops pinning the camera. Otherwise the target name is recorded.
        if (model != null)
        {
            Destroy(model);
            focusing = false;
        }

        else
        {
            trackingList.Add(target.TrackableName);
        }
        currentTarget = target;
    }
    void onLost(TrackableBehaviour target)
    {
        if (renderer_quad != null)
        {
            renderer_quad.gameObject.SetActive(false);
        }
        // A loss during the 0.5 s wait only cancels the capture. It returns before the list
        // removal and before setFocus.
        if (IsInvoking("showObj"))
        {
            CancelInvoke("showObj");
            return;
        }

        Debug.Log("onLost: " + target.TrackableName);
        trackingList.Remove(target.TrackableName);
       
        Debug.Log("trackingList.count: " + trackingList.Count);
       

        if (isPreviewing)
        {
            return;
        }
        setFocus();
      
    }
    /// <summary>
    /// Does nothing without a model, and runs only once until focusing is cleared again.
    /// </summary>
    private void setFocus()
    {
        if (model == null)
            return;
        if (focusing)
            return;
        focusing = true;
        // Restores the model's start pose from its ARPrefabEntity. It also resets mTarget to the
        // origin, so ModelController's rotations and scaling act around the origin that LateUpdate
        // looks at.
        model.transform.position = model.GetComponent<ARPrefabEntity>().startPos;
        model.transform.rotation = Quaternion.Euler(model.GetComponent<ARPrefabEntity>().startRotation);
        modelController.mTarget.transform.rotation = Quaternion.identity;
        modelController.mTarget.transform.position = Vector3.zero;
        model.transform.parent = modelController.mTarget.transform;
        model.transform.localScale = Vector3.one;
        // The name button plays the model's audio clip, so it is shown only once the model is
        // focused.
        nameBtn.gameObject.SetActive(true);
    }
    void LateUpdate()
    {
        if (focusing)
        {
            qcar.position = cameraStartPos;
            // The rig is reset to its start position and aimed at the origin each frame, after
            // Update. This overrides any other movement of the rig.
            qcar.LookAt(Vector3.zero);
        }
        
    }
  
    void showObj()
    {

        // If another delayed call is still pending, this run is skipped and the pending call does
        // the capture.
        if (IsInvoking("showObj"))
            return;
        if (isPreviewing)
            return;
        // P, V and M map the quad's local coordinates to clip space. getSceneShot hands the
        // product to colorMixMaterial as _MATRIX_MVP.
        Matrix4x4 P = GL.GetGPUProjectionMatrix(Camera.main.projectionMatrix, false);
        Matrix4x4 V = Camera.main.worldToCameraMatrix;
        Matrix4x4 M = renderer_quad.localToWorldMatrix;
        MVP = P * V * M;

        // The quad, any old model and the UI are hidden before the screenshot is requested.
        // getSceneShot turns the UI back on.
        renderer_quad.gameObject.SetActive(false);
        if (model != null)
        {
            model.SetActive(false);
            Destroy(model);
        }
        UIGroup.SetActive(false);
        SceneUtil.instance.sceneShot(PathConfig.localFilePath + "ARScreenShot.Png", gameObject);
    }

    void getSceneShot(Texture2D texture)
    {
       
        // A switch to preview mode during the capture discards the texture, and no AR model is
        // created.
        if (isPreviewing)
            return;
        colorMixMaterial.SetMatrix("_MATRIX_MVP", MVP);
        colorMixMaterial.SetTexture("_MainTex", texture);

        // The model is created at the origin and then parented to the current target. Its local
        // scale of 5 is relative to that target.
        model = (GameObject)Instantiate(arModelPrefab, Vector3.zero, arModelPrefab.transform.rotation);
        model.transform.parent = currentTarget.transform;
        model.transform.localScale = Vector3.one*5;
        model.GetComponent<ARPrefabEntity>().toRender(colorMixMaterial);


        // Delayed by 0.5 s. The null check in changeAnimator covers the case where a new find
        // destroyed the model in the meantime.
        Invoke("changeAnimator",0.5f);


        UIGroup.SetActive(true);

    }

    void changeAnimator()
    {
       // The model may have been destroyed by a new find since this was invoked.
       if (model != null)
           model.GetComponentInChildren<Animator>().SetInteger("pose", 0);
    }
    public void changeToPreViewMode()
    {
        // Setting isPreviewing makes onFound, showObj, getSceneShot and the setFocus step of
        // onLost return early. Clearing finding stops the edge test.
        isPreviewing = true;
        finding = false;
        if (model != null)
            Destroy(model);
        previewBtn.gameObject.SetActive(true);
        arBtn.gameObject.SetActive(false);
        model = (GameObject)Instantiate(arModelPrefab, Vector3.zero, arModelPrefab.transform.rotation);
        model.transform.localScale = Vector3.one;
        modelController.mTarget.transform.rotation = Quaternion.identity;
        modelController.mTarget.transform.position = Vector3.zero;
        model.transform.parent = modelController.mTarget.transform;
        model.transform.localScale = Vector3.one;
        // focusing is cleared so that the setFocus call below passes its guard, re-poses the model
        // and starts the camera pinning.
        focusing = false;

        // The test is on the texture, not the material. loadTexture sets the texture only when the
        // load succeeds.
        if (colorFillerTexture!=null)
        {
            Debug.Log("colorFillerTexture != null");
            model.GetComponent<ARPrefabEntity>().toRender(colorFillerMaterial);
        }
           
        else
        {
            Debug.Log("colorFillerTexture == null");
            model.GetComponent<ARPrefabEntity>().renderSample();
        }
        setFocus();

    }
    public void changeToColorMode()
    {
        // Clears both flags and removes the model, so the next onFound starts the tracking flow
        // from scratch.
        nameBtn.gameObject.SetActive(false);
        previewBtn.gameObject.SetActive(false);
        arBtn.gameObject.SetActive(true);
        isPreviewing = false;
        focusing = false;
        if (model != null)
            Destroy(model);
    }
    
    public bool isPreviewMode()
    {
        return isPreviewing;
    }
}
