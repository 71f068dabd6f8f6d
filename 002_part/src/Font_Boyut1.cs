/*
 * Sets this object's GUIText font size at startup in proportion to the screen width.
 */
using System;
using UnityEngine;

[Serializable]
public partial class font_boyut1 : MonoBehaviour
{
    public font_boyut1()
    {
        boyut = 40;
    }

    new public virtual void Start()
    {
        // With boyut 40, a 1200-pixel-wide screen gives size 30.
        this.guiText.fontSize = Screen.width / boyut;
    }

    new public virtual void Main()
    {
    }
}
