/*
 * Redraws a row of stars every frame: the first ten children reset to Sprites[0], those from
 * number on are hidden in 不显示 mode, and with a second sprite the first number stars switch to it.
 */
using Components.Entities;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Stars : MonoBehaviour
{

    public int number;
    public Color color;
    public StartType type;
    public List<Sprite> Sprites;
    public enum StartType
    {
        不显示,
        颜色叠加
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

        // Needs at least ten children and one sprite, or GetChild and Sprites[0] throw.
        for (int i = 0; i < 10; i++)
        {
            this.transform.GetChild(i).gameObject.SetActive(true);
            this.transform.GetChild(i).GetComponent<Image>().overrideSprite = this.Sprites[0];
        }

        if (type == StartType.不显示)
        {
            for (int i = number; i < this.transform.childCount; i++)
            {
                this.transform.GetChild(i).gameObject.SetActive(false);
            }
        }

        if (type == StartType.颜色叠加)
        {
            for (int i = number; i < this.transform.childCount; i++)
            {
                this.transform.GetChild(i).gameObject.SetActive(true);
            }
        }
        //这里开始显示
        if (this.Sprites.Count > 1)
        {
            var tmpsArr = this.GetComponentsInChildren<Image>();
            // The clamp writes the field itself. Example: number 3 with two sprites gives stars 0
            // to 2 in Sprites[1], and 3 onward hidden, or in 颜色叠加 left in Sprites[0].
            if (number > 10)
            {
                number = 10;
            }
            for (int i = 0; i < number; i++)
            {
                tmpsArr[i].overrideSprite = this.Sprites[1];
            }
        }

    }
}
