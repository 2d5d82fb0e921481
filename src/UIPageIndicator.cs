/*
 * Shows the current page as one highlighted dot in a row of sprites, and can rebuild that row for
 * a new page count by cloning its first child.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPageIndicator : MonoBehaviour {

	public UISprite[] sprites;
	private int _page;
	public string activeName = "dot2";
	public string inactiveName = "dot1";

	public int page
	{
		get
		{
			return _page;
		}
		set
		{
			foreach(UISprite sprite in sprites)
			{
				sprite.spriteName = inactiveName;
			}
			// Out-of-range values leave every dot inactive and store -1.
			if(value >= 0 && value < sprites.Length)
			{
				_page = value;
				sprites[_page].spriteName = activeName;
			}
			else{
				_page = -1;
			}
		}
	}

	public int numberOfPages()
	{
		return sprites.Length;
	}

	public void setNumberOfPages(int count)
	{
		List<UISprite> spriteList = new List<UISprite>();
		GameObject dot = transform.GetChild(0).gameObject;
		foreach (Transform trans in transform)
		{
			if (trans.gameObject != dot)
			{
				Destroy(trans.gameObject);
			}
		}

		UISprite sprite = dot.GetComponent<UISprite>();
		// Dots sit two widths apart, starting at minus count widths. With width 10 and count 3
		// they land at -30, -10 and 10.
		float pos = - sprite.width * count;
		dot.transform.localPosition = new Vector3(pos,0,0);
		spriteList.Add(sprite);
		for(int i = 1; i < count; i++)
		{
			// Each clone is made from the previous dot.
			dot = GameObject.Instantiate(dot) as GameObject;
			sprite = dot.GetComponent<UISprite>();
			spriteList.Add(sprite);
			dot.transform.parent = transform;
			dot.transform.localScale = Vector3.one;
			dot.transform.localPosition = new Vector3(pos + i*sprite.width*2,0,0); 
		}
		this.sprites = spriteList.ToArray();
		page = 0;
	}

	// Use this for initialization
	void Start () {
		page = 0;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
