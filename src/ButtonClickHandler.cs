/*
 * Turns a UI element into a gaze button. While the pointer is over it, the element is enlarged and
 * a shared radial image fills a little each frame. When the fill is full, a click is sent once. On
 * exit, the fill and the scale are reset. A pointer press sends the same click at once, using the
 * event data stored on enter.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ButtonClickHandler : MonoBehaviour,IPointerEnterHandler,IPointerExitHandler,IPointerDownHandler,IScrollHandler
{

	Image _rotatingGaze;
	public bool _pointerIn;
	public float _rotatingTimeInterval=0.03f;
	public bool _clickingFinished;
	public PointerEventData thisPointer;
	public GameObject _rotatingGazeHolder;
	RectTransform _RT;
	Vector3 _storePos;

	void Awake()
	{
		Time.timeScale=1;
		_rotatingGaze=GameObject.FindGameObjectWithTag("ir").GetComponent<Image>();
		_rotatingGazeHolder=GameObject.FindGameObjectWithTag("cd");
		_RT=GetComponent<RectTransform>();
	}

	void Start()
	{

		_rotatingGaze.fillAmount=0;
		_pointerIn=_clickingFinished=false;

	}

	public void OnPointerEnter(PointerEventData eventData)
	{   

		if(_rotatingGazeHolder)
			_rotatingGazeHolder.SetActive(true);
		_pointerIn=true;
		// Fresh event data used for the synthesized clicks in Update and OnPointerDown.
		thisPointer=new PointerEventData(EventSystem.current);
		// The scale is saved before enlarging so OnPointerExit can restore it.
		_storePos = _RT.localScale;
		_RT.localScale += new Vector3(.18f,.18f,.18f);


	}
	
	public void OnPointerExit(PointerEventData eventData)
	{
		_pointerIn=false;
		_clickingFinished=false;
		if(_rotatingGaze)
			_rotatingGaze.fillAmount=0;

		_RT.localScale=_storePos;


	}

	void Update()
	{	

		if(_pointerIn && !_clickingFinished)
		{
		// The step is added per frame, not per second, so the fill time depends on frame rate.
		_rotatingGaze.fillAmount+=_rotatingTimeInterval;
			// Image clamps fillAmount to 0..1. With the default step of 0.03, the 34th frame gives
			// 1.02, which is clamped to exactly 1, so this equality can hold.
			if(_rotatingGaze.fillAmount==1)
			{
				// This stops further filling and clicks until OnPointerExit clears it, so one gaze
				// gives one click.
				_clickingFinished=true;
				ExecuteEvents.Execute(gameObject,thisPointer,ExecuteEvents.pointerClickHandler);
				if(_rotatingGazeHolder)
					_rotatingGaze.fillAmount=0;

			}
		}
	}
	public void OnPointerDown(PointerEventData eventData)
	{
		Debug.Log("click hear...");
			ExecuteEvents.Execute(gameObject,thisPointer,ExecuteEvents.pointerClickHandler);
	}
	
	public void OnScroll(PointerEventData eventData)
	{
		Debug.Log("scrollll"+eventData.pointerEnter);
	}
}
