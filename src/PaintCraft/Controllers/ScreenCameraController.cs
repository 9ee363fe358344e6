using UnityEngine;
using UnityEngine.EventSystems;
using PaintCraft.Tools;

namespace PaintCraft.Controllers
{
	//On the paint camera: turns the pointer into strokes on the canvas, pans and zooms the view.
	public class ScreenCameraController : MonoBehaviour
	{
		public CanvasController CanvasController;
		public LineConfig LineConfig;

		//smallest size = home size / ZoomMaxRate; a full zoom takes ZoomSec seconds
		public float ZoomMaxRate = 4f;
		public float ZoomSec = 1f;

		Camera cam;
		Vector3 homePos;
		float homeSize;
		float limitUp = 1f;		//draw area top, as a part of the half height
		float limitDown = 1f;	//draw area bottom
		float limitSide = 1f;	//draw area sides, as a part of the half width
		mainSound snd;
		soundSubs subs;

		int zoomDir = 0;

		//pointer
		bool isPress = false;	//a press that did not start over the UI
		bool isDraw = false;	//a stroke on the canvas
		bool isPan = false;		//a magnifier drag
		Vector3 panLastScreen;

		void Awake()
		{
			cam = GetComponent<Camera>();
		}

		//home view (position, size) and the part of the view that is the draw area (fractions of the half size)
		public void ValrelioSetCamera(Vector3 pos, float zoomOutPosY, float zoomOutPosMinusY, float zoomOutPosX, float orthographicSize, mainSound _snd, soundSubs _subs)
		{
			homePos = pos;
			homeSize = orthographicSize;
			limitUp = zoomOutPosY;
			limitDown = zoomOutPosMinusY;
			limitSide = zoomOutPosX;
			snd = _snd;
			subs = _subs;
			cam.transform.position = pos;
			cam.orthographicSize = orthographicSize;
		}

		public void zoomStart(int dir)
		{
			// Positive zooms in (the size shrinks), anything else zooms out.
			zoomDir = (dir > 0) ? 1 : -1;
			if (subs != null)
			{
				subs.zoomStart(dir > 0);
			}
		}

		public void zoomEnd()
		{
			zoomDir = 0;
			if (subs != null)
			{
				subs.zoomEnd();
			}
		}

		//fully zoomed out (at the home size)
		public bool isZoomMax()
		{
			// A small tolerance absorbs float error at the clamp.
			return cam.orthographicSize >= homeSize - 0.0001f;
		}

		public bool isZoomOutPosOk()
		{
			Vector3 p = cam.transform.position;
			return Mathf.Abs(p.x - homePos.x) < 0.001f && Mathf.Abs(p.y - homePos.y) < 0.001f;
		}

		//keeps the zoomed draw area inside the home draw area (at the home size: the home position)
		void clampPosition()
		{
			// The room grows as the view zooms in: home 5, size 3 gives 2, and with limitUp 0.5
			// the centre can rise 1 above home.
			float room = Mathf.Max(0f, homeSize - cam.orthographicSize);
			Vector3 p = cam.transform.position;
			p.x = Mathf.Clamp(p.x, homePos.x - room * cam.aspect * limitSide, homePos.x + room * cam.aspect * limitSide);
			p.y = Mathf.Clamp(p.y, homePos.y - room * limitDown, homePos.y + room * limitUp);
			p.z = homePos.z;
			cam.transform.position = p;
		}

		void Update()
		{
			if (zoomDir != 0)
			{
				float minSize = homeSize / ZoomMaxRate;
				// The full range takes ZoomSec: (5 - 1.25) / 1 gives 3.75 per second.
				float speed = (homeSize - minSize) / Mathf.Max(0.01f, ZoomSec);
				cam.orthographicSize = Mathf.Clamp(cam.orthographicSize - zoomDir * speed * Time.deltaTime, minSize, homeSize);
				clampPosition();
			}

			updatePointer();
		}

		void updatePointer()
		{
			Vector3 mp = Input.mousePosition;
			// No press starts while another is held or over the UI, or while zooming.
			if (Input.GetMouseButtonDown(0) && !isPress)
			{
				bool overUI = EventSystem.current != null && EventSystem.current.IsPointerOverGameObject();
				if (!overUI && zoomDir == 0)
				{
					pointerDown(mp);
				}
			}
			else if (isPress)
			{
				if (Input.GetMouseButton(0))
				{
					pointerMove(mp);
				}
				else
				{
					pointerUp();
				}
			}
		}

		bool canvasActive()
		{
			return CanvasController != null && CanvasController.gameObject.activeInHierarchy && CanvasController.enabled;
		}

		void pointerDown(Vector3 mp)
		{
			if (LineConfig == null || LineConfig.Brush == null || !canvasActive())
			{
				return;
			}
			if (LineConfig.Brush.Kind == Brush.ToolKind.Magnifier)
			{
				isPress = true;
				isPan = true;
				panLastScreen = mp;
			}
			else
			{
				Vector2 px;
				if (!CanvasController.WorldToCanvas(screenToWorld(mp), out px))
				{
					// A press off the canvas is dropped; nothing happens until the button is
					// released and pressed again.
					return;
				}
				isPress = true;
				isDraw = true;
				CanvasController.BeginStroke(px);
			}
			if (subs != null)
			{
				subs.drawStart(LineConfig.Brush.name);
			}
		}

		void pointerMove(Vector3 mp)
		{
			if (isDraw)
			{
				Vector2 px;
				// Points off the canvas still go to the stroke; dabs are clipped to the canvas.
				CanvasController.WorldToCanvas(screenToWorld(mp), out px);
				CanvasController.StrokeTo(px);
			}
			else if (isPan)
			{
				// World units per screen pixel: size 5 on a 1000-pixel-high screen gives 0.01;
				// subtracting makes the view follow the pointer.
				float perPixel = 2f * cam.orthographicSize / Mathf.Max(1f, (float)Screen.height);
				Vector3 p = cam.transform.position;
				p.x -= (mp.x - panLastScreen.x) * perPixel;
				p.y -= (mp.y - panLastScreen.y) * perPixel;
				cam.transform.position = p;
				clampPosition();
				panLastScreen = mp;
			}
		}

		void pointerUp()
		{
			if (isDraw && CanvasController != null)
			{
				CanvasController.EndStroke();
			}
			isPress = isDraw = isPan = false;
			if (subs != null)
			{
				subs.drawEnd();
			}
		}

		Vector3 screenToWorld(Vector3 mp)
		{
			return cam.ScreenToWorldPoint(new Vector3(mp.x, mp.y, 0f));
		}

		void OnDisable()
		{
			if (isPress)
			{
				// Closes an open stroke so it still becomes an undo step and is saved.
				pointerUp();
			}
		}
	}
}
