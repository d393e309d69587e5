/*
 * In Start, connects the UI Buttons and ETCButtons that are assigned to the handlers below. Each
 * handler returns while GameManager is paused, and otherwise forwards to GameController or
 * GameControlShot if that reference is set. The zoom and out clicks then refresh both button
 * labels from GameControlZoom.ZoomIndex. Unassigned buttons or targets are skipped everywhere.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameUIAnchor : MonoBehaviour
{
	public Button  zoomButton;
	public Button  outButton;
	public Button  buttonLeft;
	public Button  buttonRight;
	public ETCButton etcButtonFire;
	public ETCButton etcButtonAim;
	public ETCButton etcButtonOut;
	public GameController   gameController;
	public GameControlShot  gameControlShot;
	public GameControlZoom  gameControlZoom;
	
	/// <summary>
	/// Listeners are added only here, so buttons assigned after Start get no handlers.
	/// </summary>
	void Start()
	{
		if(zoomButton)
			zoomButton.onClick.AddListener( OnZoomButtonClick );
		if(outButton)
			outButton.onClick.AddListener( OnOutButtonClick );
		if(buttonLeft)
			buttonLeft.onClick.AddListener( OnLeftButtonClick );
		if(buttonRight)
			buttonRight.onClick.AddListener( OnRightButtonClick );
			
		if(etcButtonFire)
		{
			etcButtonFire.onPressed.AddListener(OnShotButtonPressed);
			etcButtonFire.onUp.AddListener(OnShotButtonUp);
		}
		
		if(etcButtonAim)
		{
			etcButtonAim.onPressed.AddListener(OnAimButtonPressed);
			etcButtonAim.onDown.AddListener(OnAimButtonDown);
		}
		
		if(etcButtonOut)
		{
			etcButtonOut.onDown.AddListener(OnOutButtonDown);
		}
		
		SetZoomButtonText();
	}
	
	void Update()
	{}

	public void OnZoomButtonClick()
	{
		if(GameManager.Instance.Paused)
			return;
		
		if(gameController)
		{
			gameController.OnSniperZoomButtonClick();
		}
		
		// Runs after the controller call, so the label shows the zoom index that click produced; a
		// paused click changes neither.
		SetZoomButtonText();
	}
	
	public void OnOutButtonClick()
	{
		if(GameManager.Instance.Paused)
			return;
		
		if(gameController)
		{
			gameController.OnSniperOutButtonClick();
		}
		
		SetZoomButtonText();
	}

	public void OnLeftButtonClick()
	{
		if(GameManager.Instance.Paused)
			return;
		
		if(gameController)
		{
			gameController.OnLeftButtonClick();
		}
	}

	public void OnRightButtonClick()
	{
		if(GameManager.Instance.Paused)
			return;
		
		if(gameController)
		{
			gameController.OnRightButtonClick();
		}
	}
	
	public void OnShotButtonPressed()
	{
		if(GameManager.Instance.Paused)
			return;
		
		if(gameControlShot)
		{
			gameControlShot.OnShotButtonPressed();
		}
	}
	
	public void OnShotButtonUp()
	{
		if(GameManager.Instance.Paused)
			return;
		
		if(gameControlShot)
		{
			gameControlShot.OnShotButtonUp();
		}
	}
	
	private void SetZoomButtonText()
	{
		if(gameControlZoom)
		{
			int zoomIndex = gameControlZoom.ZoomIndex;
			if(zoomButton)
			{
				// Shows zoomIndex + 2, so index 0 gives X2 and index -1 gives X1.
				zoomButton.transform.Find("Text").GetComponent<Text>().text = string.Format("ZOOM\nX{0}", zoomIndex + 2);
			}
			if(outButton)
			{
				// A negative index, meaning not zoomed, shows ZOOM; any other index shows OUT.
				outButton.transform.Find("Text").GetComponent<Text>().text = (zoomIndex < 0) ? "ZOOM" : "OUT";
			}
		}
	}
	
	private void OnAimButtonDown()
	{
		if(GameManager.Instance.Paused)
			return;
		
		if(gameController != null)
		{
			gameController.OnAimButtonDown();
		}
	}
	
	private void OnAimButtonPressed()
	{
		if(GameManager.Instance.Paused)
			return;
		
		if(gameController != null)
		{
			gameController.OnAimButtonPressed();
		}
	}
	
	private void OnOutButtonDown()
	{
		if(GameManager.Instance.Paused)
			return;
		
		if(gameController != null)
		{
			gameController.OnOutButtonDown();
		}
	}
}
