/*
 * Swaps a sprite between the normal, hover and pressed names on pointer events, and exposes its
 * label's text as `text`.
 */
using UnityEngine;

public class SwitchButton : MonoBehaviour
{
	public UISprite target;
	public string normalSprite;
	public string hoverSprite;
	public string pressedSprite;
	public UILabel Label;
	
	public string text
	{
		get{return Label.text;}
		set {Label.text = value;} 
	}
	
	void OnEnable()
	{
		if (target != null) target.spriteName = UICamera.IsHighlighted(gameObject) ? hoverSprite : normalSprite;
	}
	
	void Start()
	{
		if (target == null) target = GetComponentInChildren<UISprite>();
	}
	
	void OnHover(bool isOver)
	{
		// While the component is disabled, hover and press leave the sprite unchanged, and
		// releasing a press shows the normal sprite.
		if (enabled && target != null)
			target.spriteName = isOver ? hoverSprite : normalSprite;
	}
	
	void OnPress(bool pressed)
	{
		if (enabled && target != null)
			target.spriteName = pressed ? pressedSprite : normalSprite;
	}
}
