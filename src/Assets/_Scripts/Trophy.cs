/*
 * A reward worth a diamond count. cash converts it through GameManager, and Init writes the
 * diamond number or the formatted cash into the Text on the icon's parent.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
class Trophy
{
	public int id;
	public int diamonds;
	public bool isDiamonds;
	public bool twice;

	public Trophy(int id, int diamonds, bool isDiamonds = true, bool twice = false)
	{
		this.id = id;
		this.diamonds = diamonds;
		this.isDiamonds = isDiamonds;
		this.twice = twice;
	}

	public double cash
	{
		get
		{
			return GameManager.Instance.ConvertDiamondsToCash(this.diamonds);
		}
	}

	public void Init(GameObject icon)
	{
		Text text = icon.transform.parent.GetComponent<Text>();

		if (isDiamonds)
		{
			text.text = diamonds.ToString();
		}
		else
		{
			text.text = CashUtil.CashToString(cash);
		}
	}

}
