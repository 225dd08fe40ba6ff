// The two scenes with a 3D world: colouring (orthographic camera over the picture) and AR
// (perspective camera over the printed page).
using UnityEngine;
using UnityEngine.UI;

static partial class Scenes
{
	// Orthographic size 3 on a 1024x768 screen: one world unit is 128 pixels and the world origin
	// is the screen's centre, so the filling parts at x = -1.5, -0.5, 0.5, 1.5 are tapped at
	// x = 320, 448, 576, 704 (y = 384).
	static void ColorScene()
	{
		GameObject cam = Go("Main Camera");
		cam.tag = "MainCamera";
		cam.transform.localPosition = new Vector3(0, 0, -10);
		Camera camera = cam.AddComponent<Camera>();
		camera.orthographic = true;
		camera.orthographicSize = 3;
		cam.AddComponent<MouseTouch>();
		GameObject picture = Go("Picture");
		RectTransform rt = (RectTransform)picture.transform;
		rt.sizeDelta = new Vector2(6, 4);
		rt.offsetMin = new Vector2(-3, -2);
		rt.offsetMax = new Vector2(3, 2);

		GameObject c = Go("Canvas");
		ColorFillManager fm = Go("ColorFillManager").AddComponent<ColorFillManager>();
		ColorListEntity cl = c.AddComponent<ColorListEntity>();
		ColorFillView fv = c.AddComponent<ColorFillView>();
		fm.mTarget = picture;
		fm.colorFillView = fv;
		fm.colorListEntity = cl;
		fm.mask = (RectTransform)Go("Mask", c).transform;
		fm.mask.offsetMin = rt.offsetMin;
		fm.mask.offsetMax = rt.offsetMax;
		cl.colorFillManager = fm;
		string[] names = { "Red", "Green", "Blue", "Yellow" };
		cl.colorGroup = new[] { new Color(1, 0, 0), new Color(0, 1, 0), new Color(0, 0, 1), new Color(1, 1, 0) };
		cl.buttonGroup = new GameObject[names.Length];
		cl.clipGroup = new AudioClip[names.Length];
		GameObject palette = Go("Palette", c);
		for (int i = 0; i < names.Length; i++)
		{
			cl.buttonGroup[i] = Go(names[i], palette);
			Img(cl.buttonGroup[i], "On", false);
			Img(cl.buttonGroup[i], "Off");
			cl.clipGroup[i] = Clip(names[i], 1);
		}
		fv.colorFillManager = fm;
		fv.colorListEntity = cl;
		fv.share = c.AddComponent<Share>();
		fv.backBtn = Btn(c, "Back");
		fv.saveBtn = Btn(c, "Save");
		fv.shareBtn = Btn(c, "Share");
		fv.arBtn = Btn(c, "AR");
		GameObject g = fm.shareGroup = Go("ShareGroup", c, false);
		fm.shareImg = Img(g, "ShareImage");
		fv.shareWechatBtn = Btn(g, "WeChat");
		fv.shareCloseBtn = Btn(g, "Close");
	}

	// The AR camera at (0, 0, -20) looks at the origin, where the image targets lie in the x-y
	// plane; the target template (scaled by 50 under the target) shows a 10x10 quad and four edge
	// cubes at (+-4, +-4), all in view.
	static void ARScene()
	{
		GameObject arCamera = Go("ARCamera");
		arCamera.transform.localPosition = new Vector3(0, 0, -20);
		GameObject cam = Go("Camera", arCamera);
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.AddComponent<MouseTouch>();
		GameObject targets = Go("ImageTargets");
		GameObject modelRoot = Go("ModelRoot");

		GameObject c = Go("Canvas");
		Text targetName = Txt(c, "TargetName");
		Text dataSetInfo = Txt(c, "DataSetInfo");
		Text debug = Txt(c, "Debug");
		GameObject ui = Go("UI", c);
		Button back = Btn(ui, "Back");
		back.onClick.AddListener(() => SceneUtil.instance.LoadScene("SelectScene"));

		TrackerManger tm = Go("TrackerManager").AddComponent<TrackerManger>();
		tm.partTrackingMark = Mat("partTracking");
		tm.fullTrackingMark = Mat("fullTracking");
		tm.colorMixMaterial = Mat("colorMix");
		tm.colorFillerMaterial = Mat("colorFiller");
		tm.debug = debug;
		tm.UIGroup = ui;
		tm.previewBtn = Btn(ui, "Preview", false);
		tm.previewBtn.onClick.AddListener(tm.changeToColorMode);
		tm.arBtn = Btn(ui, "AR");
		tm.arBtn.onClick.AddListener(tm.changeToPreViewMode);
		tm.nameBtn = Btn(ui, "Name");
		GameObject mc = Go("ModelController");
		tm.modelController = mc.AddComponent<ModelController>();
		tm.modelController.mTarget = modelRoot;
		mc.AddComponent<MakeSound>();

		ArLoadDataSet ds = Go("ArLoadDataSet").AddComponent<ArLoadDataSet>();
		ds.trackerManger = tm;
		ds.imageTargetGroup = targets;
		ds.targetName = targetName;
		ds.debugText = dataSetInfo;
		GameObject t = ds.imgTrackerPrefab = Go("ImageTarget", Go("Templates", (Transform)null, false));
		ImgTargetEntity it = t.AddComponent<ImgTargetEntity>();
		GameObject quad = Go("Quad", t, false);
		quad.transform.localScale = new Vector3(0.2f, 0.2f, 0.002f);
		it.quad = quad.AddComponent<Renderer>();
		it.cubeGroup = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			GameObject e = it.cubeGroup[i] = Go("Edge" + (i + 1), t);
			e.transform.localPosition = new Vector3(i % 2 == 0 ? -0.08f : 0.08f, i < 2 ? 0.08f : -0.08f, 0);
			e.transform.localScale = Vector3.one * 0.01f;
			e.AddComponent<Renderer>();
		}
	}
}
