/*
 * Sizes this object's GUITexture at startup as fractions of the screen width, each scaled by art,
 * then offsets its pixel inset by minus half its size so the texture is centred on its transform
 * position.
 */
using System;
using UnityEngine;

[Serializable]
public partial class ana_menu_boyut : MonoBehaviour
{
    public ana_menu_boyut()
    {
        art = 1.01f;
    }

    new public virtual void Start()
    {
        float ratiox = Screen.width / geni;
        float longratio = Screen.width / uzun;
        // For example, a 1000-pixel-wide screen with geni 4 gives 250, and art 1.01 makes the
        // width 252.5.
        float x = ratiox * art;
        Rect temp = this.guiTexture.pixelInset;
        temp.width = x;
        this.guiTexture.pixelInset = temp;
        float y = longratio * art;
        temp = this.guiTexture.pixelInset;
        temp.height = y;
        this.guiTexture.pixelInset = temp;
        float tempx = -this.guiTexture.pixelInset.width / 2;
        temp = this.guiTexture.pixelInset;
        temp.x = tempx;
        this.guiTexture.pixelInset = temp;
        float tempy = -this.guiTexture.pixelInset.height / 2;
        temp = this.guiTexture.pixelInset;
        temp.y = tempy;
        this.guiTexture.pixelInset = temp;
    }

    new public virtual void Main()
    {
    }
}
