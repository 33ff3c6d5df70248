/*
 * Replaces the system cursor with a UI Image that follows the mouse. Each frame it moves first and
 * then picks one of three sprites from the scene's selection state.
 */
using UnityEngine;
using UnityEngine.UI;

public class CursorToolTip : MonoBehaviour
{
	public enum SceneMode
	{
		Menu,
		Game,
		Shop,
		Map
	}

    public SceneMode Scene;
	public Sprite[] Sprites;
	public Image Background;
	public GameObject Child;

	private Image Renderer;

	private void Start()
	{
		UnityEngine.Cursor.visible = false;
		Renderer = GetComponent<Image>();
	}

	private void Update()
	{
		SetCursor();
		SetSprite();
	}

	private void SetCursor()
	{
		// The image sits 10 px right of and 20 px below the pointer, in screen pixels.
		Vector3 position = new Vector3(Input.mousePosition.x + 10, Input.mousePosition.y - 20, 0);
		transform.position = position;

		// Example: pointer at x 1490 gives position.x 1500; with a 300-wide background on a
		// 1920-wide screen, 1800 exceeds 1536, so the child moves left by 340.
		if (position.x + Background.rectTransform.sizeDelta.x > Screen.width * 0.8f)
		{
			Child.transform.localPosition = new Vector3(Background.rectTransform.sizeDelta.x * -1f - 40, 0, 0);
		}
		else
		{
			Child.transform.localPosition = new Vector3(0, 0, 0);
		}
	}

	private void SetSprite()
	{
		// A paused game (timeScale 0) shows Sprites[0] whatever the scene.
		if (Time.timeScale == 0)
		{
			Renderer.sprite = Sprites[0];
		}
		else if (Scene == SceneMode.Game)
		{
			GameManager manager = GameManager.Instance;

			// Sprites[1] shows while anything is selected and Sprites[2] while the left button is
			// also held, so Sprites needs at least three entries.
			if (manager.SelectedItem != null || manager.SelectedNameTag != null || manager.SelectedTool)
			{
				if (Input.GetMouseButton(0))
				{
					Renderer.sprite = Sprites[2];
				}
				else
				{
					Renderer.sprite = Sprites[1];
				}
			}
			else
			{
				Renderer.sprite = Sprites[0];
			}
		}
		else if (Scene == SceneMode.Shop)
		{
			ShopManager manager = ShopManager.Instance;

			if (manager.SelectedItem != null || manager.SelectedTool)
			{
				if (Input.GetMouseButton(0))
				{
					Renderer.sprite = Sprites[2];
				}
				else
				{
					Renderer.sprite = Sprites[1];
				}
			}
			else
			{
				Renderer.sprite = Sprites[0];
			}
		}
		else if (Scene == SceneMode.Map)
		{
			MapManager manager = MapManager.Instance;
		}

	}
}
