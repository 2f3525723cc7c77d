using UnityEngine;

public class InputGameTouch : MonoBehaviour
{
	private enum	GameTouchState	{ None = 0, Move }

	// 터치를 변환 하기 위한 기준 해상도.
	private const float		standardScreenWidth		= 1280f;
	private const float		standardScreenHeight	= 720f;

	// 이동 제한 값.
	private const float		limitMoveMag			= 30f;

	/// <summary>
	/// Device-to-reference ratios: on a 2560x1440 screen both are 0.5, so raw pixel deltas are
	/// halved.
	/// </summary>
	private float			screenResolutionX		= 1f;
	private float			screenResolutionY		= 1f;
	private float			screenResolutionXY		= 1f;

	private GameTouchState	touchState				= GameTouchState.None;
	private bool			activeMoveMag			= false;

	// 이전 터치정보를 유지하여 터치의 변화된 정보를 제공. (변화량을 체크하기 위해 터치를 위한 이전 정보를 유지해야 하기 때문에 beginPos1, beginPos2를 유지합니다.)
	// 드레그 :  ( 변화후 위치 - beginPos1 )
	// 핀치 줌 : |변화후 두 터치 간 거리| - |beginPos1 - beginPos2|
	private Vector2			beginPos1				= new Vector2();
	private Vector2			beginPos2				= new Vector2();


	//The amount of camera movement by touch (x-axis, y-axis)
	public float deltaMoveX { get; private set; }
	public float deltaMoveY { get; private set; }
	
	//The moving distance of camera by touch (zoom in or out)
	public float deltaZoomInOut { get; private set; }

	//Touch event : 줌 상태 값.
	public bool zoomEnable { get; private set; }

	void Start()
	{
		TouchClear();

		// A finger already down when the component starts is treated as a drag in progress.
		if (0 < Input.touchCount)  // dragging 중으로 시작하는 경우에만 드레깅을 설정
		{
			Touch touch = Input.GetTouch(0);
			if ( TouchPhase.Began == touch.phase || TouchPhase.Moved == touch.phase )
			{
				beginPos1 = touch.position;
				touchState = GameTouchState.Move;
			}
		}
		
		// 기준 해상도와 현재 기기 해상도의 비율 체크
		screenResolutionX  = standardScreenWidth  / Screen.width;
		screenResolutionY  = standardScreenHeight / Screen.height;

		// Averaged ratio for distances not along one axis: the drag threshold and the pinch span.
		screenResolutionXY = ( screenResolutionX + screenResolutionY ) / 2f;
	}
	
	void Update()
	{
		ProcessTouch();
	}      

	void LateUpdate()
	{
	
	}

	private void TouchClear()
	{
		touchState		= GameTouchState.None;
		deltaMoveX		= 0f;
		deltaMoveY		= 0f;
		deltaZoomInOut	= 0f;
		zoomEnable		= false;
		activeMoveMag	= false;
	}

	private void ProcessTouch()
	{
		if ( 0 < Input.touchCount )
		{
			// Once a pinch has begun, one remaining finger stays on the multi-touch path, which
			// does nothing until every finger lifts.
			if (1 == Input.touchCount && false == zoomEnable)
			{
				ProcessOneTouch();
			}
			else
			{
				PorcessMultiTouch();
			}
		}
		else
		{
			touchState = GameTouchState.None;
			zoomEnable = false;
		}
	}

	private void ProcessOneTouch()
	{
		Touch touch = Input.GetTouch(0);
		
		if ( TouchPhase.Began == touch.phase || TouchPhase.Moved == touch.phase )
		{
			// Also takes the start point when movement arrives without a Began seen here.
			if ( TouchPhase.Began == touch.phase || ((touchState == GameTouchState.None) && (touch.phase == TouchPhase.Moved)) )
			{
				// 터치가 시작될때 첨 위치를 등록.
				beginPos1 = touch.position;
			}


			if ( touch.phase == TouchPhase.Moved )
			{
				// 이동 제한 범위를 처리.
				Vector2 moveVector	= touch.position - beginPos1;
				float moveMag		= moveVector.magnitude;
				// Drag starts only after the finger travels 30 reference pixels from its start;
				// after that it stays active until the touch ends, so small jitter never moves the
				// camera.
				if( false == activeMoveMag && (moveMag >= ( limitMoveMag * screenResolutionXY ) ))
				{
					activeMoveMag = true;
				}

				if ( true == activeMoveMag )
				{
					// Per-frame delta, not distance from beginPos1, scaled per axis.
					deltaMoveX = touch.deltaPosition.x * screenResolutionX;
					deltaMoveY = touch.deltaPosition.y * screenResolutionY;
				}
			}

			touchState = GameTouchState.Move;
		}
		else if ( TouchPhase.Stationary == touch.phase )
		{
			deltaMoveX = 0f;
			deltaMoveY = 0f;
		}
		else if ( TouchPhase.Ended == touch.phase || TouchPhase.Canceled == touch.phase )
		{
			TouchClear();
		}
	}

	private void PorcessMultiTouch()
	{
		if (2 > Input.touchCount)
		{
			return;
		}

		Touch touch0 = Input.GetTouch(0); 
		Touch touch1 = Input.GetTouch(1);
		
		if (false == zoomEnable)
		{
			// 시작점을 찍어둠
			beginPos1  = touch0.position;
			beginPos2  = touch1.position;

			zoomEnable = true;
		}
		
		Vector2 beginVector = (beginPos1 - beginPos2);
		Vector2 moveVector = (touch0.position - touch1.position);
		
		float beginMagnitude = beginVector.magnitude;
		float moveMagnitude = moveVector.magnitude; 
		
		// Change in finger span since the previous frame, in reference pixels: spreading from 200
		// to 210 device pixels at ratio 0.5 gives +5, and positive means the fingers moved apart.
		deltaZoomInOut = (moveMagnitude - beginMagnitude) * screenResolutionXY;

		// The baseline advances every frame, so each value is a per-frame step rather than the
		// total since the pinch began.
		beginPos1 = touch0.position;
		beginPos2 = touch1.position;
		
		touchState = GameTouchState.Move;
	}

	public bool IsTouchMove()
	{
		// zoomEnable decides whether a Move state counts as a drag or a zoom, so the two never
		// report together.
		return ( GameTouchState.Move == touchState && false == zoomEnable ) ? true : false;
	}

	public bool IsZoomInOut()
	{
		return ( GameTouchState.Move == touchState && true == zoomEnable ) ? true : false;
	}
}
