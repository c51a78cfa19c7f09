/*
 * A statue model with its purchase state, cash bonus, price and sprite path. Four fixed models are
 * kept in a static table, and STATE gives integer aliases for two of the states.
 */
using UnityEngine;

[System.Serializable]
public class Statue
{
    public enum State : int { 
        UNBOUGHT = 0, UNUSED = 1, USED = 2
    };
    public static class STATE {
        public const int UNBUILD = (int)State.UNBOUGHT;
        public const int INUSE = (int)State.USED;
    }
    public int id;
    public string name;
    public int state;
    public float cashUp;
    public int price;
    public string res;

    protected Statue(int id, string name, int state, float cashUp, int price, string res)
    {
        this.id = id;
        this.name = name;
        this.state = state;
        this.cashUp = cashUp;
        this.price = price;
        this.res = res;
    }

    static Statue[] m_Models = {
		new Statue(1, "Stone", (int)State.UNBOUGHT, 0.1f, 20, "Sprites/Probs/Statues/Stone"),
		new Statue(2, "Copper", (int)State.UNBOUGHT, 0.5f, 100, "Sprites/Probs/Statues/Cupreous"),
		new Statue(3, "Silvern", (int)State.UNBOUGHT, 1.0f, 300, "Sprites/Probs/Statues/Silvern"),
		new Statue(4, "Golden", (int)State.UNBOUGHT, 2.0f, 800, "Sprites/Probs/Statues/Golden"),
    };

    public static Statue GetStatue(string stage, int index)
    {
        // The index is zero-based into the table, so 0 is Stone and 3 is Golden. Each call hands
        // back the same shared model object.
        return m_Models[index];
    }
}
