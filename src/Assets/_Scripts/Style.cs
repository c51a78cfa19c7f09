/*
 * Holds a title plus the dial and background image names from the constructor.
 */
using UnityEngine;

internal class Style  {

	public string title;
	public string imgDial;
	public string imgBackground;

	public Style(string title, string dial, string bg){
		this.title = title;
		this.imgDial = dial;
		this.imgBackground = bg;
	}
}
